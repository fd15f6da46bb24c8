/*
 * Runs a bartender who fills counter slots with drinks taken from a pool of eight objects built in
 * Awake. Each FixedUpdate advances an action queue. When the queue is empty, FindOutWhatToDoNext
 * takes a free slot and a pooled drink and queues a move, a serve and an idle action. Drinks come
 * back through ReregisterAvailableDrink, which frees their slot. wasterPiss and redX count the
 * drinks of each kind that are out of the pool and bias which kind is handed out next.
 */
using System.Collections.Generic;
using UnityEngine;

public class BartenderController : MonoBehaviour
{
	public GameObject beerPrefab;
	public GameObject specialDrinkPrefab;

	public Transform hand;
	public Vector3[] drinkLocations;

	private readonly Queue<Action> actionQueue = new Queue<Action>();
	private Animator animator;
	private readonly List<DrinksController> availableDrinkList = new List<DrinksController>(6);
	private Transform drink;

	/// <summary>
	/// Parallel to drinkLocations: entry i is the drink standing on slot i, or null while that slot
	/// is free.
	/// </summary>
	private DrinksController[] hasDrinkAtLocation;

	public int wasterPiss, redX;

	private void Awake()
	{
		SpawnBeerObjects();
		hasDrinkAtLocation = new DrinksController[drinkLocations.Length];
	}

	private void FixedUpdate()
	{
		RunActionQueue();
	}

	private void AddDrinkToAvailableList(DrinksController drinkController)
	{
		drinkController.bartender = this;
		availableDrinkList.Add(drinkController);
		drinkController.gameObject.SetActive(false);
	}

	public void ReregisterAvailableDrink(DrinksController drinkController)
	{
		for (var i = 0; i < hasDrinkAtLocation.Length; i++)
		{
			if (drinkController == hasDrinkAtLocation[i])
			{
				hasDrinkAtLocation[i] = null;
			}
		}

		AddDrinkToAvailableList(drinkController);
	}

	public void RegisterDrinkAtCounterLocation(DrinksController drinkController, int index)
	{
		hasDrinkAtLocation[index] = drinkController;
	}

	private void PutDrinkInHand(Transform drinkTransform)
	{
		drink = drinkTransform;
		drink.parent = hand;
		drink.localPosition = new Vector3(-0.4523706f, -0.1740527f, -0.1827058f);
		drink.localRotation = Quaternion.Euler(278.0667f, 357.7388f, 120);
	}

	/// <summary>
	/// Returns the drink on the highest-indexed occupied slot, since each later match overwrites
	/// result; null when every slot is empty.
	/// </summary>
	public DrinksController GetFirstAvailableDrink()
	{
		DrinksController result = null;
		foreach (var drinkAtLocation in hasDrinkAtLocation)
		{
			if (drinkAtLocation != null)
			{
				result = drinkAtLocation;
			}
		}

		return result;
	}

	private void ShowBeer()
	{
		drink.gameObject.SetActive(true);
	}

	private void DropDrinkOnCounter()
	{
		if (drink == null)
		{
			return;
		}

		drink.parent = null;
		drink = null;
	}

	/// <summary>
	/// Returns null on an empty pool, and also when no drink of the chosen kind is left.
	/// </summary>
	public DrinksController OrderDrink()
	{
		if (availableDrinkList.Count <= 0)
		{
			return null;
		}

		var dc = GetAvailableDrink();

		availableDrinkList.Remove(dc);

		return dc;
	}

	private DrinksController GetAvailableDrink() // choose akaward special drink to glve (minimu only two in a row) and randomize amount
	{
		DrinksController dc = null;

		// The branch depends on the out-of-pool counts. If both are at most 0, WasterPiss has an
		// 80% chance; if either equals 1, it is 50/50; if wasterPiss is 2 or more, WasterPiss has
		// a 20% chance; otherwise redX at 2 or more forces WasterPiss. Starting from 0 and 0, a
		// roll of 0.5 picks WasterPiss and raises wasterPiss to 1, so the next order is 50/50.
		if (wasterPiss <= 0 && redX <= 0)
		{
			dc = SpawnAvailableDrink(Random.value <= 0.8 ? "BottleWasterPiss" : "BottleRedX");
		}
		else if (wasterPiss == 1 || redX == 1)
		{
			dc = SpawnAvailableDrink(Random.value <= 0.5 ? "BottleWasterPiss" : "BottleRedX");
		}
		else if (wasterPiss >= 2)
		{
			dc = SpawnAvailableDrink(Random.value <= 0.2 ? "BottleWasterPiss" : "BottleRedX");
		}
		else if (redX >= 2)
		{
			dc = SpawnAvailableDrink("BottleWasterPiss");
		}

		if (dc != null)
		{
			// Clones carry the prefab name plus "(Clone)", hence Contains; a null result leaves
			// both counts unchanged.
			if (dc.gameObject.name.Contains("BottleWasterPiss"))
			{
				wasterPiss++;
			}

			if (dc.gameObject.name.Contains("BottleRedX"))
			{
				redX++;
			}
		}

		return dc;
	}

	private DrinksController SpawnAvailableDrink(string drinkName)
	{
		DrinksController dc = null;

		foreach (var drinkController in availableDrinkList)
		{
			if (drinkController.gameObject.name.Contains(drinkName))
			{
				dc = drinkController;
			}
		}

		return dc;
	}

