/*
 * The static Shot calls route to the single instance in main and reach Play. Play drops a call
 * when the clip name is empty or sound is off, defers it by coroutine when it is delayed, and
 * otherwise filters repeats by the time of each clip's last play. Awake adds two AudioSources, one
 * for one-shot effects and one for music. Every clip is loaded through GetClip and kept by name.
 * ShotWithFadeMusic keeps one fade routine at a time: the music goes down, the clip plays, there
 * is a wait, and the music comes back to its stored volume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Sounds and music of the match-3 board. Clips are read by name from the Match3 sounds of the
    /// resources. A sound asked for again within a few frames of the last one is dropped unless
    /// forced, so a cascade does not stack the same clip. Nothing plays while the player switched
    /// the sound or the music off.
    /// </summary>
    public class AudioAssistant : MonoBehaviour
    {
        /// <summary>
        /// Seconds of unscaled time; e.g. a clip played at 1.00 s is dropped if asked for again at
        /// 1.03 s, and plays at 1.06 s.
        /// </summary>
        const float RepeatInterval = 0.05f;

        public static AudioAssistant main;

        AudioSource _sfx;
        AudioSource _music;
        float _musicVolume = 1f;
        Coroutine _fadeRoutine;

        readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();
        /// <summary>
        /// Unscaled time at which each clip name last played through Play; it is written only when
        /// a clip actually plays, forced or not.
        /// </summary>
        readonly Dictionary<string, float> _lastShot = new Dictionary<string, float>();

        void Awake()
        {
            main = this;
            _sfx = gameObject.AddComponent<AudioSource>();
            _music = gameObject.AddComponent<AudioSource>();
        }

        void OnDestroy()
        {
            if (main == this)
            {
                main = null;
            }
        }

        public static void Shot(string clip, float delay = 0f)
        {
            if (main)
            {
                main.Play(clip, delay, false);
            }
        }

        public static void ShotForced(string clip, float delay = 0f)
        {
            if (main)
            {
                main.Play(clip, delay, true);
            }
        }

        /// <summary>
        /// Turns the music down over fadeTime, plays the clip after delay, and brings the music
        /// back once pauseTime has passed after the clip.
        /// </summary>
        public static void ShotWithFadeMusic(string clip, float fadeTime, float pauseTime, float delay)
        {
            if (!main)
            {
                return;
            }
            // A new call cancels the running fade routine, and the next fade starts from whatever
            // volume the music has at that moment.
            if (main._fadeRoutine != null)
            {
                main.StopCoroutine(main._fadeRoutine);
            }
            main._fadeRoutine = main.StartCoroutine(main.FadeMusicRoutine(clip, fadeTime, pauseTime, Mathf.Max(0f, delay)));
        }

        public void PlayMusic(string track)
        {
            AudioClip clip = GetClip("Music/" + track);
            // Asking for the track that is already playing does not restart it; with music off,
            // the clip is assigned but not started.
            if (_music.clip == clip && _music.isPlaying)
            {
                return;
            }
            _music.clip = clip;
            _music.volume = _musicVolume;
            if (IsMusicOn())
            {
                _music.Play();
            }
        }

        void Play(string clipName, float delay, bool forced)
        {
            if (string.IsNullOrEmpty(clipName) || !IsSoundOn())
            {
                return;
            }
            if (0f < delay)
            {
                // The delayed call goes back through Play, so the sound setting and the repeat
                // filter are checked again when the delay ends.
                StartCoroutine(PlayLater(clipName, delay, forced));
                return;
            }

            float last;
            if (!forced && _lastShot.TryGetValue(clipName, out last) && Time.unscaledTime - last < RepeatInterval)
            {
                return;
            }
            _lastShot[clipName] = Time.unscaledTime;
            _sfx.PlayOneShot(GetClip(clipName), 1f);
        }

        IEnumerator PlayLater(string clipName, float delay, bool forced)
        {
            yield return new WaitForSeconds(delay);
            Play(clipName, 0f, forced);
        }

        IEnumerator FadeMusicRoutine(string clipName, float fadeTime, float pauseTime, float delay)
        {
            yield return StartCoroutine(FadeMusic(0f, fadeTime));
            yield return new WaitForSeconds(delay);
            AudioClip clip = GetClip(clipName);
            // This clip bypasses the repeat filter and is not stamped in _lastShot.
            if (IsSoundOn())
            {
                _sfx.PlayOneShot(clip, 1f);
            }
            // WaitForSeconds runs on scaled time, while FadeMusic uses unscaled time.
            yield return new WaitForSeconds(clip.length + pauseTime);
            yield return StartCoroutine(FadeMusic(_musicVolume, fadeTime));
            _fadeRoutine = null;
        }

        IEnumerator FadeMusic(float target, float duration)
        {
            float start = _music.volume;
            float time = 0f;
            // With a zero duration the loop is skipped and the volume jumps straight to the
            // target.
            while (time < duration)
            {
                time += Time.unscaledDeltaTime;
                _music.volume = Mathf.Lerp(start, target, Mathf.Clamp01(time / duration));
                yield return null;
            }
            _music.volume = target;
        }

        AudioClip GetClip(string clipName)
        {
            AudioClip clip;
            // A cached entry that is null or destroyed is loaded again, so a missing clip is
            // retried on every request.
            if (!_clips.TryGetValue(clipName, out clip) || !clip)
            {
                clip = Resources.Load<AudioClip>("Match3/Sounds/" + clipName);
                _clips[clipName] = clip;
            }
            return clip;
        }

        static bool IsSoundOn()
        {
            // With no AudioManager instance, sound and music count as on.
            return !MonoSingleton<AudioManager>.HasInstance || MonoSingleton<AudioManager>.Instance.IsSoundOn();
        }

        static bool IsMusicOn()
        {
            return !MonoSingleton<AudioManager>.HasInstance || MonoSingleton<AudioManager>.Instance.IsMusicOn();
        }
    }
}
