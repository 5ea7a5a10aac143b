using UnityEngine;

namespace RenmeVia.ObiBlood
{
    /// <summary>
    /// The Obi blood profiles per graphics setting; CurrentSettings is the one for the current quality level
    /// (the "Low" quality level takes the low profile), falling back to the default profile.
    /// </summary>
    [System.Serializable]
    public class ObiBloodProfileContainer
    {
        public ObiBloodSettings DefaultSetting;
        public ObiBloodSettings DesktopHigh;
        public ObiBloodSettings DesktopLow;

        public ObiBloodSettings CurrentSettings
        {
            get
            {
                int qualityLevel = QualitySettings.GetQualityLevel();
                string[] qualityNames = QualitySettings.names;
                // Only a level named exactly "Low" counts as low. Any other name, or a level
                // outside the names array, takes DesktopHigh.
                bool isLowQuality = qualityNames != null && qualityLevel >= 0 && qualityLevel < qualityNames.Length && qualityNames[qualityLevel] == "Low";

                ObiBloodSettings selected = isLowQuality ? DesktopLow : DesktopHigh;
                // DefaultSetting is used only when the chosen profile is null. The other desktop
                // profile is never tried.
                return selected ?? DefaultSetting;
            }
        }
    }
}
