/// <summary>
/// The languages the game's texts come in, numbered as the language index stored in the "English"
/// player setting.
/// </summary>
public enum Language
{
	English,
	Spanish,
	French,
	Italian,
	Portuguese,
	Albanian,
	Romanian,
	Russian,
	Korean,
	Chinese
}
