using UnityEngine;

public class ComboController : MonoBehaviour
{
	public float comboMultiplier = 1f;
	public float multiplierStep = 0.1f;
	// Seconds without a landed hit before the multiplier falls back.
	public float comboTime = 2f;

	public void AddComboMultiplier()
	{
		comboMultiplier += multiplierStep;
		CancelInvoke("ResetComboMultiplier");
		Invoke("ResetComboMultiplier", comboTime);
	}

	private void ResetComboMultiplier()
	{
		comboMultiplier = 1f;
	}
}
