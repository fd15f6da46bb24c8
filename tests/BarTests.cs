/*
 * Tests of the bartender, his counter of drinks and the camera. Each test builds a fresh scene
 * with Game.Build and drives it frame by frame through Game.Until, Scene.Run and Engine.Step. A
 * drink counts as standing only when it has no parent, so a drink in the bartender's hand is left
 * out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BarTests
{
	static DrinksController[] Standing() => Object.FindObjectsOfType<DrinksController>().Where(d => d.transform.parent == null).ToArray();

	static BartenderController FullCounter(Scene scene)
	{
		var barman = scene.bartender.GetComponent<BartenderController>();
		// Waits up to 60 game seconds until there are as many standing drinks as slots.
		Assert.True(Game.Until(() => Standing().Length == barman.drinkLocations.Length, 60));
		return barman;
	}

	[Fact]
	public void TheBartenderServesEverySlot()
	{
		var barman = FullCounter(Game.Build());
		Scene.Run(10);
		var drinks = Standing();
		Assert.Equal(barman.drinkLocations.Length, drinks.Length);
		// Each slot must have exactly one drink within half a unit of it along x.
		Assert.All(barman.drinkLocations, slot => Assert.Single(drinks, d => Mathf.Abs(d.transform.position.x - slot.x) < 0.5f));
		Assert.Equal(0, barman.hand.childCount);
		// Every standing drink is counted once, in one of the two per-kind tallies.
		Assert.Equal(drinks.Length, barman.wasterPiss + barman.redX);
	}

	[Fact]
	public void ADrinkGoingBackIsServedAgain()
	{
		var barman = FullCounter(Game.Build());
		var drink = barman.GetFirstAvailableDrink();
		var x = drink.transform.position.x;
		var isRedX = drink.name.Contains("RedX");
		int wasterPiss = barman.wasterPiss, redX = barman.redX;
		drink.Despawn();
		Assert.False(drink.gameObject.activeSelf);
		// Despawning lowers only the tally of the drink's own kind, chosen by whether its name
		// contains RedX.
		Assert.Equal(isRedX ? redX - 1 : redX, barman.redX);
		Assert.Equal(isRedX ? wasterPiss : wasterPiss - 1, barman.wasterPiss);
		// The slot is empty straight after the despawn and is filled again within 20 game seconds.
		Assert.DoesNotContain(Standing(), d => Mathf.Abs(d.transform.position.x - x) < 0.01f);
		Assert.True(Game.Until(() => Standing().Any(d => Mathf.Abs(d.transform.position.x - x) < 0.01f), 20));
	}

	[Fact]
	public void AnEmptyCounterTwoRedXOutAndAnEmptyPool()
	{
		var barman = Game.Build().bartender.GetComponent<BartenderController>();
		Assert.Null(barman.GetFirstAvailableDrink());
		// With two RedX already out, the next order must be a WasterPiss, which raises that tally
		// from 0 to 1.
		barman.redX = 2;
		Assert.Contains("BottleWasterPiss", barman.OrderDrink().name);
		Assert.Equal(1, barman.wasterPiss);
		// The count starts at 1 for the order above, and orders that return null add nothing, so
		// the loop ends after eight drinks in all.
		for (var ordered = 1; ordered < 8;)
		{
			ordered += barman.OrderDrink() == null ? 0 : 1;
		}
		Scene.Run(5);
		Assert.Equal(0, barman.hand.childCount);
	}

	[Fact]
	public void TheCameraEasesInAndIsPushedFromItsDefault()
	{
		var camera = Game.Build().camera.transform;
		var home = camera.position;
		Engine.Step();
		// After one frame the camera is still far off, between 90% and 100% of home's distance
		// from the origin away from home.
		Assert.InRange((camera.position - home).magnitude, home.magnitude * 0.9f, home.magnitude);
		Scene.Run(5);
		Assert.True((camera.position - home).magnitude < 0.01f);
		// Two pushes of one unit along z leave the camera one unit from home, not two.
		CameraController.PushCameraInDirection(new Vector3(0, 0, 1));
		CameraController.PushCameraInDirection(new Vector3(0, 0, 1));
		Assert.True((camera.position - home - new Vector3(0, 0, 1)).magnitude < 0.0001f);
	}
}
