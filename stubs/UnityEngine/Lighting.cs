// Stand-in for Unity's lighting API: Light, LightShadows, LensFlare, LightProbes and ReflectionProbe.
// Nothing is lit or rendered: the properties are stored and read back (enabled comes from Behaviour).
namespace UnityEngine
{
	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public LightShadows shadows { get; set; } = LightShadows.None;
		public float intensity { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
		public float range { get; set; } = 10f;
	}

	public class LensFlare : Behaviour
	{
		public float brightness { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
	}

	public class LightProbes : Object
	{
		/// <summary>There are no baked probes to re-tetrahedralize here: nothing to do.</summary>
		public static void TetrahedralizeAsync() { }
	}

	public class ReflectionProbe : Behaviour
	{
		int m_LastRender;

		public Texture customBakedTexture { get; set; }
		/// <summary>Rendering finishes at once (nothing is drawn); returns the render's id.</summary>
		public int RenderProbe(RenderTexture targetTexture = null) { return ++m_LastRender; }
		public bool IsFinishedRendering(int renderId) { return renderId <= m_LastRender; }
	}
}
