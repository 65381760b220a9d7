// Stand-in for the HOTween tween library, written from this project's calls: a tween moves a named
// field or property (float, Vector2, Vector3, Color) of its target to a value, frame by frame, from a
// behaviour of its own. Not HOTween's code; only the members the scripts call.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween.Core {
	public static class TweenDelegate {
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween.Plugins {
	// Tweens only the y of a Vector3.
	public class PlugVector3Y {
		internal float value;
		internal bool relative;
		public PlugVector3Y(float value, bool relative) { this.value = value; this.relative = relative; }
	}
}

namespace Holoville.HOTween {

	public enum EaseType { Linear, EaseOutBack, EaseInBack, EaseOutExpo, EaseInExpo, EaseInOutSine }

	public enum UpdateType { Update, TimeScaleIndependentUpdate }

	public enum LoopType { Restart, Incremental }

	public class TweenParms {
		internal List<object[]> props = new List<object[]>();
		internal EaseType ease;
		internal UpdateType update;
		internal float delay;
		internal int loops = 1;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string name, object value) { return Prop(name, value, false); }
		public TweenParms Prop(string name, object value, bool relative) { props.Add(new object[] { name, value, relative }); return this; }
		public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
		public TweenParms UpdateType(UpdateType updateType) { update = updateType; return this; }
		public TweenParms Delay(float seconds) { delay = seconds; return this; }
		// Each loop starts again from where the last ended: relative properties go on adding up.
		public TweenParms Loops(int count, LoopType loopType) { loops = count; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback callback) { onComplete = callback; return this; }
	}

	public class SequenceParms {
		internal UpdateType update;
		public SequenceParms UpdateType(UpdateType updateType) { update = updateType; return this; }
	}

	public abstract class ABSTweenComponent {
		internal UpdateType update;
		// Advances by dt seconds; true once finished.
		internal abstract bool Advance(float dt);
		internal abstract bool Targets(object target);
	}

	public class Tweener : ABSTweenComponent {
		object target;
		float duration, elapsed;
		int loopsDone;
		TweenParms parms;
		MemberInfo[] members;
		object[] from, to;

		internal Tweener(object target, float duration, TweenParms parms) {
			this.target = target;
			this.duration = duration;
			this.parms = parms;
			update = parms.update;
			elapsed = -parms.delay;
		}

		internal override bool Targets(object t) { return ReferenceEquals(target, t); }

		internal override bool Advance(float dt) {
			if (target is UnityEngine.Object && !(UnityEngine.Object)target) return true;
			elapsed += dt;
			if (elapsed < 0) return false;
			if (from == null) Begin();
			float t = duration > 0 ? Math.Min(elapsed / duration, 1f) : 1f;
			for (int i = 0; i < members.Length; i++) Set(members[i], Lerp(from[i], to[i], Ease(parms.ease, t)));
			if (t < 1f) return false;
			if (parms.loops < 0 || ++loopsDone < parms.loops) {
				elapsed -= duration;
				// Begin reads the start values from the target again, so each loop goes on from
				// where the last ended whatever the LoopType. An absolute tween therefore does not
				// move after its first loop, whereas HOTween's Restart loop goes back to the first
				// start value.
				Begin();
				return false;
			}
			if (parms.onComplete != null) parms.onComplete();
			return true;
		}

		void Begin() {
			int n = parms.props.Count;
			members = new MemberInfo[n];
			from = new object[n];
			to = new object[n];
			for (int i = 0; i < n; i++) {
				string name = (string)parms.props[i][0];
				object value = parms.props[i][1];
				bool relative = (bool)parms.props[i][2];
				MemberInfo m = (MemberInfo)target.GetType().GetField(name) ?? target.GetType().GetProperty(name);
				members[i] = m;
				from[i] = m is FieldInfo ? ((FieldInfo)m).GetValue(target) : ((PropertyInfo)m).GetValue(target);
				if (value is PlugVector3Y) {
					PlugVector3Y plug = (PlugVector3Y)value;
					Vector3 end = (Vector3)from[i];
					end.y = plug.relative || relative ? end.y + plug.value : plug.value;
					to[i] = end;
				}
				else to[i] = relative ? Lerp(from[i], value, 1f, true) : value;
			}
		}

		void Set(MemberInfo m, object value) {
			if (m is FieldInfo) ((FieldInfo)m).SetValue(target, value);
			else ((PropertyInfo)m).SetValue(target, value);
		}

		// a + (b - a) * t, or a + b when adding.
		static object Lerp(object a, object b, float t, bool add = false) {
			if (a is float) return add ? (float)a + (float)b : (float)a + ((float)b - (float)a) * t;
			if (a is Vector2) return (Vector2)Lerp((Vector3)(Vector2)a, (Vector3)(Vector2)b, t, add);
			if (a is Color) {
				Color c = (Color)a, d = (Color)b;
				if (add) return new Color(c.r + d.r, c.g + d.g, c.b + d.b, c.a + d.a);
				return new Color(c.r + (d.r - c.r) * t, c.g + (d.g - c.g) * t, c.b + (d.b - c.b) * t, c.a + (d.a - c.a) * t);
			}
			Vector3 u = (Vector3)a, v = (Vector3)b;
			return add ? u + v : u + (v - u) * t;
		}

		static float Ease(EaseType ease, float t) {
			const float s = 1.70158f;
			switch (ease) {
				case EaseType.EaseOutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
				case EaseType.EaseInBack: return t * t * ((s + 1) * t - s);
				case EaseType.EaseOutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
				case EaseType.EaseInExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
				case EaseType.EaseInOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
				default: return t;
			}
		}
	}

	// Runs its tweens one after another.
	public class Sequence : ABSTweenComponent {
		List<ABSTweenComponent> items = new List<ABSTweenComponent>();

		public Sequence(SequenceParms parms) { update = parms.update; }

		public void Append(ABSTweenComponent tween) {
			HOTween.Driver().running.Remove(tween);
			items.Add(tween);
		}

		public void Play() { HOTween.Driver().running.Add(this); }

		internal override bool Targets(object target) { return items.Exists(i => i.Targets(target)); }

		internal override bool Advance(float dt) {
			while (items.Count > 0 && items[0].Advance(dt)) { items.RemoveAt(0); dt = 0; }
			return items.Count == 0;
		}
	}

	public class HOTween : MonoBehaviour {
		static HOTween driver;
		internal List<ABSTweenComponent> running = new List<ABSTweenComponent>();

		internal static HOTween Driver() {
			if (!driver) {
				GameObject go = new GameObject("HOTween");
				DontDestroyOnLoad(go);
				driver = go.AddComponent<HOTween>();
			}
			return driver;
		}

		public static Tweener To(object target, float duration, TweenParms parms) {
			Tweener tween = new Tweener(target, duration, parms);
			Driver().running.Add(tween);
			return tween;
		}

		public static void Kill(object target) { Driver().running.RemoveAll(t => t.Targets(target)); }

		void Update() {
			foreach (ABSTweenComponent t in running.ToArray())
				if (running.Contains(t) && t.Advance(t.update == UpdateType.Update ? Time.deltaTime : Time.unscaledDeltaTime)) running.Remove(t);
		}
	}
}
