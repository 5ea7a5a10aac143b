/*
 * Sets a camera's depth-of-field focus from a target object or a distance, and steps a profile's
 * focus and exposure over time. The overloads chain: the Transform overload measures the
 * camera-to-target distance, the aperture-less overload passes 0, and the float overload writes
 * the profile.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class ToolsCamera
{
    public static void SetCameraFocusDistance(Camera selectedCam, Transform targetObject)
    {
        // An aperture of 0 tells the final overload to keep the profile's current aperture.
        SetCameraFocusDistance(selectedCam, targetObject, 0);
    }

    public static void SetCameraFocusDistance(Camera selectedCam, Transform targetObject, float targetAperture)
    {
        // distance between the object and the camera
        float distance = Vector3.Distance(selectedCam.transform.position, targetObject.position);
        Debug.DrawLine(selectedCam.transform.position, targetObject.position, Color.green, 5);

        SetCameraFocusDistance(selectedCam, distance, targetAperture); 
    }

    public static void SetCameraFocusDistance(Camera selectedCam, float targetFocusDistance, float targetAperture)
    {
        if (selectedCam.GetComponent<PostProcessingBehaviour>() != null)
        {
            PostProcessingProfile cameraPostProcess = selectedCam.GetComponent<PostProcessingBehaviour>().profile;

            // The settings are edited as a local copy and take effect only when assigned back to
            // the model below.
            DepthOfFieldModel.Settings depthOfFieldSettings = cameraPostProcess.depthOfField.settings;

            depthOfFieldSettings.focusDistance = targetFocusDistance;
            // Zero means keep the existing aperture, so an aperture of exactly 0 cannot be set
            // this way.
            if (targetAperture != 0)
            {
                depthOfFieldSettings.aperture = targetAperture;
            }

            cameraPostProcess.depthOfField.settings = depthOfFieldSettings;
            return;
        }

        // Reached only when the camera has no PostProcessingBehaviour, and then nothing is
        // changed.
        Debug.LogError("SetCameraFocusDistance(" + selectedCam.name + ") Camera is MISSING a PostProcessingBehaviour!");
    }

    /// <summary>
    /// Each call pulls focus one step closer and raises post exposure one step, both scaled by
    /// World_Interactions.worldDeltaTime; with a delta of 0.5, focus drops by 0.015 and exposure
    /// rises by 0.05.
    /// </summary>
    public static void BlurOutFocusDistance(PostProcessingProfile postProcessProfile)
    {
        float focusLossValue = 0.03f;
        float exposeValue = 0.1f;

        DepthOfFieldModel.Settings depthOfFieldSettings = postProcessProfile.depthOfField.settings;
        ColorGradingModel.Settings colorGradingSettings = postProcessProfile.colorGrading.settings;

        float currentFocusDistance = depthOfFieldSettings.focusDistance;
        currentFocusDistance -= World_Interactions.worldDeltaTime * focusLossValue;

        float currentExposureValue = colorGradingSettings.basic.postExposure;
        currentExposureValue += World_Interactions.worldDeltaTime * exposeValue;

        depthOfFieldSettings.focusDistance = currentFocusDistance;
        postProcessProfile.depthOfField.settings = depthOfFieldSettings;

        colorGradingSettings.basic.postExposure = currentExposureValue;
        postProcessProfile.colorGrading.settings = colorGradingSettings;
    }
}
