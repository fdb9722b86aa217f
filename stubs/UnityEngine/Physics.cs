// Plain stand-in for the Unity engine's physics (colliders, rigidbodies, raycasts, layers), there so the game's scripts run here.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Component {
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
	}

	public class BoxCollider : Collider {
		[SerializeField] Vector3 m_Center = Vector3.zero;
		[SerializeField] Vector3 m_Size = Vector3.one;
		public Vector3 center { get => m_Center; set => m_Center = value; }
		public Vector3 size { get => m_Size; set => m_Size = value; }
	}

	public class Rigidbody : Component {
		[NonSerialized] Vector3 m_Velocity, m_AngularVelocity;
		public Vector3 velocity { get => m_Velocity; set => m_Velocity = value; }
		// Radians per second, world space.
		public Vector3 angularVelocity { get => m_AngularVelocity; set => m_AngularVelocity = value; }
		// ForceMode.Force for one physics step on a mass of 1; falls off linearly to zero at the radius (full force when the radius is 0).
		// The direction is taken from the centre lowered by upwardsModifier, which lifts the body; the falloff keeps the true distance.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) {
			float dist = (transform.position - explosionPosition).magnitude;
			if (explosionRadius > 0 && dist > explosionRadius) return;
			float falloff = explosionRadius > 0 ? 1f - dist / explosionRadius : 1f;
			Vector3 d = transform.position - (explosionPosition - new Vector3(0, upwardsModifier, 0));
			m_Velocity += d.normalized * (explosionForce * falloff * Time.fixedDeltaTime);
		}
		/// <summary>
		/// Unlike Unity, the torque is not divided by the body's inertia.
		/// </summary>
		public void AddTorque(Vector3 torque) { m_AngularVelocity += torque * Time.fixedDeltaTime; }
	}

	public struct RaycastHit {
		public float distance { get; set; }
		public Collider collider { get; set; }
	}

	public struct LayerMask {
		static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }, { "Floating Background", 8 },
		};
		public static int NameToLayer(string layerName) => layerName != null && s_Layers.TryGetValue(layerName, out int l) ? l : -1;
	}

	public static class Physics {
		/// <summary>
		/// Only moves and turns each rigidbody by its own velocities; unlike Unity's
		/// Physics.Simulate it applies no gravity and resolves no collisions.
		/// </summary>
		public static void Simulate(float step) {
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) {
				Transform t = rb.transform;
				t.position += rb.velocity * step;
				Vector3 w = rb.angularVelocity;
				float angle = w.magnitude * step * Mathf.Rad2Deg;
				if (angle != 0) t.rotation = Quaternion.AngleAxis(angle, w) * t.rotation;
			}
		}

		/// <summary>
		/// Sees box colliders only and takes no layer mask; Unity also hits other collider shapes
		/// and by default skips the Ignore Raycast layer.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = default;
			Vector3 dir = ray.direction.normalized;
			bool found = false;
			float best = float.PositiveInfinity;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>()) {
				if (box == null || !box.enabled || !box.gameObject.activeInHierarchy) continue;
				Transform t = box.transform;
				Vector3 c = t.localToWorldMatrix.MultiplyPoint3x4(box.center), s = t.lossyScale, size = box.size;
				Quaternion inv = Quaternion.Inverse(t.rotation);
				Vector3 o = inv * (ray.origin - c), d = inv * dir;
				Vector3 h = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
				float tMin = 0f, tMax = maxDistance;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++) {
					if (Mathf.Abs(d[i]) < 1e-8f) { miss = Mathf.Abs(o[i]) > h[i]; continue; }
					float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
					tMin = Math.Max(tMin, Math.Min(t1, t2));
					tMax = Math.Min(tMax, Math.Max(t1, t2));
					miss = tMin > tMax;
				}
				if (miss || tMin >= best) continue;
				found = true;
				best = tMin;
				hitInfo = new RaycastHit { distance = tMin, collider = box };
			}
			return found;
		}
	}
}
