/*
 * Dialog source files, one per character and kind, with None at zero.
 */
#pragma warning disable 108
public enum ScriptDialogFile {
	None = 0,
	DialogCop = 1,
	DialogCopSequences = 2,
	DialogFather = 3,
	DialogFatherSequences = 4,
	DialogPhoneCalls = 5,
	DialogPlayer = 6,
	DialogPlayerCop = 7,
	DialogPlayerSequences = 8,
	DialogPlayerWife = 9,
	DialogWife = 10,
	DialogWifeSequences = 11,
	/// <summary>
	/// SingleLine equals None (zero), so a value of zero cannot tell the two apart.
	/// </summary>
	SingleLine = None,
}
