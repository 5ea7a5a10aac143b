/*
 * Turns a light on or off on request and, at each request, chooses its shadows from the name of
 * the active quality level. Awake records the light's authored shadows and on state.
 */
using UnityEngine;

namespace RenmeVia.Lights
{
    /// <summary>
    /// On a switchable light: turns it on or off when asked, and drops its shadows on the "Low" quality level.
    /// </summary>
    public class LightQualityAdjuster : MonoBehaviour
    {
        public Light targetLight;
        public bool desiredState;
        public bool shadowsOnLowQuality;

        private LightShadows defaultShadows;

        void Awake()
        {
            if (targetLight == null)
                targetLight = GetComponent<Light>();
            if (targetLight != null)
            {
                // The authored shadow mode is kept so it can be restored on every quality level
                // other than Low.
                defaultShadows = targetLight.shadows;
                desiredState = targetLight.enabled;
            }
        }

        public void SetDesiredState(bool state)
        {
            desiredState = state;
            if (targetLight == null)
                return;

            int qualityLevel = QualitySettings.GetQualityLevel();
            string[] qualityNames = QualitySettings.names;
            // The level is bounds-checked before it indexes the names, and its name must equal
            // "Low" exactly.
            bool isLowQuality = qualityNames != null && qualityLevel >= 0 && qualityLevel < qualityNames.Length && qualityNames[qualityLevel] == "Low";

            targetLight.enabled = state;
            // Shadows are chosen only here, so a later quality change takes effect at the next
            // SetDesiredState call.
            targetLight.shadows = (isLowQuality && !shadowsOnLowQuality) ? LightShadows.None : defaultShadows;
        }
    }
}
