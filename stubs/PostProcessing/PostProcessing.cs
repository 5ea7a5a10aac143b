// Stands in for Unity's Post-processing Stack v1 (namespace UnityEngine.PostProcessing): the camera behaviour,
// the profile asset and the four effect models the game changes. Nothing is drawn: the settings are stored
// (value structs, read, changed and written back as the game does) and the behaviour keeps its profile.
namespace UnityEngine.PostProcessing
{
	public abstract class PostProcessingModel
	{
		public bool enabled;
	}

	public class AntialiasingModel : PostProcessingModel
	{
	}

	public class ChromaticAberrationModel : PostProcessingModel
	{
		public struct Settings
		{
			public float intensity;
		}

		public Settings settings = new Settings { intensity = 0.1f };
	}

	public class ColorGradingModel : PostProcessingModel
	{
		public struct BasicSettings
		{
			public float postExposure;
		}

		public struct Settings
		{
			public BasicSettings basic;
		}

		public Settings settings;
	}

	public class DepthOfFieldModel : PostProcessingModel
	{
		public struct Settings
		{
			public float focusDistance;
			public float aperture;
		}

		public Settings settings = new Settings { focusDistance = 10f, aperture = 5.6f };
	}

	public class PostProcessingProfile : ScriptableObject
	{
		public AntialiasingModel antialiasing = new AntialiasingModel();
		public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel();
		public ColorGradingModel colorGrading = new ColorGradingModel();
		public DepthOfFieldModel depthOfField = new DepthOfFieldModel();
	}

	public class PostProcessingBehaviour : MonoBehaviour
	{
		public PostProcessingProfile profile;

		/// <summary>Temporal effects (anti-aliasing, motion blur, eye adaptation) start over: counted, as nothing is drawn.</summary>
		public int temporalResets { get; private set; }

		public void ResetTemporalEffects() => temporalResets++;
	}
}
