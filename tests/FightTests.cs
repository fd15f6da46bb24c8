using UnityEngine;
using Xunit;
using ActionType = EnemyController.ActionType;

public class FightTests
{
	[Fact]
	public void AnEnemyWalksInAndHurtsThePlayerOnceASwing()
	{
		var scene = Game.Build();
		var player = scene.player.GetComponent<PlayerController>();
		var enemy = Game.Arrived(scene, scene.enemyPrefab);
		Assert.True((enemy.transform.position - scene.player.transform.position).magnitude < enemy.finishDistance);
		// The first hit lands within a second. 0.4 s later the pain is still exactly one strength,
		// and the next rise is exactly a second hit.
		Assert.True(Game.Until(() => player.pain > 0, 1));
		Scene.Run(0.4f);
		Assert.Equal(enemy.strength, player.pain);
		Assert.True(Game.Until(() => player.pain > enemy.strength, 5));
		Assert.Equal(2 * enemy.strength, player.pain);
	}

	[Fact]
	public void HitsKnockAnEnemyOut()
	{
		var scene = Game.Build();
		var enemy = Game.Arrived(scene, scene.enemyPrefab);
		var combo = scene.gameController.GetComponent<ComboController>();
		// Hits of 30 repeat until health reaches zero, so the test needs no knowledge of the
		// enemy's health.
		while (enemy.currentHealth > 0)
		{
			enemy.DamageEnemy(30, enemy.head.position, false, AttackActionState.LowPunch);
		}
		// The score is the enemy's score times the multiplier at the knock-out, rounded. The
		// multiplier has grown above 1 from the hits.
		Assert.Equal((int)System.Math.Round(enemy.score * combo.comboMultiplier), scene.gameController.GetComponent<ScoreController>().score);
		Assert.True(combo.comboMultiplier > 1);
		// The knocked-out enemy stays active for 1.9 s and is gone by 2.1 s. By then the combo is
		// back at 1.
		Scene.Run(1.9f);
		Assert.True(enemy.gameObject.activeSelf);
		Scene.Run(0.2f);
		Assert.False(enemy.gameObject.activeSelf);
		Assert.Equal(1, combo.comboMultiplier);
	}

	[Fact]
	public void KnockOutsCountRageAndAPainlessBossWin()
	{
		var scene = Game.Build();
		var player = scene.player.GetComponent<PlayerController>();
		// Rage used before the boss dies makes the knock-out store 1 under the player's RAGE key.
		player.rageAction.Use(player);
		var boss = scene.Spawn(scene.megaBossPrefab);
		// Blocking is cleared so that the single hit of the boss's full health gets through.
		boss.blocking = false;
		boss.DamageEnemy(boss.health, boss.head.position, false, AttackActionState.LowPunch);
		Assert.Equal(1, PlayerPrefs.GetInt(GameRun.CurrentPlayer + "-RAGE"));
		Assert.True(PlayerPrefsX.GetBool(GameRun.CurrentPlayer + "-MegaBoss(Clone)"));
	}

	[Fact]
	public void AMegaBossBelowThreeQuartersCallsReinforcementsOnce()
	{
		var scene = Game.Build();
		var boss = Game.Arrived(scene, scene.megaBossPrefab);
		var megaBoss = boss.GetComponent<MegaBossController>();
		// Waits until the boss's hit count reaches 1 before hurting it.
		Assert.True(Game.Until(() => megaBoss.numberOfHits == 1, 1));
		// A 30% hit takes the boss below three quarters and brings reinforcementSize minions. The
		// further 10% hit brings none.
		boss.DamageEnemy(boss.health * 0.3f, boss.head.position, false, AttackActionState.LowPunch);
		Assert.Equal(megaBoss.reinforcementSize, megaBoss.minions.Count);
		boss.DamageEnemy(boss.health * 0.1f, boss.head.position, false, AttackActionState.LowPunch);
		Assert.Equal(megaBoss.reinforcementSize, megaBoss.minions.Count);
	}

	[Fact]
	public void ABeatenPlayerEndsTheFightAndTheEnemiesCheer()
	{
		var scene = Game.Build();
		// A pain limit of 10 lets a single enemy end the fight within 10 game seconds.
		scene.player.GetComponent<PlayerController>().painLimit = 10;
		var enemy = Game.Arrived(scene, scene.enemyPrefab);
		// gameOver and allCheer are static. The enemy's IsCheering flag follows within 2 seconds.
		Assert.True(Game.Until(() => GameController.gameOver, 10));
		Assert.True(EnemyController.allCheer);
		Scene.Run(2);
		Assert.True(enemy.GetComponent<Animator>().GetBool("IsCheering"));
	}

