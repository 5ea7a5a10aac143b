/*
 * Timeline sequences grouped by scene prefix (intro, apartment, office, apartment alone and
 * elevator), plus restart sequences. The values run from zero to twenty without gaps, so each
 * number maps to exactly one sequence.
 */
#pragma warning disable 108
public enum TimelineSequences {
	None = 0,
	Intro_Default = 1,
	Intro_Quick = 2,
	Intro_Quick_ApartmentAlone = 3,
	Intro_RestartBackToReality = 4,
	Apartment_End = 5,
	Apartment_Start = 6,
	Apartment_OfficeDream = 7,
	Apartment_Office = 8,
	Apartment_IdleMoment = 9,
	Office_Ending = 10,
	Office_ApartmentAlone = 11,
	Office_ApartmentAloneCredits = 12,
	Office_RestartBackToReality = 13,
	Office_ForgetEverything = 14,
	ApartmentAlone_Start = 15,
	ApartmentAlone_Exit = 16,
	RestartLoopStart = 17,
	Elevator_Intro = 18,
	Elevator_Intro_ApartmentAlone = 19,
	RestartBackToReality_Office = 20
}
