/*
 * Serializable clip entry; the constructor takes the name from the clip itself and sets the volume
 * scale to 1.
 */
using UnityEngine;
using System;

[Serializable]
public struct AudioData
{
    public string name;
    public AudioClip clip;
    public float volumeScale;

    public AudioData(AudioClip _clip)
    {
        this.clip = _clip;
        this.name = _clip.name;
        this.volumeScale = 1f;
    }
}
