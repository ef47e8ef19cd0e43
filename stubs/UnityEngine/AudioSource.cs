// Stand-in for UnityEngine (Unity 4.6): AudioSource, a player without a sound device; time follows EngineHost.Frame.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		private float _volume = 1;

		public AudioClip clip { get; set; }
		public float time { get; set; }
		public bool isPlaying { get; private set; }

		public float volume
		{
			get { return _volume; }
			set { _volume = Mathf.Clamp01(value); }
		}

		public void Play()
		{
			isPlaying = clip != null;
		}

		public void Pause()
		{
			isPlaying = false;
		}

		public void Stop()
		{
			isPlaying = false;
			time = 0;
		}

		/// <summary>
		/// Playback time grows only with the frame's deltaTime, unlike Unity, where the audio
		/// device drives it.
		/// </summary>
		internal void Advance(float deltaTime)
		{
			if (!isPlaying)
			{
				return;
			}
			time += deltaTime;
			if (clip.length > 0 && time >= clip.length)
			{
				Stop();
			}
		}
	}
}
