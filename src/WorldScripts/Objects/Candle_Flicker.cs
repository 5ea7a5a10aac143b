/*
 * Makes a candle light's intensity flicker around the value it had at its first initialization,
 * using two sine waves on a timer that advances only while the light is enabled.
 */
using UnityEngine;

/// <summary>
/// On a candle's light: makes its intensity flicker round the intensity it had when the candle was initialized.
/// </summary>
public class Candle_Flicker : MonoBehaviour
{
    public Light candleLight;
    public Obj_Properties_Class parentCandle;
    public float baseIntensity = 1f;
    public float flickerAmount = 0.15f;
    public float flickerSpeed = 9f;

    private bool isInitialized;
    private float flickerTimer;

    public void InitializeFlicker(Obj_Properties_Class selectedCandle)
    {
        parentCandle = selectedCandle;
        if (candleLight == null)
            candleLight = GetComponent<Light>();

        if (candleLight != null && !isInitialized)
        {
            // Only the first initialization captures the base intensity, so later calls don't take
            // an already flickered value as the base.
            baseIntensity = candleLight.intensity;
            isInitialized = true;
        }
        flickerTimer = 0f;
    }

    void Update()
    {
        if (!isInitialized || candleLight == null || !candleLight.enabled)
            return;

        flickerTimer += Time.deltaTime;
        // The averaged sines stay within -1 to 1, so with flickerAmount 0.15 and a base of 2 the
        // intensity swings between 1.7 and 2.3.
        float flicker = (Mathf.Sin(flickerTimer * flickerSpeed) + Mathf.Sin(flickerTimer * flickerSpeed * 2.3f + 1.7f)) * 0.5f;
        candleLight.intensity = baseIntensity * (1f + flickerAmount * flicker);
    }
}
