// Stand-in of the Unity engine: audio without sound (clips have a length, sources play for it).
using System;

namespace UnityEngine {

	public sealed class AudioClip : Object {
		float m_length;

		public float length { get { return m_length; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_length = (float)lengthSamples / frequency;
			return clip;
		}
	}

	public sealed class AudioListener : Behaviour {
		public static float volume { get; set; }
		public static bool pause { get; set; }

		static AudioListener() {
			volume = 1;
		}
	}

	// Plays for its clip's length (unless looping) on unscaled time, frozen while AudioListener.pause.
	public sealed class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		[NonSerialized] bool m_playing;
		[NonSerialized] float m_time;

		public bool isPlaying { get { return m_playing; } }

		public void Play() {
			if((object)clip == null || !enabled || !gameObject.activeInHierarchy) return;
			m_playing = true;
			m_time = 0;
			if(!Host.sounds.Contains(this)) Host.sounds.Add(this);
		}

		public void Stop() {
			m_playing = false;
			Host.sounds.Remove(this);
		}

		internal void Advance(float dt) {
			if(loop) return;
			m_time += dt;
			if(m_time >= clip.length) Stop();
		}

		internal override void EngineDisable() {
			Stop();
		}
	}
}
