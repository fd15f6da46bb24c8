using UnityEngine;

/// <summary>
/// The app's start: each session is counted for the rating pop-up and the device registers for push
/// messages.
/// </summary>
public class GameRun : MonoBehaviour
{
	public static string CurrentPlayer;

	private void Start()
	{
		AndroidRatingPopUp.ShowPopUp();
		GetComponent<AndroidPushNotifications>().Init();
	}
}
