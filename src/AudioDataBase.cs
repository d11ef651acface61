using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sounds by clip name, each with the volume scale it plays at.
/// </summary>
[CreateAssetMenu(menuName = "Scriptable Objects/DataBase/Audio")]
public class AudioDataBase : ScriptableObject
{
    [Serializable]
    public class AudioAsset : AssetBundleObject<AudioClip>
    {
        public float volumeScale = 1f;
    }

    public List<AudioAsset> audio = new List<AudioAsset>();

    /// <summary>
    /// Null when no entry has the name.
    /// </summary>
    public AudioAsset GetAudioData(string clipName)
    {
        return audio.Find(x => x.name == clipName);
    }

    /// <summary>
    /// Any entry's clip, each equally likely; null for an empty base.
    /// </summary>
    public AudioClip GetRandomClip()
    {
        if (audio.Count == 0)
        {
            return null;
        }
        return audio[UnityEngine.Random.Range(0, audio.Count)].GetSource();
    }
}
