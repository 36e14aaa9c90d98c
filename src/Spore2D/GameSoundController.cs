using UnityEngine;
using System.Collections.Generic;

namespace Spore2D
{
	/// <summary>
	/// Game sound controller.
	/// </summary>
	public class GameSoundController : MonoBehaviour
	{
		/// <summary>
		/// Single instance set in Awake. PlaySound callers rely on it existing.
		/// </summary>
		public static GameSoundController instance;
		/// <summary>
		/// The music.
		/// </summary>
		[SerializeField]
		private AudioSource music;
		/// <summary>
		/// The one shot audio source.
		/// </summary>
		[SerializeField]
		private AudioSource oneShotSource;
		/// <summary>
		/// The looped sources.
		/// </summary>
		[SerializeField]
		private AudioSource[] loopedSources;
		/// <summary>
		/// The sounds.
		/// </summary>
		[SerializeField]
		private List<SoundType> sounds;

		void Awake ()
		{
			instance = this;
		}
		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start ()
		{
			if (music != null) {
				music.Play ();
			}
		}
		/// <summary>
		/// Plays the sound.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="val">Value.</param>
		public void PlaySound (string name, float val = 1)
		{
			// Sounds are matched by name. The first match wins, and unknown names are silently
			// ignored.
			SoundType st = sounds.Find (x => x.name == name);

			if (st != null) {
				oneShotSource.PlayOneShot (st.sound, val);
			}
		}
		/// <summary>
		/// Plays the looped.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="val">Value.</param>
		public void PlayLooped (string name, float val = 1)
		{
			SoundType st = sounds.Find (x => x.name == name);

			if (st != null) {
				// If this clip is already playing on a looped source, nothing happens, so it is
				// never layered.
				if (System.Array.Exists (loopedSources, x => (x.clip == st.sound && x.isPlaying == true))) {
					return;
				}
				foreach (AudioSource s in loopedSources) {
					// The first idle or empty source takes the clip. If all are busy, the request
					// is dropped.
					if (s.clip == null || !s.isPlaying) {
						s.volume = val;
						s.clip = st.sound;
						s.Play ();

						return;
					}
				}
			}
		}
		/// <summary>
		/// Stops the all loop sounds.
		/// </summary>
		public void StopAllLooped ()
		{
			foreach (AudioSource s in loopedSources) {
				s.Stop ();
			}
		}
		/// <summary>
		/// Stops the looped.
		/// </summary>
		/// <param name="name">Name.</param>
		public void StopLooped (string name)
		{
			SoundType st = sounds.Find (x => x.name == name);

			if (st != null) {
				foreach (AudioSource s in loopedSources) {
					// Only the first source with this clip is stopped.
					if (s.clip == st.sound) {
						s.Stop ();
						return;
					}
				}
			}
		}

		/// <summary>
		/// A name-to-clip pair that is edited in the inspector list.
		/// </summary>
		[System.Serializable]
		public class SoundType
		{
			public string name;
			public AudioClip sound;
		}
	}
}
