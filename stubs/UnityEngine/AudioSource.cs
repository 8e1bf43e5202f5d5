// Stand-in for the Unity engine's AudioSource: stores clip, volume and pitch; isPlaying follows Play/Stop/Pause.
// Nothing is heard. PlayClipAtPoint with a null clip throws NullReferenceException, as Unity does.
using System;

namespace UnityEngine {
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		[NonSerialized] private bool playing;

		public bool isPlaying { get { return playing && clip != null; } }

		public void Play() { playing = true; }

		public void Stop() { playing = false; }

		public void Pause() { playing = false; }

		public void PlayOneShot(AudioClip oneShot, float volumeScale) {
			if (oneShot == null)
				throw new NullReferenceException("PlayOneShot was called with a null AudioClip.");
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {
			if (clip == null)
				throw new NullReferenceException("PlayClipAtPoint was called with a null AudioClip.");
		}
	}
}
