using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

// The engine's part of starting the game: builds the bar, runs the player loop in real time for the
// seconds given and prints what the scene holds once a second. An enemy walks in every five seconds
// until the fight is over, and the player punches at a steady rhythm, as the touch input would.
var seconds = args.Length > 0 ? int.Parse(args[0]) : 30;
var scene = new Scene(args.Length > 1 ? args[1] : "Player");
var attack = AttackActionState.LowPunch;
var clock = Stopwatch.StartNew();
for (var second = 0; second < seconds; second++)
{
	if (second % 5 == 0 && !GameController.gameOver)
	{
		scene.Spawn(scene.enemyPrefab);
	}
	for (var half = 0; half < 2; half++)
	{
		Scene.Run(0.5f);
		Thread.Sleep(Math.Max(0, (int)(Time.time * 1000 - clock.ElapsedMilliseconds)));
		scene.Punch(attack);
		attack = (AttackActionState)(((int)attack + 1) % (int)AttackActionState.Idle);
	}
	var enemies = UnityEngine.Object.FindObjectsOfType<EnemyController>();
	Console.WriteLine($"{second + 1,3}s score {scene.gameController.GetComponent<ScoreController>().score}, pain {scene.player.GetComponent<PlayerController>().pain}, "
		+ $"drinks on the counter {UnityEngine.Object.FindObjectsOfType<DrinksController>().Count(d => d.transform.parent == null)}, "
		+ $"enemies: {string.Join(", ", enemies.Select(e => e.name + " " + e.currentHealth))}{(GameController.gameOver ? ", fight over" : "")}");
}
