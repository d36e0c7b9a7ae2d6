/// <summary>
/// The PlayerPrefs keys.
/// </summary>
public class gameEnum {
	
	public const string Score = "Score";
	public const string LevelsUnlocked = "LevelsUnlocked";
}
