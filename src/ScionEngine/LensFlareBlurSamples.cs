/*
 * Blur sample options with explicit values 0 to 2.
 */
using UnityEngine;

namespace ScionEngine {
    public enum LensFlareBlurSamples
    {
        Off = 0,
        x4 = 1,
        x8 = 2
    }
}
