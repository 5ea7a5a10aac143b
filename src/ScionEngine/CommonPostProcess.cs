/*
 * Value struct grouping film grain, vignette, chromatic aberration and white point settings,
 * holding data only with no methods or checks on ranges.
 */
using UnityEngine;

namespace ScionEngine {
    public struct CommonPostProcess {

        // Film grain
        public float grainIntensity;
        
        // Vignette
        public float vignetteIntensity;
        public float vignetteScale;
        public Color vignetteColor;
        
        // Chromatic Aberration
        public bool chromaticAberration;
        public float chromaticAberrationDistortion;
        public float chromaticAberrationIntensity;
        
        // Misc
        public float whitePoint;
    }
}
