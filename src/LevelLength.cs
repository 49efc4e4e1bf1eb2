/// <summary>
/// Length classes of a level, as stored in LevelData and shown by the Mini, Short, Normal and Long
/// labels.
/// </summary>
public enum LevelLength
{
	Tiny,
	Small,
	Medium,
	Large
}
