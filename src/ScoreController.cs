using UnityEngine;

public class ScoreController : MonoBehaviour
{
	public int score;

	public void AddScore(int points)
	{
		score += (int)System.Math.Round(points*GetComponent<ComboController>().comboMultiplier);
	}
}
