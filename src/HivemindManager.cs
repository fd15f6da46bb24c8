using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the enemies that are at the player and gives each one that has nothing to do its next
/// action: an attack, then a block, then a pause.
/// </summary>
public class HivemindManager : MonoBehaviour
{
	public static HivemindManager Instance;

	public float blockDuration = 1f;
	public float idleDuration = 1f;

	private readonly List<EnemyController> hiredEnemies = new List<EnemyController>();

	private void Awake()
	{
		Instance = this;
	}

	public void HireEnemy(EnemyController enemy)
	{
		hiredEnemies.Add(enemy);
	}

	public void ResignEnemy(EnemyController enemy)
	{
		hiredEnemies.Remove(enemy);
	}

	private void Update()
	{
		foreach (EnemyController enemy in hiredEnemies)
		{
			if (enemy.IsActionQueueEmpty() && enemy.currentActionType == EnemyController.ActionType.None)
			{
				enemy.AddNewAction(NextAction(enemy.lastActionType));
			}
		}
	}

	private EnemyController.Action NextAction(EnemyController.ActionType lastActionType)
	{
		switch (lastActionType)
		{
			case EnemyController.ActionType.Attack:
				return new EnemyController.BlockAction(blockDuration);
			case EnemyController.ActionType.Block:
				return new EnemyController.IdleAction(idleDuration);
			default:
				return new EnemyController.AttackAction();
		}
	}
}
