using UnityEngine;

public class EffectManager : MonoBehaviour
{
	public static EffectManager instance;

	public GameObject smokeEffect;
	public GameObject punchEffect;
	public GameObject bloodEffect;
	public GameObject teethEffect;
	public float effectDuration = 1f;

	public Light flashLight;
	// Intensity lost per second until the light is back at its own level.
	public float flairFadeSpeed = 1f;
	private float flashLightIntensity;

	private void Awake()
	{
		instance = this;
		flashLightIntensity = flashLight.intensity;
	}

	private void Update()
	{
		flashLight.intensity = System.Math.Max(flashLightIntensity, flashLight.intensity - flairFadeSpeed*Time.deltaTime);
	}

	public void SmokeEffect(Vector3 location)
	{
		ShowEffect(smokeEffect, location, Quaternion.identity);
	}

	public void PunchEffect(Vector3 location)
	{
		ShowEffect(punchEffect, location, Quaternion.identity);
	}

	public void BloodEffect(Vector3 location, Vector3 direction)
	{
		ShowEffect(bloodEffect, location, Quaternion.LookRotation(direction));
	}

	public void TeethEffect(Vector3 location, Vector3 direction)
	{
		ShowEffect(teethEffect, location, Quaternion.LookRotation(direction));
	}

	public void AddLightFlair(float amount)
	{
		flashLight.intensity += amount;
	}

	private void ShowEffect(GameObject effect, Vector3 location, Quaternion rotation)
	{
		Destroy(Instantiate(effect, location, rotation), effectDuration);
	}
}
