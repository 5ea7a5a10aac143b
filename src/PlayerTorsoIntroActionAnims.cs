/*
 * Intro torso animations; several come as player and cop variants of one action.
 */
#pragma warning disable 108
public enum PlayerTorsoIntroActionAnims {
	None = 0,
	Intro_KnifeAttack_Player = 1,
	Intro_KnifeAttack_Cop = 2,
	Intro_KnifeAttackWife_Player = 3,
	Intro_SuicideNervous = 4,
	Intro_BeatUpStanding_Player = 5,
	Intro_BeatUpStanding_Cop = 6,
	Intro_TalkShoulderGrab = 7
}
