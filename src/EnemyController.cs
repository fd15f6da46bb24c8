/*
 * Controls one pooled enemy. Each time the enemy is enabled, Init caches the player and game
 * controller, restores full health and starts it walking. Update moves it toward the player until
 * it is within finishDistance. StopMoving then hires it with HivemindManager, and from there
 * Update runs a queue of Attack, Block and Idle actions added through AddNewAction. DamageEnemy
 * applies hits, blocking, dizziness and mega boss reinforcements. At zero health, EnemyKO scores
 * the kill, resigns from the hivemind and despawns the enemy to the pool two seconds later.
 */
using DarkTonic.CoreGameKit;
using UnityEngine;
using System.Collections.Generic;

public class EnemyController : MonoBehaviour
{
	public enum ActionType
	{
		None,
		Attack,
		Block,
		Idle
	}

	public float health;
	public float strength;
	public int score;

	public Transform head;
	public Transform dizzyStarEffect;
	public Transform dizzyTransform;

	public float moveSpeed;
	public float finishDistance;

	public bool isMegaBoss;

	[HideInInspector]
	public bool sendInReinforcement;
	[HideInInspector]
	public ActionType lastActionType;
	[HideInInspector]
	public ActionType currentActionType;
	[HideInInspector]
	public GameObject gameController;
	[HideInInspector]
	public GameController gameControllerScript;
	[HideInInspector]
	public bool isAttacking;
	protected bool knockOut = false;

	/// <summary>
	/// Shared by every enemy; any enemy's Init sets it back to false.
	/// </summary>
	public static bool allCheer = false;

	public Transform player;
	public bool blocking = false;
	public int reinforcementSent = 0;
	protected bool moving = false;
	float speed;
	float hurtWeight;

	protected Animator animator;
	public float currentHealth;
	ComboController comboController;
	PlayerController playerController;
	List<Collider> collidersInGameObject;
	protected float dizzyTimer = 0.0f;
	Transform dizzyStarObj;

	protected bool isDizzy = false;
	int combo = 1;
	public int hasBeenSpawned = 0;

	private void OnEnable()
	{
		Init();
	}

	protected void Init()
	{
		allCheer = false;

		// Without a Player-tagged object, Init stops before caching references or resetting
		// health.
		if (GameObject.FindGameObjectWithTag("Player") == null)
		{
			return;
		}

		gameController = GameObject.FindGameObjectWithTag("GameController");
		player = GameObject.FindGameObjectWithTag("Player").transform;
		playerController = player.GetComponent<PlayerController>();
		comboController = gameController.GetComponent<ComboController>();
		gameControllerScript = gameController.GetComponent<GameController>();

		animator = gameObject.GetComponent<Animator>();
		// GetComponentsInChildren includes this object's own colliders, so the root collider can
		// appear twice; CheckIfHitSelf only asks whether any entry matches.
		collidersInGameObject = new List<Collider>() { collider };
		collidersInGameObject.AddRange(GetComponentsInChildren<Collider>());
		currentHealth = health;
		collider.enabled = true;
		knockOut = false;
		MoveTowardsPlayer();
		moving = true;
		animator.SetBool("IsWalking", true);

		if (gameControllerScript.megaBossActive && !isMegaBoss)
		{
			gameControllerScript.megaBossController.UpdateMinionList(gameObject, true);
		}

		// Cancels every Invoke and InvokeRepeating still pending on this component, such as
		// EnemyDizzy.
		CancelInvoke();
	}

	private void Update()
	{
		if (moving)
		{
			MoveTowardsPlayer();
		}
		else
		{
			RunActionQueue();
		}

		// Each frame while allCheer is set and the bool is still off schedules another StartCheer,
		// so several can be pending at once.
		if (allCheer && !animator.GetBool("IsCheering"))
		{
			Invoke("StartCheer", 1.5f);
		}
	}

	void FixedUpdate()
	{
		rigidbody.WakeUp();
	}

