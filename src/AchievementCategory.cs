/// <summary>
/// Enumerates six achievement categories; implicit integer values run from 0 to 5, with DEFAULT
/// last.
/// </summary>
public enum AchievementCategory{
	BOSS,
	COMBO,
	DRINK,
	PAIN,
	RAGE,
	DEFAULT
}
