using System.Linq;
using UnityEngine;

/// <summary>
/// The bar scene, built in code as Unity would load it, with blank placeholders for the art. Building
/// one unloads the scene before it.
/// </summary>
public class Scene
{
	public static readonly Vector3 Door = new Vector3(4, 0, -4);
	public readonly GameObject gameController, player, camera, bartender, enemyPrefab, megaBossPrefab;

	public Scene(string playerName)
	{
		Application.LoadLevel(0);
		GameRun.CurrentPlayer = playerName;
		// Prefabs wait under an inactive holder, as assets outside the scene.
		var prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		var placeholder = Make("Placeholder", prefabs);

		gameController = Make("GameController", null, "GameController");
		gameController.AddComponent<GameController>();
		gameController.AddComponent<ScoreController>();
		gameController.AddComponent<ComboController>();
		gameController.AddComponent<HivemindManager>();
		gameController.AddComponent<AchievementManager>();
		gameController.AddComponent<AudioManager>().clips = new[] { "Blocked", "Punch", "GlassBreaking", "Pain01", "Pain02", "Pain03", "Cheer01", "Cheer02" }
			.Select(clip => new AudioClip { name = clip }).ToArray();
		var effects = gameController.AddComponent<EffectManager>();
		effects.smokeEffect = effects.punchEffect = effects.bloodEffect = effects.teethEffect = placeholder;
		effects.flashLight = Make("FlashLight", gameController).AddComponent<Light>();

		player = Make("Player", null, "Player");
		player.layer = LayerMask.NameToLayer("Player");
		player.AddComponent<Collider>().center = new Vector3(0, 1, 0);
		player.AddComponent<PlayerController>();
		player.AddComponent<RageAction>();

		camera = Make("Main Camera", null, "MainCamera");
		camera.transform.position = new Vector3(0, 3, -6);
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraController>().cameraLookAt = new Vector3(0, 1, 2);

		// Turned to face the room, so its own x runs the other way along the counter.
		bartender = Make("Bartender");
		bartender.transform.position = new Vector3(0, 0, 4);
		bartender.transform.rotation = Quaternion.Euler(0, 180, 0);
		bartender.AddComponent<Animator>().events["IsServing"] = new[]
		{
			new AnimationEvent { functionName = "ShowBeer", time = 0.5f },
			new AnimationEvent { functionName = "DropDrinkOnCounter", time = 1.5f }
		};
		var barman = bartender.AddComponent<BartenderController>();
		barman.beerPrefab = Make("BottleWasterPiss", prefabs);
		barman.beerPrefab.AddComponent<DrinksController>();
		barman.specialDrinkPrefab = Make("BottleRedX", prefabs);
		barman.specialDrinkPrefab.AddComponent<DrinksController>();
		barman.hand = Make("Hand", bartender).transform;
		barman.hand.localPosition = new Vector3(0, 1.2f, 0.4f);
		barman.drinkLocations = new[] { -1.5f, -0.5f, 0.5f, 1.5f }.Select(x => new Vector3(x, 1, 3.5f)).ToArray();

		enemyPrefab = Enemy("Enemy", prefabs, placeholder, 100);
		megaBossPrefab = Enemy("MegaBoss", prefabs, placeholder, 400);
		megaBossPrefab.GetComponent<EnemyController>().isMegaBoss = true;
		var megaBoss = megaBossPrefab.AddComponent<MegaBossController>();
		megaBoss.minionPrefab = enemyPrefab;
		megaBoss.reinforcementLocation = Door;

		var run = Make("GameRun");
		run.AddComponent<AndroidPushNotifications>();
		run.AddComponent<GameRun>();

		foreach (var root in new[] { gameController, player, camera, bartender, run })
		{
			root.SetActive(true);
		}
	}

	/// <summary>Made inactive, or under a parent, so that it wakes once it is filled in.</summary>
	static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		if (parent == null)
		{
			go.SetActive(false);
		}
		go.transform.parent = parent?.transform;
		return go;
	}

	static GameObject Enemy(string name, GameObject prefabs, GameObject placeholder, float health)
	{
		var enemy = Make(name, prefabs);
		enemy.AddComponent<Animator>();
		enemy.AddComponent<Collider>().center = new Vector3(0, 1, 0);
		enemy.AddComponent<Rigidbody>();
		var controller = enemy.AddComponent<EnemyController>();
		controller.health = health;
		controller.strength = 5;
		controller.score = (int)health;
		controller.moveSpeed = 2;
		controller.finishDistance = 1;
		controller.head = Make("Head", enemy).transform;
		controller.head.localPosition = new Vector3(0, 1.7f, 0);
		controller.dizzyTransform = Make("DizzyStars", enemy).transform;
		controller.dizzyTransform.localPosition = new Vector3(0, 2.1f, 0);
		controller.dizzyStarEffect = placeholder.transform;
		var sphere = Make("AttackSphere", enemy);
		sphere.transform.localPosition = new Vector3(0, 1.2f, 0.6f);
		sphere.AddComponent<Collider>().radius = 0.3f;
		sphere.AddComponent<EnemyAttackSphere>().enemyController = controller;
		return enemy;
	}

	public EnemyController Spawn(GameObject prefab)
	{
		return ((GameObject)Object.Instantiate(prefab, Door, Quaternion.identity)).GetComponent<EnemyController>();
	}

	/// <summary>The player's touch input: a hit on the nearest standing enemy within reach.</summary>
	public void Punch(AttackActionState attack)
	{
		var enemy = Object.FindObjectsOfType<EnemyController>().Where(e => e.currentHealth > 0)
			.OrderBy(e => (e.transform.position - player.transform.position).magnitude)
			.FirstOrDefault(e => (e.transform.position - player.transform.position).magnitude < 1.5f);
		enemy?.DamageEnemy(20, enemy.head.position, true, attack);
	}

	public static void Run(float seconds)
	{
		for (var end = Time.time + seconds; Time.time < end;)
		{
			Engine.Step();
		}
	}
}
