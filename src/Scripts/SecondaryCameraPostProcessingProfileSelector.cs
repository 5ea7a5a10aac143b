using UnityEngine.PostProcessing;

namespace RenmeVia
{
	/// <summary>
	/// The secondary (first person) camera's post-processing: default, looking through a peephole, or from inside the closet
	/// </summary>
	public class SecondaryCameraPostProcessingProfileSelector : PostProcessingProfileSelector
	{
		public PostProcessingProfile peepholeProfile;
		public PostProcessingProfile closetProfile;

		public void SetForDefault()
		{
			SetProfile(defaultProfile);
		}

		public void SetForPeephole()
		{
			SetProfile(peepholeProfile);
		}

		public void SetForCloset()
		{
			SetProfile(closetProfile);
		}
	}
}
