/// <summary>
/// Player character theme. The characters count from 1 (SpineLoader indexes its arrays with value - 1 and
/// ChristmasSpecial picks Random.Range(1, 8)); 0 is the unset default.
/// </summary>
public enum CharacterTheme
{
	None = 0,
	PlrCharacter_1 = 1,
	PlrCharacter_2,
	PlrCharacter_3,
	PlrCharacter_4,
	PlrCharacter_5,
	PlrCharacter_6,
	PlrCharacter_7,
	PlrCharacter_8,
	Random,
	Classic
}
