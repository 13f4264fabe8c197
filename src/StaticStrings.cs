/// <summary>
/// Values shared by the game's scripts.
/// </summary>
public static class StaticStrings {
	/// <summary>
	/// Alpha of the on-screen touch controls.
	/// </summary>
	public const float UI_Alpha = 0.5f;

	/// <summary>
	/// PlayerPrefs key prefix of an unlocked level; the level number follows it.
	/// </summary>
	public const string PrefsUnlockedLevels = "UnlockedLevel";
}
