/*
 * Returns a drink to its bartender's pool. It plays a breaking sound, parks the drink at
 * (100,100,100), frees its counter slot, deactivates it and lowers the count for its kind, which
 * biases the next drink choice.
 */
using UnityEngine;

public class DrinksController : MonoBehaviour
{
	public float painRelief;
	public float alcohol;
	public bool alreadyTapped;

	public BartenderController bartender;

	public void Despawn()
	{
		AudioManager.Instance.PlayAudio("GlassBreaking", transform.position, true, 0.175f);

		transform.parent = null;
		transform.position = new Vector3(100, 100, 100);

		bartender.ReregisterAvailableDrink(this);

		gameObject.SetActive(false);

		if (gameObject.name.Contains("Piss"))
		{
			bartender.wasterPiss--;
		}
		else if (gameObject.name.Contains("RedX"))
		{
			bartender.redX--;
		}

		alreadyTapped = false;
	}
}
