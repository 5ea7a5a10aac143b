/*
 * Value struct with separate threshold, effect and brightness values for lens dirt under bloom and
 * lens flare.
 */
using UnityEngine;

namespace ScionEngine {
    public struct LensDirtParameters {
        // Bloom
        public float bloomThreshold;
        public float bloomEffect;
        public float bloomBrightness;
        
        // Lens Flare
        public float lensFlareEffect;
        public float lensFlareBrightness;
    }
}