	[Fact]
	public void BlockedHits()
	{
		var scene = Game.Build();
		var enemy = scene.Spawn(scene.enemyPrefab);
		var boss = scene.Spawn(scene.megaBossPrefab);
		// With the third argument true, a normal enemy loses no health. A freshly spawned boss
		// also shrugs off an unblocked hit, while a normal enemy takes an unblocked 20 in full.
		enemy.DamageEnemy(20, enemy.head.position, true, AttackActionState.LowPunch);
		Assert.Equal(enemy.health, enemy.currentHealth);
		boss.DamageEnemy(20, boss.head.position, false, AttackActionState.LowPunch);
		Assert.Equal(boss.health, boss.currentHealth);
		enemy.DamageEnemy(20, enemy.head.position, false, AttackActionState.LowPunch);
		Assert.Equal(enemy.health - 20, enemy.currentHealth);
	}

	[Fact]
	public void DizzinessEndsAfterThePlayersDizzyDuration()
	{
		var scene = Game.Build();
		var enemy = Game.Arrived(scene, scene.enemyPrefab);
		var animator = enemy.GetComponent<Animator>();
		// A high punch sets IsDizzy and puts one child under dizzyTransform.
		enemy.DamageEnemy(10, enemy.head.position, false, AttackActionState.HighPunch);
		Assert.True(animator.GetBool("IsDizzy"));
		Assert.Equal(1, enemy.dizzyTransform.childCount);
		// The enemy is still dizzy 0.5 s before the player's dizzyDuration ends and no longer
		// dizzy 1.1 s after it.
		Scene.Run(scene.player.GetComponent<PlayerController>().dizzyDuration - 0.5f);
		Assert.True(animator.GetBool("IsDizzy"));
		Scene.Run(1.6f);
		Assert.False(animator.GetBool("IsDizzy"));
		Assert.Equal(0, enemy.dizzyTransform.childCount);
	}

	/// <summary>
	/// An enemy named Creep lands only two of its three attacks, while one named Enemy lands all
	/// three.
	/// </summary>
	[Theory]
	[InlineData("Creep", 2)]
	[InlineData("Enemy", 3)]
	public void ACreepSkipsItsThirdAttack(string name, int hits)
	{
		var scene = Game.Build();
		var player = scene.player.GetComponent<PlayerController>();
		var enemy = Game.Arrived(scene, scene.enemyPrefab);
		enemy.name = name;
		for (var attacks = 0; attacks < 3;)
		{
			var before = enemy.currentActionType;
			Engine.Step();
			// An attack is counted on the step where the action type turns to Attack.
			attacks += before != ActionType.Attack && enemy.currentActionType == ActionType.Attack ? 1 : 0;
		}
		// Waits for the third attack to end before reading the pain.
		Assert.True(Game.Until(() => enemy.currentActionType != ActionType.Attack, 1));
		Assert.Equal(hits * enemy.strength, player.pain);
	}

	[Fact]
	public void TheActionQueue()
	{
		var scene = Game.Build();
		var enemy = Game.Arrived(scene, scene.enemyPrefab);
		var animator = enemy.GetComponent<Animator>();
		Assert.True(Game.Until(() => enemy.currentActionType == ActionType.Block, 5));
		// Ending a block clears blocking and the IsBlocking flag, and leaves the current action at
		// None.
		enemy.EndCurrentActionAndClearActionQueue();
		Assert.False(enemy.blocking);
		Assert.False(animator.GetBool("IsBlocking"));
		Assert.Equal(ActionType.None, enemy.currentActionType);

		// While the animator's state tag is Hit, a new action is refused. Once the tag is Idle, it
		// is queued.
		animator.stateTag = "Hit";
		enemy.AddNewAction(new EnemyController.IdleAction(1));
		Assert.True(enemy.IsActionQueueEmpty());
		animator.stateTag = "Idle";
		enemy.AddNewAction(new EnemyController.IdleAction(1));
		Assert.False(enemy.IsActionQueueEmpty());
	}
}
