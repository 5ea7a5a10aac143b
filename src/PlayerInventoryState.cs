/*
 * Inventory availability states, with transitional steps between enabled and disabled.
 */
#pragma warning disable 108
public enum PlayerInventoryState {
	Enabled = 0,
	TransitionToDisabled = 1,
	ForcedTransitionToDisabled = 2,
	Disabled = 3,
	TransitionToEnabled = 4
}
