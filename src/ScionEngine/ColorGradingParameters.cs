/*
 * Enums and a value struct for colour grading: a compatibility target, an Off/On/Blend mode, two
 * textures and a float blend factor.
 */
using UnityEngine;

namespace ScionEngine {
    public enum ColorGradingCompatibility {
        Unity,
        Chromatica,
        Amplify
    }

    public enum ColorGradingMode
    {
        Off,
        On,
        Blend
    }
    
    public struct ColorGradingParameters
    {
        public ColorGradingMode colorGradingMode;
        public Texture2D colorGradingTex1;
        public Texture2D colorGradingTex2;
        public float colorGradingBlendFactor;
    }
}