	protected virtual void MoveTowardsPlayer()
	{
		if (knockOut)
		{
			return;
		}

		// blocking stays true while walking, so blockable hits are blocked on the approach.
		blocking = true;
		transform.LookAt(player.position);
		speed = moveSpeed*Time.deltaTime;
		transform.position = Vector3.MoveTowards(transform.position, player.position, speed);

		float distanceToPlayer = (transform.position - player.position).magnitude;
		if (distanceToPlayer < finishDistance)
		{
			StopMoving();
		}
	}

	protected virtual void StopMoving()
	{
		hasBeenSpawned++;
		moving = false;
		animator.SetBool("IsWalking", false);

		blocking = false;
		if (!knockOut)
		{
			// Hired only while not knocked out.
			HivemindManager.Instance.HireEnemy(this);
		}
	}

	bool CheckIfHitSelf(Collider rayHit)
	{
		bool check = false;
		foreach (Collider col in collidersInGameObject)
		{
			if (col.Equals(rayHit))
			{
				check = true;
			}
		}

		return check;
	}

	void StartCheer()
	{
		animator.SetBool("IsCheering", true);

		int cheerSound = Random.Range(1, 3); // only two cheer sounds at the moment
		AudioManager.Instance.PlayAudio("Cheer0" + cheerSound, head.position, true, true, 0.05f);
	}

	void CheerOnce()
	{
		animator.SetBool("IsCheering", true);

		int cheerSound = Random.Range(1, 3); // only two cheer sounds at the moment
		AudioManager.Instance.PlayAudio("Cheer0" + cheerSound, head.position, true, false, 0.175f);
		Invoke("StopCheer", 0.05f);
	}

	void StopCheer()
	{
		animator.SetBool("IsCheering", false);
	}

