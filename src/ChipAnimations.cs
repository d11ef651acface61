/*
 * Maps chip animation roles to clip names and starts those clips on a Unity Animation component
 * supplied by the caller. Eleven fixed roles read the name from an assigned clip field, while the
 * Animations array adds clips reached by a string key, indexed into a dictionary in Awake. Each
 * Play method checks the component and the name, then plays at once or queues behind current
 * playback, and reports whether it issued the request; the IsPlay methods ask whether a role's
 * clip is running.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChipAnimations : ScriptableObject
{
    #region EDITOR REGION

    [System.Serializable]
    public struct AnimationInfo
    {
        public string hash;
        public AnimationClip animation;
    }

    public AnimationClip AppearAnimation;
    public AnimationClip DestroyAnimation;
    public AnimationClip IdleAnimation;
    public AnimationClip FallAnimation;
    public AnimationClip FadeInAnimation;
    public AnimationClip FadeOutAnimation;
    public AnimationClip BumpDownAnimation;
    public AnimationClip LandingAnimation;
    public AnimationClip HintAnimation;
    public AnimationClip LockedAnimation;
    public AnimationClip DefeatAnimation;
    /// <summary>
    /// Only each clip's name is kept, so the Animation component passed in later must hold a clip
    /// under that same name.
    /// </summary>
    public AnimationInfo[] Animations;

    #endregion


    /// <summary>
    /// Hash to clip name; null until Awake runs, so PlayAnimation needs Awake to have happened
    /// first.
    /// </summary>
    Dictionary<string, string> _table;

    /// <summary>
    /// Unity's overloaded negation treats a null or destroyed clip as missing, giving an empty name
    /// that the matching Play method takes as nothing to play, so it returns false.
    /// </summary>
    string _appearAnimName   { get { return !AppearAnimation   ? string.Empty : AppearAnimation.name; } }
    string _destroyAnimName  { get { return !DestroyAnimation  ? string.Empty : DestroyAnimation.name; } }
    string _idleAnimName     { get { return !IdleAnimation     ? string.Empty : IdleAnimation.name; } }
    string _fallAnimName     { get { return !FallAnimation     ? string.Empty : FallAnimation.name; } }
    string _fadeInAnimName   { get { return !FadeInAnimation   ? string.Empty : FadeInAnimation.name; } }
    string _fadeOutAnimName  { get { return !FadeOutAnimation  ? string.Empty : FadeOutAnimation.name; } }
    string _bumpDownAnimName { get { return !BumpDownAnimation ? string.Empty : BumpDownAnimation.name; } }
    string _landingAnimName  { get { return !LandingAnimation  ? string.Empty : LandingAnimation.name; } }
    string _hintAnimName     { get { return !HintAnimation     ? string.Empty : HintAnimation.name; } }
    string _lockedAnimName   { get { return !LockedAnimation   ? string.Empty : LockedAnimation.name; } }
    string _defeatAnimName   { get { return !DefeatAnimation   ? string.Empty : DefeatAnimation.name; } }


    void Awake()
    {
        // Sized to the array, so Animations must not be null; dropped entries just leave spare
        // capacity.
        _table = new Dictionary<string, string>(Animations.Length);

        // Entries lacking a key or clip are skipped, and Add throws on a repeated key, so a second
        // entry with an existing hash aborts the loop and later entries are never added.
        foreach (var entry in Animations)
            if (!string.IsNullOrEmpty(entry.hash) && entry.animation != null)
                _table.Add(entry.hash, entry.animation.name);
    }


    /// <summary>
    /// The only way to play clips from the Animations array; a null hash makes ContainsKey throw
    /// instead of returning false.
    /// </summary>
    public virtual bool PlayAnimation(Animation anim, string hash, bool queued = false)
    {
        if (anim != null && _table.ContainsKey(hash))
        {
            // PlayQueued starts the clip after the component's current clips finish; Play starts
            // it now and stops others on its layer.
            if (queued)
                anim.PlayQueued(_table[hash]);
            else
                anim.Play(_table[hash]);

            // True only means a request was made; the component's own result is not checked.
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reads the name from the AppearAnimation field, so unlike PlayAnimation it does not depend on
    /// Awake; the ten methods below repeat this shape for their own fields.
    /// </summary>
    public bool PlayAppearAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_appearAnimName))
        {
            if (queued)
                anim.PlayQueued(_appearAnimName);
            else
                anim.Play(_appearAnimName);

            return true;
        }

        return false;
    }

    public bool PlayDestroyAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_destroyAnimName))
        {
            if (queued)
                anim.PlayQueued(_destroyAnimName);
            else
                anim.Play(_destroyAnimName);

            return true;
        }

        return false;
    }

    public bool PlayIdleAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_idleAnimName))
        {
            if (queued)
                anim.PlayQueued(_idleAnimName);
            else
                anim.Play(_idleAnimName);

            return true;
        }

        return false;
    }

    public bool PlayFallAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_fallAnimName))
        {
            if (queued)
                anim.PlayQueued(_fallAnimName);
            else
                anim.Play(_fallAnimName);

            return true;
        }

        return false;
    }

    public bool PlayFadeInAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_fadeInAnimName))
        {
            if (queued)
                anim.PlayQueued(_fadeInAnimName);
            else
                anim.Play(_fadeInAnimName);

            return true;
        }

        return false;
    }

    public bool PlayFadeOutAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_fadeOutAnimName))
        {
            if (queued)
                anim.PlayQueued(_fadeOutAnimName);
            else
                anim.Play(_fadeOutAnimName);

            return true;
        }

        return false;
    }

    public bool PlayBumpDownAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_bumpDownAnimName))
        {
            if (queued)
                anim.PlayQueued(_bumpDownAnimName);
            else
                anim.Play(_bumpDownAnimName);

            return true;
        }

        return false;
    }

    public bool PlayLandingAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_landingAnimName))
        {
            if (queued)
                anim.PlayQueued(_landingAnimName);
            else
                anim.Play(_landingAnimName);

            return true;
        }

        return false;
    }

    public bool PlayHintAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_hintAnimName))
        {
            if (queued)
                anim.PlayQueued(_hintAnimName);
            else
                anim.Play(_hintAnimName);

            return true;
        }

        return false;
    }

    public bool PlayLockedAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_lockedAnimName))
        {
            if (queued)
                anim.PlayQueued(_lockedAnimName);
            else
                anim.Play(_lockedAnimName);

            return true;
        }

        return false;
    }

    public bool PlayDefeatAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_defeatAnimName))
        {
            if (queued)
                anim.PlayQueued(_defeatAnimName);
            else
                anim.Play(_defeatAnimName);

            return true;
        }

        return false;
    }


    /// <summary>
    /// No null guard here, unlike the Play methods, so anim must be non-null; the name is read from
    /// the field at each call.
    /// </summary>
    public bool IsPlayBumpDownAnimation(Animation anim)
    {
        return anim.IsPlaying(_bumpDownAnimName);
    }

    public bool IsPlayIdleAnimation(Animation anim)
    {
        return anim.IsPlaying(_idleAnimName);
    }

    public bool IsPlayHintAnimation(Animation anim)
    {
        return anim.IsPlaying(_hintAnimName);
    }
}
