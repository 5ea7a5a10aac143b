using UnityEngine;

/// <summary>
/// On a light of the level: remembers how the light was set up, so that a level reset can put it back.
/// Registers itself with the Manager on Awake.
/// </summary>
public class Light_Controller : MonoBehaviour
{
    public Light controlledLight;

    private bool initialEnabled;
    private float initialIntensity;
    private Color initialColor;
    private LightShadows initialShadows;

    void Awake()
    {
        if (controlledLight == null)
            controlledLight = GetComponent<Light>();

        if (controlledLight != null)
        {
            initialEnabled = controlledLight.enabled;
            initialIntensity = controlledLight.intensity;
            initialColor = controlledLight.color;
            initialShadows = controlledLight.shadows;
        }

        GameObject managerObject = GameObject.FindWithTag("PlayerInputReader");
        if (managerObject != null)
            managerObject.GetComponent<Manager>().onAwakeLightControllerList.Add(this);
    }

    public void ResetLight()
    {
        if (controlledLight == null)
            return;

        controlledLight.enabled = initialEnabled;
        controlledLight.intensity = initialIntensity;
        controlledLight.color = initialColor;
        controlledLight.shadows = initialShadows;
    }
}
