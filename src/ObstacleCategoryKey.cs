/// <summary>
/// The obstacle palette's categories. The value indexes ObstacleCategorizer's category array and is
/// saved with each obstacle, so the order must not change.
/// </summary>
public enum ObstacleCategoryKey
{
	Platforms,
	Animated,
	PowerUps,
	Vehicles,
	Triggers,
	Keys
}
