using UnityEngine;
using UnityEngine.PostProcessing;

namespace RenmeVia
{
	/// <summary>
	/// On a camera: swaps the post-processing profile of its PostProcessingBehaviour for the situation the camera is in
	/// (the camera-specific selectors derive from it), and switches its anti-aliasing.
	/// </summary>
	public class PostProcessingProfileSelector : MonoBehaviour
	{
		public PostProcessingBehaviour postProcessingBehaviour;
		public PostProcessingProfile defaultProfile;
		public PostProcessingProfile currentProfile;
		public bool antiAliasingEnabled = true;

		/// <summary>
		/// Fills in only what was left unset. The default becomes whatever profile the behaviour
		/// starts with.
		/// </summary>
		protected virtual void Awake()
		{
			if (postProcessingBehaviour == null)
				postProcessingBehaviour = GetComponent<PostProcessingBehaviour>();
			if (defaultProfile == null && postProcessingBehaviour != null)
				defaultProfile = postProcessingBehaviour.profile;
		}

		/// <summary>
		/// Apply the selected profile (the default one when the situation has none)
		/// </summary>
		protected void SetProfile(PostProcessingProfile selectedProfile)
		{
			// Lets SetProfile work even when it is called before this object's Awake has run.
			if (postProcessingBehaviour == null)
				Awake();

			currentProfile = selectedProfile != null ? selectedProfile : defaultProfile;
			// Selecting the profile already applied does nothing. Its anti-aliasing flag is not
			// reapplied and the temporal effects are not reset.
			if (postProcessingBehaviour != null && currentProfile != null && postProcessingBehaviour.profile != currentProfile)
			{
				postProcessingBehaviour.profile = currentProfile;
				// Anti-aliasing is stored on the profile asset, so the current flag is written
				// into each profile as it is swapped in.
				currentProfile.antialiasing.enabled = antiAliasingEnabled;
				postProcessingBehaviour.ResetTemporalEffects();
			}
		}

		public void OnAntiAliasingChanged(bool enable)
		{
			// An unchanged setting returns early, so the temporal effects are not reset
			// needlessly.
			if (antiAliasingEnabled == enable)
				return;

			antiAliasingEnabled = enable;
			if (postProcessingBehaviour != null)
			{
				if (postProcessingBehaviour.profile != null)
					postProcessingBehaviour.profile.antialiasing.enabled = enable;
				postProcessingBehaviour.ResetTemporalEffects();     // the temporal anti-aliasing history starts over
			}
		}
	}
}
