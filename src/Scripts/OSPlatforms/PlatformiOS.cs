/*
 * Supplies iOS values for save naming, fixed timestep, init state, folder paths and achievements,
 * and holds a device-quality routine. SetQualityForDevice logs device details, shrinks the
 * resolution on older chipsets to fit a pixel budget, lowers texture size by RAM, then applies a
 * low or high quality preset. The choice is kept in the static IsLowQualityDevice flag, which
 * GetPlatformGraphicsSetting later reads.
 */
using UnityEngine;

public class PlatformiOS : DotNetPlatformInterface {
    /// <summary>
    /// Ordered from oldest to newest so tiers compare with &lt; and &lt;=; Unknown is last, so
    /// those comparisons treat it like the newest chipsets.
    /// </summary>
    public enum AppleChipset {
        Pre_A8,
        A8,
        A8X,
        A9,
        A9X,
        A10,
        A10X,
        A11,
        A12,
        A12X,
        A12Z,
        A13,
        Unknown
    }

    // Used to scale back texture limits for not-so-great devices
    const float PixelLimitHighQuality = 3.0f;
    /// <summary>
    /// Limits are in megapixels: SetQualityForDevice multiplies by 1024 × 1024, so 2.0 allows
    /// 2,097,152 pixels.
    /// </summary>
    const float PixelLimitMediumQuality = 2.0f;
    const float PixelLimitLowQuality = 1.5f;
    
    const int DefaultClampResolutionMultiple = 4;
    /// <summary>
    /// Half the reported system memory in MB becomes the budget for choosing a texture limit.
    /// </summary>
    const float MaxIOSSafeMemoryPercentage = .5f;

    /// <summary>
    /// Reset to false at the start of SetQualityForDevice, so it reflects only the latest run; it
    /// stays false if that routine never runs.
    /// </summary>
    static bool IsLowQualityDevice = false;


    #region Saving + IO

    protected override string GetSaveGameName() {
        return "twelveminutes";
    }

    #endregion

    #region Init
    /// <summary>
    /// 0.033 seconds gives about 30 fixed updates per second.
    /// </summary>
    protected override float FixedDeltaTime => 0.033f;

    /// <summary>
    /// Set by StartInit and reported by FinishedInit, so init counts as finished once StartInit has
    /// run.
    /// </summary>
    bool finishedSignIn = false;
    protected override void StartInit() {
        finishedSignIn = true;
    }

    public override PlatformGraphicsSetting GetPlatformGraphicsSetting() {
        return IsLowQualityDevice ? PlatformGraphicsSetting.SwitchUndocked : PlatformGraphicsSetting.SwitchDocked;
    }

    public override bool FinishedInit() {
        return finishedSignIn;
    }

    #endregion

    #region Folders
    public override string GetLogFolder() {
        return Application.persistentDataPath + "/Logs";
    }

    public override string GetScreenshotFolder() {
        return Application.persistentDataPath + "/screenshots";
    }

    public override string GetGraphImportFolder() {
        // The ".." segment puts this folder beside the persistent data folder rather than inside
        // it.
        return Application.persistentDataPath + "/../GraphImport";
    }
    #endregion

    #region Achivements/Stats

    public override void AwardAchievement(string trophyName) {
        return;
    }

    #endregion
    
    private static AppleChipset GetChipset() {
        return AppleChipset.Unknown;
    }

    private static bool IsSmallScreen() {
        return false;
    }
    
    //Returns true if it was clamped.
    private static bool ClampResolution(int maxHeight, int widthMultiple) {
        int height = Screen.height;
        int width = Screen.width;
        // Only heights above maxHeight change; width keeps the aspect ratio, rounded to
        // widthMultiple. For 2732 × 2048, maxHeight 1252, multiple 4: width = round(1252 × 1.334 /
        // 4) × 4 = 1672.
        if (height > maxHeight) {
            var ar = width / (float)height;
            height = maxHeight;
            width = (Mathf.RoundToInt(height * ar / widthMultiple) * widthMultiple);
            Screen.SetResolution(width, height, true);
            return true;
        }

        return false;
    }
    
    private static void SetQualityForDevice() {
        Debug.Log("******* iOS DEVICE INFO ********");
        Debug.Log("******* Chipset: " + GetChipset());
        Debug.Log("******* Small Screen: " + IsSmallScreen());
        Debug.Log("******* RAM: " + SystemInfo.systemMemorySize);
        Debug.Log("******* Resolution: " + Screen.width + " x " + Screen.height);
        Debug.Log("******* *************** ********");
        
        IsLowQualityDevice = false;
        var chipset = GetChipset();
        
        // clamp devices that have a-lot of pixels to work with
        if (chipset < AppleChipset.A11) {
            // Chipsets up to A8X get 1.5, A9 gets 2.0, and A9X through A10X keep 3.0 megapixels.
            var pixelLimit = PixelLimitHighQuality;
            if (chipset <= AppleChipset.A8X) {
                pixelLimit = PixelLimitLowQuality;
            } else if (chipset == AppleChipset.A9) {
                pixelLimit = PixelLimitMediumQuality;
            }
            
            var floatPlatformPixel = pixelLimit * 1024.0f * 1024.0f;
            var targetWidth = Screen.width;
            var targetHeight = Screen.height;
            var currentPixelCount = targetWidth * targetHeight;

            // If we are too wide and tall then scale down
            if (currentPixelCount > floatPlatformPixel) {
                // Scaling both sides by the square root of budget over current meets the budget
                // while keeping the aspect ratio. For A9 at 2732 × 2048: ratio ≈ 0.612, height ≈
                // 1253.8, rounded to 1252, giving 1672 × 1252.
                var ratio = Mathf.Sqrt(floatPlatformPixel / (float) currentPixelCount);
                ClampResolution((int) (System.Math.Round(Screen.height * ratio / DefaultClampResolutionMultiple) * DefaultClampResolutionMultiple), DefaultClampResolutionMultiple);
            }

            if (chipset <= AppleChipset.A9) {
                IsLowQualityDevice = true;
            }
        }

        // A count of 2 presents every second vertical blank, such as 30 frames per second on a 60
        // Hz display.
        QualitySettings.vSyncCount = 2;
        
        // Texture limits
        var memoryTextureLimit = Mathf.RoundToInt(SystemInfo.systemMemorySize * MaxIOSSafeMemoryPercentage);
        // 3072 MB of RAM gives 1536 and limit 2 (textures at a quarter of their width and height);
        // 4096 MB gives limit 1; 6144 MB or more leaves the limit unchanged.
        if (memoryTextureLimit < 2048) {
            QualitySettings.masterTextureLimit = 2;
        } else if (memoryTextureLimit < 3072) {
            QualitySettings.masterTextureLimit = 1;
        }
        
        // Graphics/quality settings
        if (IsLowQualityDevice) {
            Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Tier1;
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
            QualitySettings.realtimeReflectionProbes = false;
            QualitySettings.pixelLightCount = 1;
            QualitySettings.shadowResolution = ShadowResolution.Low;
            QualitySettings.shadows = ShadowQuality.HardOnly;
            Debug.Log("******* LOW QUALITY IOS DEVICE DETECTED ********");
        }
        else {
            Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Tier2;
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
            QualitySettings.realtimeReflectionProbes = true;
            QualitySettings.pixelLightCount = 4;
            QualitySettings.shadowResolution = ShadowResolution.High;
            QualitySettings.shadows = ShadowQuality.All;
            Debug.Log("******* HIGH QUALITY IOS DEVICE DETECTED ********");
        }
    }
    
}
