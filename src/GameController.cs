using UnityEngine;

public class GameController : MonoBehaviour
{
	public static bool gameOver;

	public bool megaBossActive;
	public MegaBossController megaBossController;

	private void Awake()
	{
		// Static, so a new fight starts over.
		gameOver = false;
	}
}
