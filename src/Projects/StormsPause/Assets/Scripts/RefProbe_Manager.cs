using UnityEngine;

/// <summary>
/// On a reflection probe of the level: static probes are rendered on demand (level setup, a container that opens),
/// dynamic ones again whenever the lights change. Registers itself with the Manager on Awake.
/// </summary>
public class RefProbe_Manager : MonoBehaviour
{
    public enum ProbeType
    {
        Static,
        Dynamic
    }

    public ProbeType currentProbeType = ProbeType.Static;
    public ReflectionProbe reflectionProbe;
    public int lastRenderID = -1;
    public int lastRenderFrame = -1;

    void Awake()
    {
        if (reflectionProbe == null)
            reflectionProbe = GetComponent<ReflectionProbe>();

        GameObject managerObject = GameObject.FindWithTag("PlayerInputReader");
        if (managerObject != null)
            managerObject.GetComponent<Manager>().onAwakeReflectionProbes.Add(this);
    }

    public void RenderStaticReflectionProbe()
    {
        RenderProbe();
    }

    public void RenderDynamicReflectionProbe()
    {
        if (currentProbeType == ProbeType.Dynamic)
            RenderProbe();
    }

    private void RenderProbe()
    {
        if (reflectionProbe != null)
            lastRenderID = reflectionProbe.RenderProbe();
        lastRenderFrame = Time.frameCount;
    }
}
