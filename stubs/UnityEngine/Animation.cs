// Stand-in of the Unity engine: legacy Animation (plays a clip for its length, then its end event) and Animator
// (remembers the state it was told to play; no blending, no controller data).
using System;

namespace UnityEngine {

	public sealed class AnimationClip : Object {
		internal float m_length;
		internal string endEvent;

		public float length { get { return m_length; } }
	}

	public sealed class Animation : Behaviour {
		public AnimationClip clip;
		[NonSerialized] bool m_playing;
		[NonSerialized] float m_time;

		public bool isPlaying { get { return m_playing; } }

		public bool Play() {
			if((object)clip == null) return false;
			m_playing = true;
			m_time = 0;
			if(!Host.animations.Contains(this)) Host.animations.Add(this);
			return true;
		}

		public void Stop() {
			m_playing = false;
			Host.animations.Remove(this);
		}

		// On scaled time; at the clip's end its event goes to the object's scripts.
		internal void Advance(float dt) {
			m_time += dt;
			if(m_time < clip.length) return;
			Stop();
			if(clip.endEvent != null) gameObject.SendMessage(clip.endEvent, null, SendMessageOptions.DontRequireReceiver);
		}

		internal override void EngineEnable() {
			Play();
		}

		internal override void EngineDisable() {
			Stop();
		}
	}

	public struct AnimatorStateInfo {
		internal int m_nameHash;

		public int nameHash { get { return m_nameHash; } }
		public int tagHash { get { return 0; } }
	}

	public sealed class Animator : Behaviour {
		public float speed = 1;
		[NonSerialized] int m_state;

		public void Play(int stateNameHash) { m_state = stateNameHash; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_nameHash = m_state;
			return info;
		}

		// The same number for the same name in every run (FNV-1a).
		public static int StringToHash(string name) {
			uint hash = 2166136261;
			foreach(char c in name) {
				hash ^= c;
				hash *= 16777619;
			}
			return (int)hash;
		}
	}
}