	void EnemyAttack()
	{
		if (animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
		{
			// combo cycles 1, 2, 3. On the third step, enemies named Creep skip the attack,
			// leaving isAttacking false and skipping the reset Invoke. AttackNr is cleared a
			// moment later, so it acts as a one-shot.
			switch (combo)
			{
				case 1:
					animator.SetInteger("AttackNr", 1);
					isAttacking = true;
					combo++;
					break;
				case 2:
					animator.SetInteger("AttackNr", 2);
					isAttacking = true;
					combo++;
					break;
				case 3:
					combo = 1;
					if (name.Contains("Creep"))
					{
						return;
					}
					animator.SetInteger("AttackNr", 3);
					isAttacking = true;
					break;
			}

			Invoke("ResetAttackNr", 0.001f);
		}
	}

	void ResetAttackNr()
	{
		animator.SetInteger("AttackNr", 0);
	}

	public void DamageEnemy(float damage, Vector3 location, bool isBlockable, AttackActionState attackActionState)
	{
		// A blockable hit while blocking only plays the block effect; a blocking mega boss ignores
		// unblockable hits too.
		if (blocking && isBlockable)
		{
			AudioManager.Instance.PlayAudio("Blocked", location, true, 1f);
			EffectManager.instance.SmokeEffect(location);
			return;
		}

		if (blocking && isMegaBoss)
		{
			return;
		}

		currentHealth -= damage;
		comboController.AddComboMultiplier();

		if (currentHealth <= 0)
		{
			EnemyKO();
			// Random.Range(0,10) above 7 gives blood about 30% of the time, and above 5 gives
			// teeth about half the time.
			if (Random.Range(0.0f, 10.0f) > 7)
			{
				EffectManager.instance.BloodEffect(head.position, -head.forward);
			}

			if (Random.Range(0.0f, 10.0f) > 5)
			{
				EffectManager.instance.TeethEffect(head.position, -head.forward);
			}
		}

		if (attackActionState == AttackActionState.MedPunch || attackActionState == AttackActionState.MedKick)
		{
			if (!isMegaBoss)
			{
				animator.SetTrigger("BreakAttack");
			}
		}

		if (attackActionState == AttackActionState.HighPunch || attackActionState == AttackActionState.HighKick)
		{
			if (knockOut)
			{
				return;
			}

			animator.SetBool("IsDizzy", true);
			dizzyTimer = Time.time;
			AddDizzyStarEffect();
			isDizzy = true;
			// The first check comes after one second and repeats each second, so a dizzyDuration
			// of 2.5 ends dizziness at the 3-second check. Repeated high hits add further repeats,
			// and EndDizzy cancels all of them by name.
			InvokeRepeating("EnemyDizzy", 1.0f, 1.0f);
		}

		hurtWeight = 1f;

		int hurtSound = Random.Range(1, 4); // 3 pain sounds
		AudioManager.Instance.PlayAudio("Pain0" + hurtSound, location, true, 0.175f);
		AudioManager.Instance.PlayAudio("Punch", location, true, 0.175f);

		EffectManager.instance.PunchEffect(location);
		EffectManager.instance.SmokeEffect(location);

		if (!player.GetComponent<RageAction>().IsRaging)
		{
			EffectManager.instance.AddLightFlair(0.4f);
		}

		float currentHealthNormalized = currentHealth/health;

		if (isMegaBoss)
		{
			if (knockOut)
			{
				return;
			}

			// Thresholds fire in order, one per hit. With health 100, a hit from 80 to 20 sends
			// only the first reinforcement (reinforcementSent 0→1), and the next hit sends the
			// second.
			if ((currentHealthNormalized <= 0.75f && reinforcementSent == 0) ||
				(currentHealthNormalized <= 0.50f && reinforcementSent == 1) ||
				(currentHealthNormalized <= 0.25f && reinforcementSent == 2))
			{
				if (isDizzy) // cancel dizzyness
				{
					EndDizzy();
				}

				// add reinforcement
				gameControllerScript.megaBossController.StartReinforcementSequence();
				reinforcementSent++;
			}
		}
	}

	void EnemyKO()
	{
		if (playerController.rageAction.IsRaging)
		{
			AchievementManager.Instance.AddValue(AchievementCategory.RAGE, 1);
		}

		if (gameObject.name.Contains("Boss") && !playerController.ReceivedPain)
		{
			AchievementManager.Instance.UnlockAchievement(gameObject.name);
		}

		// Setting knockOut halts movement and the action queue; the root collider is disabled and
		// the pool despawn follows after 2 seconds.
		knockOut = true;
		animator.SetLayerWeight(1, 1f);
		animator.SetInteger("DeathNr", 1);
		if (dizzyStarObj != null)
		{
			Destroy(dizzyStarObj.gameObject);
		}

		ClearActionQueue();

		gameController.GetComponent<ScoreController>().AddScore(score);

		HivemindManager.Instance.ResignEnemy(this);

		collider.enabled = false;

		Invoke("Despawn", 2);
	}

	/// <summary>
	/// OnEnable runs Init again when the object is next enabled.
	/// </summary>
	void Despawn()
	{
		PoolBoss.Despawn(transform);

		if (gameControllerScript.megaBossActive)
		{
			gameControllerScript.megaBossController.UpdateMinionList(gameObject, false);
		}
	}

	private void AddDizzyStarEffect()
	{
		// A new star effect is made only when dizzyTransform has no child; otherwise the existing
		// reference is reparented again.
		if (dizzyTransform.childCount < 1)
		{
			dizzyStarObj = Instantiate(dizzyStarEffect, dizzyTransform.position, Quaternion.identity) as Transform;
		}

		if (dizzyStarObj != null)
		{
			dizzyStarObj.parent = dizzyTransform;
		}
	}

	protected virtual void EnemyDizzy()
	{
		if ((Time.time - dizzyTimer) >= player.GetComponent<PlayerController>().dizzyDuration)
		{
			EndDizzy();
		}
	}

	public void EndDizzy()
	{
		if (dizzyStarObj != null)
		{
			Destroy(dizzyStarObj.gameObject);
		}
		isDizzy = false;
		animator.SetBool("IsDizzy", false);
		CancelInvoke("EnemyDizzy");
	}

	public virtual void EnemyBlock()
	{
		blocking = true;
		animator.SetBool("IsBlocking", true);
	}

	public virtual void EnemyBlockEnd()
	{
		blocking = false;
		animator.SetBool("IsBlocking", false);
	}

	/// <summary>
	/// Ends the running action properly, unlike EnemyKO, which only clears the waiting actions.
	/// </summary>
	public void EndCurrentActionAndClearActionQueue()
	{
		if (currentAction != null)
		{
			currentAction.End(this);
			currentAction = null;
		}
		ClearActionQueue();
	}

	private void ClearActionQueue()
	{
		actionQueue.Clear();
	}

	Action currentAction = null;

	/// <summary>
	/// At most one action is current. A finished action is ended on one frame and the next begins
	/// on a later frame, while Begin and the first Run share a frame. Nothing runs while the game
	/// is over, the enemy is knocked out or it is still walking.
	/// </summary>
	private void RunActionQueue()
	{
		if (GameController.gameOver || knockOut || moving)
		{
			return;
		}

		if (currentAction == null && actionQueue.Count > 0)
		{
			currentAction = actionQueue.Dequeue();
			currentAction.Begin(this);
		}

		if (currentAction == null)
		{
			return;
		}

		if (currentAction.isDone)
		{
			currentAction.End(this);
			currentAction = null;
			return;
		}
		currentAction.Run(this);
	}

	public bool IsActionQueueEmpty()
	{
		return actionQueue.Count == 0;
	}

	readonly Queue<Action> actionQueue = new Queue<Action>();

	public void AddNewAction(Action action)
	{
		// Actions offered while the base layer is not in an Idle-tagged state are dropped, not
		// delayed.
		if (animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
		{
			actionQueue.Enqueue(action);
		}
	}

	/// <summary>
	/// isDone is set on the first Run after counter passes runTime, so an action outlasts runTime
	/// by about a frame; the default is 100 seconds.
	/// </summary>
	public class Action
	{
		public bool isDone;
		float counter;

		public float runTime = 100;

		public virtual void Begin(EnemyController enemyController)
		{
		}

		/// <summary>
		/// Time here is the summed Time.deltaTime, as EnemyController calls Run from Update once per
		/// frame.
		/// </summary>
		public virtual void Run(EnemyController enemyController)
		{
			if (counter > runTime)
			{
				isDone = true;
			}
			counter += Time.deltaTime;
		}

		public virtual void End(EnemyController enemyController)
		{
		}
	}

	public class AttackAction : Action
	{
		public AttackAction()
		{
			// An attack holds the queue for about half a second.
			runTime = 0.5f;
		}

		public override void Begin(EnemyController enemyController)
		{
			enemyController.EnemyAttack();
			enemyController.currentActionType = ActionType.Attack;
			base.Begin(enemyController);
		}

		public override void End(EnemyController enemyController)
		{
			enemyController.currentActionType = ActionType.None;
			enemyController.lastActionType = ActionType.Attack;
			base.End(enemyController);
		}
	}

	public class BlockAction : Action
	{
		public BlockAction(float duration)
		{
			runTime = duration;
		}

		public override void Begin(EnemyController enemyController)
		{
			enemyController.currentActionType = ActionType.Block;
			enemyController.EnemyBlock();
			base.Begin(enemyController);
		}

		/// <summary>
		/// Base End is empty, so skipping it here loses nothing.
		/// </summary>
		public override void End(EnemyController enemyController)
		{
			enemyController.EnemyBlockEnd();
			enemyController.currentActionType = ActionType.None;
			enemyController.lastActionType = ActionType.Block;
		}
	}

	public class IdleAction : Action
	{
		public IdleAction(float duration)
		{
			runTime = duration;
		}

		public override void Begin(EnemyController enemyController)
		{
			enemyController.currentActionType = ActionType.Idle;
			base.Begin(enemyController);
		}

		public override void End(EnemyController enemyController)
		{
			enemyController.currentActionType = ActionType.None;
			enemyController.lastActionType = ActionType.Idle;
			base.End(enemyController);
		}
	}
}
