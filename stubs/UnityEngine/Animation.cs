// Stand-in for UnityEngine.Animation and its states, clips and events (the engine is not rebuilt). No pose
// is computed (the art is missing), but the states keep time: each frame a playing state advances by
// deltaTime * speed, sends the clip's AnimationEvents it passes to its GameObject, and a Once clip stops
// at its end, so isPlaying / IsPlaying / time follow what was played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
	}

	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		// The clip's curves are not there: every clip lasts one second.
		public float length { get { return 1f; } }

		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public class AnimationState
	{
		readonly Animation owner;
		bool m_Enabled;

		internal AnimationState(Animation owner, string name, AnimationClip clip) { this.owner = owner; this.name = name; this.clip = clip; }

		public string name { get; set; }
		public AnimationClip clip { get; private set; }
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; if (value) owner.StartTicking(); } }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public float length { get { return clip.length; } }

		// Advances by dt, sending the events passed to target; a Once (or Default) state stops at its end.
		internal void Advance(float dt, Component target)
		{
			float from = time, to = time + dt * speed, len = length;
			bool loop = wrapMode == WrapMode.Loop && len > 0f;
			time = to;
			foreach (AnimationEvent e in clip.events.ToArray())
			{
				float at = loop ? e.time + len * (float)Math.Ceiling((from - e.time) / len) : e.time;
				for (; at <= to; at = loop ? at + len : float.PositiveInfinity)
					if (at > from || (at == from && from == 0f)) target.SendMessage(e.functionName);
			}
			if (!loop && to >= len) enabled = false;
		}
	}

	public class Animation : Behaviour
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		[NonSerialized] bool ticking;

		// A state for a name asked for is made on demand (the clips are not there to list).
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.Find(x => x.name == name);
				if (s == null)
				{
					AnimationClip clip = new AnimationClip();
					clip.name = name;
					states.Add(s = new AnimationState(this, name, clip));
				}
				return s;
			}
		}

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public bool IsPlaying(string name) { AnimationState s = states.Find(x => x.name == name); return s != null && s.enabled; }

		// Without a name: the first state, else the one take an imported model has, "Take 001".
		public bool Play() { return Play(states.Count > 0 ? states[0].name : "Take 001"); }

		// Starts the state (from its beginning unless it is already playing) and stops the others of its layer.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			foreach (AnimationState o in states)
				if (o != s && o.layer == s.layer && o.enabled) { o.enabled = false; o.time = 0f; }
			if (!s.enabled) { s.time = 0f; s.enabled = true; }
			return true;
		}

		// No blending is computed, so a cross-fade switches at once.
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }

		internal void StartTicking() { if (!ticking) { ticking = true; EngineHost.BeforeUpdate += Tick; } }

		void Tick()
		{
			if (this == null || !isPlaying) { ticking = false; EngineHost.BeforeUpdate -= Tick; return; }
			if (!isActiveAndEnabled) return;
			foreach (AnimationState s in states.ToArray())
				if (s.enabled) s.Advance(Time.deltaTime, this);
		}
	}
}
