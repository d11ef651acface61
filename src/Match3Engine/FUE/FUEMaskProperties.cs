using System;
using UnityEngine;

namespace Match3Engine.FUE
{
    /// <summary>
    /// How a step's mask looks: how dark it is, its size factor, and whether it is mirrored
    /// upside down.
    /// </summary>
    [Serializable]
    public class FUEMaskProperties
    {
        public float opacity = 0.7f;
        public float scale = 1f;
        public bool mirrorY;

        public FUEMaskProperties()
        {
        }

        public FUEMaskProperties(FUEMaskProperties other)
        {
            opacity = other.opacity;
            scale = other.scale;
            mirrorY = other.mirrorY;
        }
    }
}
