/*
 * Scene kinds; the numbering jumps from three to eight at MainMenu.
 */
#pragma warning disable 108
public enum SceneType {
	None = 0,
	Apartment = 1,
	Office = 2,
	ApartmentAlone = 3,
	MainMenu = 8,
	Start = 9,
	Transition = 10,
}
