// Plain stand-in for More Effective Coroutines (namespace MovementEffects), there so the game's scripts run here; written from its callers.
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects {
	public struct CoroutineHandle {
		internal int id;
		public static bool operator ==(CoroutineHandle a, CoroutineHandle b) { return a.id == b.id; }
		public static bool operator !=(CoroutineHandle a, CoroutineHandle b) { return a.id != b.id; }
		public override bool Equals(object other) { return other is CoroutineHandle h && h.id == id; }
		public override int GetHashCode() { return id; }
	}

	// A component of its own steps the coroutines once a frame; it owns them, whatever becomes of the objects that started them.
	public class Timing : MonoBehaviour {
		class Routine {
			public int id, waitFor, lastFrame;
			public IEnumerator<float> body;
			public float resumeAt;
		}

		static Timing instance;
		static int lastId, pendingWait;
		readonly List<Routine> routines = new List<Routine>();

		static Timing Instance {
			get {
				if (instance == null)
					instance = new GameObject("Movement Effects").AddComponent<Timing>();
				return instance;
			}
		}

		public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine) {
			Routine routine = new Routine { id = ++lastId, body = coroutine };
			Instance.routines.Add(routine);
			Step(routine);
			return new CoroutineHandle { id = routine.id };
		}

		// The yielded value is the game time to resume at; yield return 0 waits a frame.
		public static float WaitForSeconds(float seconds) {
			return Time.time + seconds;
		}

		public static float WaitUntilDone(CoroutineHandle handle) {
			pendingWait = handle.id;
			return float.NaN;
		}

		public static void KillCoroutines(CoroutineHandle handle) {
			if (instance != null)
				instance.routines.RemoveAll(r => r.id == handle.id);
		}

		static bool IsRunning(int id) {
			return instance != null && instance.routines.Exists(r => r.id == id);
		}

		static void Step(Routine routine) {
			routine.lastFrame = Time.frameCount;
			pendingWait = 0;
			if (!routine.body.MoveNext()) {
				KillCoroutines(new CoroutineHandle { id = routine.id });
				return;
			}
			routine.waitFor = float.IsNaN(routine.body.Current) ? pendingWait : 0;
			routine.resumeAt = routine.body.Current;
		}

		void Update() {
			foreach (Routine routine in routines.ToArray())
				if (IsRunning(routine.id) && routine.lastFrame < Time.frameCount && (routine.waitFor != 0 ? !IsRunning(routine.waitFor) : Time.time >= routine.resumeAt))
					Step(routine);
		}
	}
}
