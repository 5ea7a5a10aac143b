/*
 * Enum of two sample levels; Normal_25 is value 0.
 */
using UnityEngine;

namespace ScionEngine {    
    public enum DepthOfFieldSamples
    {
        Normal_25,
        High_49
    }
}
