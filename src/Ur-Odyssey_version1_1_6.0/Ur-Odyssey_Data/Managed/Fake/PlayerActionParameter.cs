#pragma warning disable 108
public enum PlayerActionParameter {
	None = 0,
	Start = 1,
	End = 2,
	Play = 3,
	Stop = 4,
	Close = 5,
	Open = 6,
	Break = 7,
	Locked = 8,
	Enter = 9,
	Exit = 10,
	On = 11,
	Off = 12,
	IntroMirror = 13,
	Fast = 14,
	HandcuffEntry = 15,
	AlignToWaypoint = 16
}
