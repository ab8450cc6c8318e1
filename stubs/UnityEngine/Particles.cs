// Stand-in for UnityEngine.ParticleSystem and the legacy ParticleEmitter (the engine is not rebuilt): no
// particle is drawn. A system keeps time as a one-shot effect of Unity's default length (the effect art is
// missing): it plays on awake for 5 s, and what it emitted lives 5 s more; IsAlive follows that.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		const float Duration = 5f, Lifetime = 5f;
		// The run is not copied by Instantiate: a copy starts on its own.
		[System.NonSerialized] bool started, playing;
		[System.NonSerialized] float startTime, simulated, particlesUntil = float.NegativeInfinity;

		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;

		float Now { get { return Time.time + simulated; } }

		// The first use counts as the awake that starts the effect.
		bool Playing
		{
			get
			{
				if (!started) { started = true; playing = true; startTime = Now; }
				if (playing && Now - startTime >= Duration) End(startTime + Duration);
				return playing;
			}
		}

		void End(float at)
		{
			playing = false;
			if (enableEmission && emissionRate > 0f) particlesUntil = Mathf.Max(particlesUntil, at + Lifetime);
		}

		public void Play() { if (!Playing) { playing = true; startTime = Now; } }
		public void Stop() { if (Playing) End(Now); }
		public void Clear() { started = true; particlesUntil = float.NegativeInfinity; }
		public bool IsAlive() { return Playing || Now < particlesUntil; }
		public void Emit(int count) { if (count > 0) particlesUntil = Mathf.Max(particlesUntil, Now + Lifetime); }
		public void Simulate(float t, bool withChildren) { simulated += t; }
	}

	public class ParticleEmitter : Component
	{
		public void Emit(int count) { }
	}
}
