// Stand-in for the iTween plug-in: the calls the game makes (Hash, MoveTo, ScaleFrom, Stop). One component on the
// target object runs that object's tweens on scaled time, with their ease, delay and loop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType { linear, easeOutCubic, easeOutExpo, easeOutElastic }

	public enum LoopType { none, loop, pingPong }

	private class Tween {
		public bool scale;
		public bool started;
		public Hashtable args;
		public Vector3 from;
		public Vector3 to;
		public float time = 1;
		public float delay = 0;
		public float elapsed = 0;
		public EaseType easeType = EaseType.linear;
		public LoopType loopType = LoopType.none;
	}

	private List<Tween> m_tweens = new List<Tween>();

	/// <summary>
	/// Pairs of name and value; names are matched without case.
	/// </summary>
	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for(int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	/// <summary>
	/// Moves to "position", or to "x" keeping y and z. Replaces the object's running move.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args) {
		iTween tweens = Get(target);
		tweens.m_tweens.RemoveAll(t => !t.scale);
		tweens.m_tweens.Add(NewTween(false, args));
	}

	/// <summary>
	/// Sets the object's scale to "scale" at once and tweens it back to the scale it had.
	/// </summary>
	public static void ScaleFrom(GameObject target, Hashtable args) {
		Tween tween = NewTween(true, args);
		tween.from = (Vector3)args["scale"];
		tween.to = target.transform.localScale;
		tween.started = true;
		target.transform.localScale = tween.from;
		Get(target).m_tweens.Add(tween);
	}

	public static void Stop(GameObject target) {
		iTween tweens = target.GetComponent<iTween>();
		if(tweens != null) {
			tweens.m_tweens.Clear();
		}
	}

	private static iTween Get(GameObject target) {
		iTween tweens = target.GetComponent<iTween>();
		if(tweens == null) {
			tweens = target.AddComponent<iTween>();
		}
		return tweens;
	}

	private static Tween NewTween(bool scale, Hashtable args) {
		Tween tween = new Tween();
		tween.scale = scale;
		tween.args = args;
		if(args.ContainsKey("time")) {
			tween.time = Convert.ToSingle(args["time"]);
		}
		if(args.ContainsKey("delay")) {
			tween.delay = Convert.ToSingle(args["delay"]);
		}
		if(args.ContainsKey("easetype")) {
			tween.easeType = (EaseType)args["easetype"];
		}
		if(args.ContainsKey("looptype")) {
			tween.loopType = (LoopType)args["looptype"];
		}
		return tween;
	}

	private void Update() {
		for(int i = m_tweens.Count - 1; i >= 0; i--) {
			Tween tween = m_tweens[i];
			tween.elapsed += Time.deltaTime;
			if(tween.elapsed < tween.delay) {
				continue;
			}
			if(!tween.started) {
				// A move starts from where the object is when its delay ends.
				tween.from = transform.position;
				if(tween.args.ContainsKey("position")) {
					tween.to = (Vector3)tween.args["position"];
				}
				else {
					tween.to = new Vector3(Convert.ToSingle(tween.args["x"]), tween.from.y, tween.from.z);
				}
				tween.started = true;
			}

			float percent = tween.time > 0 ? Mathf.Clamp01((tween.elapsed - tween.delay) / tween.time) : 1;
			Vector3 value = tween.from + (tween.to - tween.from) * Ease(tween.easeType, percent);
			if(tween.scale) {
				transform.localScale = value;
			}
			else {
				transform.position = value;
			}

			if(percent >= 1) {
				if(tween.loopType == LoopType.none) {
					m_tweens.RemoveAt(i);
				}
				else {
					// Loops run forever; the delay is waited once.
					if(tween.loopType == LoopType.pingPong) {
						Vector3 from = tween.from;
						tween.from = tween.to;
						tween.to = from;
					}
					tween.elapsed -= tween.time;
				}
			}
		}
	}

	private static float Ease(EaseType easeType, float t) {
		switch(easeType) {
		case EaseType.easeOutCubic:
			return 1 - (1 - t) * (1 - t) * (1 - t);
		case EaseType.easeOutExpo:
			return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
		case EaseType.easeOutElastic:
			if(t <= 0 || t >= 1) {
				return t <= 0 ? 0 : 1;
			}
			return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
		default:
			return t;
		}
	}
}
