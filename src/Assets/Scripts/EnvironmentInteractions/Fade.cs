/*
 * Drives a full-screen UI image whose alpha fades from its current value to opaque or transparent.
 * InitializeFade instantiates the fade canvas, moves it to the persistent data scene and registers
 * the static use instance. Alpha starts a fade, and Update advances it each frame through
 * FadeUpdate until ResetFadeValues ends it. A FadeToOpaqueEndDay blocks further Alpha calls until
 * SetFadePlane runs, and fade progress is held while the Manager on the same object reports a new
 * level loading.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fade: MonoBehaviour
{
    /// <summary>
    /// Set by the first InitializeFade call; later calls leave it pointing at the first instance.
    /// </summary>
    public static Fade use = null;

    public GameObject canvasFadePrefab;
    public Image fadeImage;
    public bool isFading = false;
    public float totalFadeTime = 0.0f;
    public float currentFadeTime = 0.0f;
    public float fadeStart = 0.0f;
    public float fadeEnd;
    /// <summary>
    /// Set by a FadeToOpaqueEndDay fade and cleared only by SetFadePlane; while it is true, Alpha
    /// does nothing.
    /// </summary>
    bool isRestartFade = false;

    public FadeType targetFade = FadeType.None;
    public enum FadeType { None, FadeToOpaque, FadeToScene, FadeToOpaqueEndDay }
    public enum FadePlaneStatus { Opaque, Transparent, Black, White }

    public void InitializeFade()
    {
        // The canvas is created and fadeImage is bound before the singleton check below runs.
        GameObject newFade = Instantiate(canvasFadePrefab);

        fadeImage = newFade.GetComponent<Image>();

        ToolsObject.MoveToPersistentDataScene(newFade);

        if (use)
        {
            Debug.LogWarning("Only one instance of the Fade script in a scene is allowed");
            return;
        }

        use = this;
    }

    private void Update()
    {
        // When no fade is running but targetFade still names a fade, the alpha is checked against
        // that fade's end value and forced to it if it differs.
        if (isFading == false)
        {
            if (targetFade == FadeType.FadeToOpaque || targetFade == FadeType.FadeToOpaqueEndDay)
            {
                if (fadeImage.color.a != 1.0f)
                {
                    Debug.LogError("FADE error - END of " + targetFade.ToString() + " and alpha is NOT 1.0f");
                    ForceFadeAlpha(1.0f);
                    ResetFadeValues();
                }
            }

            if (targetFade == FadeType.FadeToScene && fadeImage.color.a != 0.0f)
            {
                Debug.LogError("FADE error - END of FadeToScene and alpha is NOT 0.0f (forcing it to 0.0f)");
                ForceFadeAlpha(0.0f);
                ResetFadeValues();
            }
        }
        else
            FadeUpdate();
    }

    void FadeUpdate()
    {
        // While loading, the timer does not advance and isFading stays true, so the fade resumes
        // where it stopped once loading ends.
        if (GetComponent<Manager>().isLoadingNewLevel == false)      // break the fading effect if new scene is loading to speed up level loading.
        {
            // Update the FadeTimer
            currentFadeTime += Time.deltaTime * (1.0f / totalFadeTime);

            // currentFadeTime runs from 0 to 1 at 1/totalFadeTime per second: with totalFadeTime 2
            // and a 0.02 s frame it grows by 0.01, so the fade takes 100 such frames. Mathf.Lerp
            // clamps the factor, and a totalFadeTime of 0 makes the step infinite, so the fade
            // ends on the first frame.
            Color currentColor = fadeImage.color;
            currentColor.a = Mathf.Lerp(fadeStart, fadeEnd, currentFadeTime);
            fadeImage.color = currentColor;

            if (currentFadeTime >= 1f)   // if it has Finished
            {
                // Snaps to fadeEnd so that an overshoot past 1 still leaves the exact target
                // alpha.
                currentColor.a = fadeEnd;
                fadeImage.color = currentColor;
                ResetFadeValues();
            }
        }
    }

    void ForceFadeAlpha(float targetFade)
    {
        Color currentColor = fadeImage.color;
        currentColor.a = targetFade;
        fadeImage.color = currentColor;
    }

    /// <summary>
    /// Leaves the image transparent but does not clear isRestartFade.
    /// </summary>
    public void ImmediatelyStopFade()
    {
        ForceFadeAlpha(0.0f);
        ResetFadeValues();
    }

    #region PUBLIC FADE FUNCTIONALITY

    public void Alpha(FadeType fadeType, float timer)
    {
        // Restarts a FadeToOpaqueEndDay untill a scene has been loaded
        if (isRestartFade == false)
        {
            // Reset Variables Ready for the New Fade
            ResetFadeValues();

            // Set Variables
            fadeStart = fadeImage.color.a;
            // Starting from the current alpha lets a new fade continue smoothly from wherever an
            // interrupted fade left the image; every type except FadeToScene ends at alpha 1.
            fadeEnd = 1.0f;

            if (fadeType == FadeType.FadeToScene)
                fadeEnd = 0.0f;
            else if (fadeType == FadeType.FadeToOpaqueEndDay)
                isRestartFade = true;

            targetFade = fadeType;

            totalFadeTime = timer;
            isFading = true;
        }
    }

    public void ResetFadeValues()
    {
        isFading = false;
        totalFadeTime = 0.0f;
        currentFadeTime = 0.0f;
        targetFade = FadeType.None;
    }

    public void SetFadePlane(FadePlaneStatus state)
    {
        // Opaque and Transparent change only alpha, while Black and White change only RGB; any
        // call also clears isRestartFade so that Alpha works again.
        Color changeAlpha = fadeImage.color;
        switch (state)
        {
            case FadePlaneStatus.Opaque:
                changeAlpha.a = 1.0f;
                break;

            case FadePlaneStatus.Transparent:
                changeAlpha.a = 0.0f;
                break;

            case FadePlaneStatus.Black:
                changeAlpha.r = 0.0f;
                changeAlpha.g = 0.0f;
                changeAlpha.b = 0.0f;
                break;

            case FadePlaneStatus.White:
                changeAlpha.r = 255.0f;
                changeAlpha.g = 255.0f;
                changeAlpha.b = 255.0f;
                break;
        }
        fadeImage.color = changeAlpha;

        isRestartFade = false;
    }

    #endregion
}
