/*
 * Audio hub with one instance that loops a playlist on one AudioSource and plays effect clips on
 * another. Awake applies the saved mute settings, stores itself in the static instance, and starts
 * a coroutine that checks every second whether the music has stopped. The static properties and
 * Play methods all go through that instance, so they depend on Awake having run. The mute flags
 * are saved through SharedPrefsManager, so they persist between sessions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
	public class MusicPlayer : MonoBehaviour
	{
		/// <summary>
		/// Assigned in Awake. A later Awake overwrites it with the newest MusicPlayer.
		/// </summary>
		private static MusicPlayer instance = null;

		#region Properties

		public static bool DisableMusic {
			get { return SharedPrefsManager.GetBool (SharedPrefsManager.DISABLE_MUSIC, false); }
			set {
				SharedPrefsManager.SetBool (SharedPrefsManager.DISABLE_MUSIC, value);
				// The new value is saved before it is applied, so the setting persists across
				// launches.
				instance.mainAudioSource.mute = value;
			}
		}

		public static bool DisableSound {
			get { return SharedPrefsManager.GetBool (SharedPrefsManager.DISABLE_SOUNDS, false); }
			set {
				SharedPrefsManager.SetBool (SharedPrefsManager.DISABLE_SOUNDS, value);
				instance.soundsAudioSource.mute = value;
			}
		}

		#endregion

		int currentTrackPosition = 0;

		bool paused = false;

		[SerializeField]
		AudioClip userWinSound;

		[SerializeField]
		AudioClip userFailedSound;

		[SerializeField]
		AudioClip btnSound;

		[SerializeField]
		AudioClip cardOpenedSound;

		[SerializeField]
		AudioClip cardClosedSound;

		[SerializeField]
		AudioClip btnCloseSound;

		[SerializeField]
		AudioSource soundsAudioSource;

		[SerializeField]
		AudioSource mainAudioSource;

		[SerializeField]
		List<AudioClip> mainSongsList;

		void Awake ()
		{
			soundsAudioSource.mute = DisableSound;
			mainAudioSource.mute = DisableMusic;
			instance = this;
			StartCoroutine (NextSongPlayerCoroutine ());
		}

		void OnDestroy ()
		{
			StopAllCoroutines ();
		}

		/// <summary>
		/// While the app is paused, playNextTrack starts no new track.
		/// </summary>
		void OnApplicationPause (bool paused)
		{
			this.paused = paused;
		}

		IEnumerator NextSongPlayerCoroutine ()
		{
			while (true) {
				playNextTrack ();
				yield return new WaitForSeconds (1f);
			}
		}

		private void playNextTrack ()
		{
			if (!mainAudioSource.isPlaying && !paused) {
				// The index wraps around at the end of the list. With three songs, the order is 0,
				// 1, 2, then position 3 resets to 0.
				currentTrackPosition = currentTrackPosition >= mainSongsList.Count ? 0 : currentTrackPosition;
				mainAudioSource.PlayOneShot (mainSongsList [currentTrackPosition]);
				currentTrackPosition++;
			}
		}

		public static void PlayUserWinRound ()
		{
			instance.playSound (instance.userWinSound);
		}

		public static void PlayUserFailedRound ()
		{
			instance.playSound (instance.userFailedSound);
		}

		public static void PlayCloseButtonSound ()
		{
			instance.playSound (instance.btnCloseSound);
		}

		public static void PlayAnyBtnSound ()
		{
			instance.playSound (instance.btnSound);
		}

		public static void PlayOpenCardSound ()
		{
			instance.playSound (instance.cardOpenedSound);
		}

		public static void PlayCardClosedSound ()
		{
			instance.playSound (instance.cardClosedSound);
		}

		void playSound (AudioClip audioClip)
		{
			soundsAudioSource.PlayOneShot (audioClip);
		}

		private void playRandomSound (List<AudioClip> audioClipsList)
		{
			var numberGenerator = new System.Random ();
			int randomNumber = numberGenerator.Next (0, audioClipsList.Count);
			var audioClip = audioClipsList [randomNumber];
		}
	}
}
