// Stand-in for UnityEngine.AudioSource and AudioClip (the engine is not rebuilt): no sound is made; the
// source holds its clip and settings and plays, in unscaled time at its pitch, until the clip's length has passed
// (placeholder clips last 1 s) unless it loops; Pause keeps the place and Play resumes from it.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal AudioClip() { }
		internal float length { get { return 1f; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop;
		bool playing;
		float place, since;

		float position { get { return place + (playing ? (Time.realtimeSinceStartup - since) * Mathf.Abs(pitch) : 0f); } }
		public bool isPlaying { get { return playing && clip != null && (loop || position < clip.length); } }

		// From the start, or from where Pause left it.
		public void Play()
		{
			if (playing) place = 0f;
			since = Time.realtimeSinceStartup;
			playing = true;
		}

		public void Pause()
		{
			place = isPlaying ? position : 0f;
			playing = false;
		}
	}
}
