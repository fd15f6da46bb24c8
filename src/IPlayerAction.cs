/// <summary>
/// Contract for an action that is carried out on a PlayerController through one Use call.
/// </summary>
public interface IPlayerAction {
	void Use(PlayerController pc);
}
