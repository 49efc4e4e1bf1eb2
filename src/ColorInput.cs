/// <summary>
/// The tool the sprite drawer uses for the left mouse button: the pencil brush or the paint bucket.
/// </summary>
public enum ColorInput
{
	Draw,
	PaintBucket
}
