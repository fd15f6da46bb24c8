using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the mega boss: while it is in the fight it keeps its minions and brings in reinforcements.
/// </summary>
public class MegaBossController : MonoBehaviour
{
	public GameObject minionPrefab;
	public Vector3 reinforcementLocation;
	public int reinforcementSize = 2;

	[HideInInspector]
	public int numberOfHits;

	public readonly List<GameObject> minions = new List<GameObject>();
	private GameController gameController;

	private void OnEnable()
	{
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		gameController.megaBossActive = true;
		gameController.megaBossController = this;
	}

	private void OnDisable()
	{
		gameController.megaBossActive = false;
	}

	public void UpdateMinionList(GameObject minion, bool add)
	{
		if (add)
		{
			minions.Add(minion);
		}
		else
		{
			minions.Remove(minion);
		}
	}

	/// <summary>
	/// The minions join the list through their own Init.
	/// </summary>
	public void StartReinforcementSequence()
	{
		for (int i = 0; i < reinforcementSize; i++)
		{
			Instantiate(minionPrefab, reinforcementLocation + new Vector3(i, 0, 0), Quaternion.identity);
		}
	}
}
