/*
 * Obsolete clip list asset that finds AudioData entries by name or at random. An unmatched name
 * yields a default entry whose clip is null.
 */
using UnityEngine;
using System;
using System.Linq;

[Obsolete("Use AudioDataBase insted.")]
public class AudioContainer : ScriptableObject
{
    public AudioData[] audio;

    public AudioClip GetClip(string name)
    {
        return GetAudioData(name).clip;
    }

    public AudioData GetAudioData(string name)
    {
        return audio.FirstOrDefault(e => e.name == name);
    }

    public AudioClip GetRandomClip()
    {
        return GetRandomAudioData().clip;
    }

    public AudioData GetRandomAudioData()
    {
        // Range with int arguments excludes the upper bound, so the index runs from 0 to Length -
        // 1.
        return this.audio[UnityEngine.Random.Range(0, this.audio.Length)];
    }
}
