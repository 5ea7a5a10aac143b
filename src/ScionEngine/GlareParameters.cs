/*
 * Value struct of bloom settings: threshold, intensity, brightness, distance multiplier,
 * normalization term and an integer downsample count.
 */
using UnityEngine;

namespace ScionEngine {
    public struct GlareParameters
    {
        // Bloom
        public float threshold;
        public float intensity;
        public float brightness;
        public float distanceMultiplier;
        public float bloomNormalizationTerm;
        public int downsamples;
    }
}
