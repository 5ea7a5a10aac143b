/*
 * Player activity states; the numbering skips five and six.
 */
#pragma warning disable 108
public enum PlayerActionIdles {
	Idle = 0,
	UsingContainer = 1,
	SearchingActor = 2,
	UsingStaticObject = 3,
	ObservePickUpObject = 4,
	Reading = 7,
	Eating = 8,
	/// <summary>
	/// None shares zero with Idle, so the two compare equal.
	/// </summary>
	None = Idle,
	OnGoto = 9,
}
