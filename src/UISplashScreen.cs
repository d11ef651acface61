/*
 * Plays splash images one after another from a Start coroutine and raises Final once all finish.
 * Each splash fires OnStart, fades its image in with DOTween, fires OnShow, fades out and fires
 * OnEnd. Default fade durations can be replaced per runtime platform before the fades start.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class UISplashScreen : MonoBehaviour {

	[Serializable]
	public class UISplash {

       [Serializable]
        public struct OvveridePlatformTime {
            public RuntimePlatform platform;
            public float fadeInDuration;
            public float fadeOutDuration;
               

            /// <summary>
            /// Overwrites both durations only on a platform match; otherwise the caller's values
            /// stay.
            /// </summary>
            public void ConvertInTime(ref float inTime, ref float outTime, RuntimePlatform currentPlatform) {
                if (currentPlatform == platform) {
                    inTime = fadeInDuration;
                    outTime = fadeOutDuration;
                }
            }
        }

        public Image image;
		public float fadeInDuration;
		public float fadeOutDuration;
        public OvveridePlatformTime[] ovverideTimes;
        public UnityEvent OnStart, OnShow, OnEnd;

        public IEnumerator Show() {
            EventHelper.SafeCall(OnStart);

            float fadeIn = fadeInDuration;
            float fadeOut = fadeOutDuration;
            // Every entry is checked, so if several match the platform the last wins; with none,
            // the defaults stay.
            for (int a = 0; a < ovverideTimes.Length; a++) {
                ovverideTimes[a].ConvertInTime(ref fadeIn, ref fadeOut, Application.platform);
            }

            // A duration of 0 or less skips the tween, leaving alpha as it is and firing OnShow
            // without waiting a frame.
            if (fadeIn > 0f) {
				
				var fadeInTween = image.DOFade(1f, fadeIn);
				// Polls once per frame until DOTween reports the tween no longer playing.
				while (fadeInTween.IsPlaying()) {
					yield return null;
				}
			}
            EventHelper.SafeCall(OnShow);
			
			if (fadeOut > 0f) {
				var fadeOutTween = image.DOFade(0f, fadeOut);
				while (fadeOutTween.IsPlaying()) {
					yield return null;
				}
            }
            EventHelper.SafeCall(OnEnd);
		}
	}

	public List<UISplash> splashes;

	[Space]
	public UnityEvent Final;

	private IEnumerator Start () {
		for (int i = 0; i < splashes.Count; i++) {
			// Yielding the nested enumerator runs each splash to completion before the next one
			// starts.
			yield return splashes[i].Show();
		}
		EventHelper.SafeCall(Final);
	}
}
