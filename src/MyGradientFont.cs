/*
 * Recolours a UI graphic's mesh with a vertical or horizontal gradient. It scans the vertex stream
 * for the extent along the chosen axis, then maps each vertex's place in that extent to a blend
 * from EndColor to StartColor, shifted by Offset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class MyGradientFont : BaseMeshEffect {
	public enum Type { Vertical, Horizontal }
	[SerializeField] public Type GradientType;
	[SerializeField][Range(-1.5f, 1.5f)] public float Offset;
	[SerializeField] private Color32 StartColor = Color.white;
	[SerializeField] private Color32 EndColor = Color.black;

	public override void ModifyMesh(VertexHelper helper) {
		if (!IsActive() || helper.currentVertCount == 0) {
			return;
		}

		List<UIVertex> vertices = new List<UIVertex>();
		helper.GetUIVertexStream(vertices);

		int count = vertices.Count;
		switch(GradientType) {
		case Type.Vertical: {
				float min = vertices[0].position.y;
				float max = vertices[0].position.y;

				float position = 0f;
				// Index 0 already seeded min and max, so the scan covers only the remaining
				// vertices.
				for (int i = count - 1; i >= 1; i--) {
					position = vertices[i].position.y;
					if (position > max) {
						max = position;
					} else if (position < min) {
						min = position;
					}
				}

				// The blend factor is (p - min)/(max - min) - Offset, and Color32.Lerp clamps it
				// to 0..1; with y from 0 to 20 and Offset 0.5, y=15 gives 0.25 and anything at or
				// below y=10 is pure EndColor.
				float diff = 1f / (max - min);
				UIVertex vertex = new UIVertex();
				for (int i = 0; i < helper.currentVertCount; i++) {
					helper.PopulateUIVertex(ref vertex, i);
					vertex.color = Color32.Lerp(EndColor, StartColor, ((vertex.position.y - min) * diff) - Offset);
					helper.SetUIVertex(vertex, i);
				}
			}
			break;
		case Type.Horizontal: {
				float min = vertices[0].position.x;
				float max = vertices[0].position.x;

				float position = 0f;
				for (int i = count - 1; i >= 1; i--) {
					position = vertices[i].position.x;
					if (position > max) {
						max = position;
					} else if (position < min) {
						min = position;
					}
				}

				float diff = 1f / (max - min);
				UIVertex vertex = new UIVertex();
				for (int i = 0; i < helper.currentVertCount; i++) {
					helper.PopulateUIVertex(ref vertex, i);
					vertex.color = Color32.Lerp(EndColor, StartColor, ((vertex.position.x - min) * diff) - Offset);
					helper.SetUIVertex(vertex, i);
				}
			}
			break;
		}
	}
}
