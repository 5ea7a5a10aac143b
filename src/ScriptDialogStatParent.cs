/*
 * Parent kinds for a dialog stat; SingleLine here is three, not zero.
 */
#pragma warning disable 108
public enum ScriptDialogStatParent {
	None = 0,
	Script = 1,
	Sequence = 2,
	SingleLine = 3
}
