using UnityEngine.PostProcessing;

namespace RenmeVia
{
	/// <summary>
	/// The main camera's post-processing: one profile for the apartment scenes, one for the office
	/// </summary>
	public class MainCameraPostProcessingProfileSelector : PostProcessingProfileSelector
	{
		public PostProcessingProfile apartmentProfile;
		public PostProcessingProfile officeProfile;

		public void SetForApartment()
		{
			SetProfile(apartmentProfile);
		}

		public void SetForOffice()
		{
			SetProfile(officeProfile);
		}
	}
}
