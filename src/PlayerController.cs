using UnityEngine;

public class PlayerController : MonoBehaviour
{
	public float painLimit = 100f;
	public float dizzyDuration = 3f;
	public float pain;

	[HideInInspector]
	public RageAction rageAction;

	public bool ReceivedPain
	{
		get
		{
			return pain > 0;
		}
	}

	private void Awake()
	{
		rageAction = GetComponent<RageAction>();
	}

	/// <summary>
	/// When the pain reaches the limit the player is beaten: the fight is over and the enemies cheer.
	/// </summary>
	public void AddPain(float amount, Vector3 location)
	{
		pain += amount;

		if (pain >= painLimit)
		{
			GameController.gameOver = true;
			EnemyController.allCheer = true;
		}
	}
}
