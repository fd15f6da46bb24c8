/// <summary>
/// Six attack states, three punch and three kick levels, plus Idle as value 6.
/// </summary>
public enum AttackActionState{
	LowPunch, MedPunch, HighPunch, LowKick, MedKick, HighKick, Idle
}
