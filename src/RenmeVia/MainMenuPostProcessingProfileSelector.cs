using UnityEngine.PostProcessing;

namespace RenmeVia
{
	/// <summary>
	/// The main menu camera's post-processing: the default look, or the one behind the options menu
	/// </summary>
	public class MainMenuPostProcessingProfileSelector : PostProcessingProfileSelector
	{
		public PostProcessingProfile optionsProfile;

		public void SetDefault()
		{
			SetProfile(defaultProfile);
		}

		/// <summary>
		/// A null optionsProfile falls back to the default profile in SetProfile.
		/// </summary>
		public void SetForOptions()
		{
			SetProfile(optionsProfile);
		}
	}
}
