// Plain stand-in for the Unity engine's animation, particles and audio, there so the game's scripts run here.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Behaviour {
		[NonSerialized] Dictionary<string, int> m_Integers = new Dictionary<string, int>();
		public void SetInteger(string name, int value) => m_Integers[name] = value;
	}

	public class ParticleSystem : Component {
		[NonSerialized] bool m_Playing;
		public bool isPlaying => m_Playing;
		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
	}

	public class AudioSource : Behaviour {
		// Every source played, in order; the host program reads and clears it.
		public static List<AudioSource> heard = new List<AudioSource>();
		public void Play() { heard.Add(this); }
	}
}
