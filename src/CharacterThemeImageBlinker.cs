/// <summary>
/// A blinker whose folderPath is set on enable to GameCharacters/&lt;theme&gt;/Images/Normal/
/// before the base enable runs.
/// </summary>
public class CharacterThemeImageBlinker : ResourceImageBlinker
{
	public CharacterTheme me;

	private void OnEnable()
	{
		this.folderPath = this.GetPath();
		base.OnEnable();
	}

	private string GetPath()
	{
		return "GameCharacters/" + this.me.ToString() + "/Images/Normal/";
	}
}
