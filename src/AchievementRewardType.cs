/// <summary>
/// Enumerates nine reward types; implicit integer values run from 0 to 8, with DEFAULT as 8.
/// </summary>
public enum AchievementRewardType{
	DRINK_HEALING,
	DRINK_PAIN,
	DIZZY_DURATION,
	HEAVY_DAMAGE,
	PAIN_TOLERANCE,
	RAGE_DURATION,
	RAGE_INCREASE,
	RAGE_THRESHOLD,
	DEFAULT
}
