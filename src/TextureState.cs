/*
 * Texture states: a default plus wound variants for the wife, the player, the cop and the father.
 */
#pragma warning disable 108
public enum TextureState {
	Default = 0,
	Wife_Stabbed = 1,
	Wife_ThroatSlit = 2,
	Wife_Shot = 3,
	Player_SuicideFail = 4,
	Player_SuicideSuccess = 5,
	Player_IsShot = 6,
	Player_StabSelf = 7,
	Player_ThroatSlit = 8,
	Cop_ShotTorso = 9,
	Cop_ShotHead = 10,
	Cop_ShotLeg = 11,
	Cop_ShotArm = 12,
	Father_Shot = 13
}