	public void ServeDrink(DrinksController dc)
	{
		animator.SetTrigger("IsServing");
		PutDrinkInHand(dc.transform);
	}

	private void SpawnBeerObjects()
	{
		animator = GetComponent<Animator>();

		// Four of each prefab are parked at (100,100,100) and deactivated.
		for (var i = 0; i < 4; i++)
		{
			var tempBeer =
				Instantiate(beerPrefab, new Vector3(100, 100, 100), beerPrefab.transform.rotation) as GameObject;
			AddDrinkToAvailableList(tempBeer.GetComponent<DrinksController>());
		}

		for (var i = 0; i < 4; i++)
		{
			var tempDrink =
				Instantiate(specialDrinkPrefab, new Vector3(100, 100, 100), specialDrinkPrefab.transform.rotation) as
					GameObject;
			AddDrinkToAvailableList(tempDrink.GetComponent<DrinksController>());
		}
	}

	public void ForcePlaceBeer()
	{
		DropDrinkOnCounter();
	}

	//----------------------ACTIONS-----------------	//

	private void RunActionQueue()
	{
		// When the queue is empty, a plan is made and its first action begun. A finished action is
		// ended and the next begun in the same tick, and the current action then runs at once.
		// After the last action ends, the next plan waits a tick.
		if (actionQueue.Count == 0)
		{
			if (FindOutWhatToDoNext())
			{
				actionQueue.Peek().Begin(this);
			}
			else
			{
				return;
			}
		}

		if (actionQueue.Peek().isDone)
		{
			actionQueue.Dequeue().End(this);

			if (actionQueue.Count == 0)
			{
				return;
			}

			actionQueue.Peek().Begin(this);
		}

		actionQueue.Peek().Run(this);
	}

	/// <summary>
	/// Picks the free slot with the highest index. Returns false while every slot is full or no drink
	/// can be ordered, so the bartender waits.
	/// </summary>
	private bool FindOutWhatToDoNext()
	{
		var freeLocation = -1;

		for (var i = 0; i < hasDrinkAtLocation.Length; i++)
		{
			if (hasDrinkAtLocation[i] == null)
			{
				freeLocation = i;
			}
		}

		if (freeLocation == -1)
		{
			return false;
		}

		// The drink leaves the pool here, before the walk starts, and only one plan is in the
		// queue at a time because planning happens only when the queue is empty.
		var drinkToServe = OrderDrink();
		if (drinkToServe == null)
		{
			return false;
		}

		actionQueue.Enqueue(new MoveAction(drinkLocations[freeLocation]));
		actionQueue.Enqueue(new ServeDrinkAction(2, drinkToServe, freeLocation));
		actionQueue.Enqueue(new IdleAction(Random.Range(2f, 6f)));
		return true;
	}

	private void OnDrawGizmos()
	{
		foreach (var pos in drinkLocations)
		{
			Gizmos.DrawWireCube(pos, Vector3.one*0.3f);
		}
	}

	/// <summary>
	/// counter sums fixedDeltaTime per Run; isDone flips on the first Run after counter exceeds
	/// runTime, which defaults to 100 seconds.
	/// </summary>
	private class Action
	{
		private float counter;

		public bool isDone;
		protected float runTime = 100;

		public virtual void Begin(BartenderController bc)
		{
		}

		public virtual void Run(BartenderController bc)
		{
			if (counter > runTime)
			{
				isDone = true;
			}

			counter += Time.fixedDeltaTime;
		}

		public virtual void End(BartenderController bc)
		{
		}
	}

	private class MoveAction : Action
	{
		private readonly Vector3 destination;

		public MoveAction(Vector3 destination)
		{
			this.destination = destination;
		}

		public override void Begin(BartenderController bc)
		{
		}

		/// <summary>
		/// Translate moves along the local x axis at one unit per second, because deltaTime equals
		/// the fixed step inside FixedUpdate. The move ends within 0.05 of the target x.
		/// </summary>
		public override void Run(BartenderController bc)
		{
			if (destination.x > bc.transform.position.x)
			{
				bc.animator.SetFloat("Move", -1);
				bc.transform.Translate(new Vector3(-1, 0, 0)*Time.deltaTime);
			}
			else
			{
				bc.animator.SetFloat("Move", 1);
				bc.transform.Translate(new Vector3(1, 0, 0)*Time.deltaTime);
			}

			if (Mathf.Abs(bc.transform.position.x - destination.x) < 0.05f)
			{
				isDone = true;
			}
		}

		public override void End(BartenderController bc)
		{
			bc.animator.SetFloat("Move", 0);
			base.End(bc);
		}
	}

	private class IdleAction : Action
	{
		public IdleAction(float duration)
		{
			runTime = duration;
		}
	}

	private class ServeDrinkAction : Action
	{
		private readonly int drinkIndex;
		private readonly DrinksController drinkController;

		public ServeDrinkAction(float duration, DrinksController drinkController, int drinkIndex)
		{
			this.drinkController = drinkController;
			this.drinkIndex = drinkIndex;
			runTime = duration;
		}

		public override void Begin(BartenderController bc)
		{
			// The slot is claimed as soon as serving begins, so the next plan cannot pick it; the
			// base timer then holds this action for its duration.
			bc.ServeDrink(drinkController);
			bc.RegisterDrinkAtCounterLocation(drinkController, drinkIndex);
			base.Begin(bc);
		}
	}
}
