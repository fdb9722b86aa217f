// Plain stand-in for Vectrosity's VectorLine, there so the game's scripts run here: it keeps its points and settings and draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity {
	public class VectorLine {
		public string name;
		public List<Vector3> points3;
		public float lineWidth;
		public int layer;
		public Color color = Color.white;
		public Transform drawTransform;
		public bool isAutoDrawing;

		public VectorLine(string name, List<Vector3> points, float width) {
			this.name = name;
			points3 = points;
			lineWidth = width;
		}

		public void Draw3DAuto() {
			isAutoDrawing = true;
		}

		public static void Destroy(ref VectorLine line) {
			if (line != null)
				line.isAutoDrawing = false;
			line = null;
		}
	}
}
