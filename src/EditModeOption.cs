/// <summary>
/// The edit-mode tools, in the order of the edit panel's buttons.
/// </summary>
public enum EditModeOption
{
	Rotate,
	Delete,
	Scale,
	MoveToFront,
	MoveToBack,
	CopyPaste,
	Group,
	Ungroup,
	Data
}
