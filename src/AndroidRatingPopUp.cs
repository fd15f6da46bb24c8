/*
 * Shows a rate-the-app dialog once enough calls to ShowPopUp have passed. A counter and the rated
 * and declined flags are kept in PlayerPrefs under keys prefixed with GameRun.CurrentPlayer.
 * Rating or declining stops the dialog for good, and reminding restarts the count.
 */
using UnityEngine;

public class AndroidRatingPopUp : MonoBehaviour
{
	private const string RATE_TEXT = "Be an awesome Bar Fighter and leave a rating and a review! Thank you!";
	private const string RATE_URL = "market://details?id=com.example.wastelandbarfight";
	private const int NO_OF_SESSIONS_BEFORE_SHOWING_POP_UP = 3;
	/// <summary>
	/// Each get rereads PlayerPrefs when the key exists; otherwise it returns whatever the static
	/// field last held. Each set writes through at once.
	/// </summary>
	protected static int SessionsBeforeShowingPopUp
	{
		get
		{
			if (PlayerPrefs.HasKey(GameRun.CurrentPlayer + "-sessionsBeforeShowingPopUp"))
			{
				sessionsBeforeShowingPopUp = PlayerPrefs.GetInt(GameRun.CurrentPlayer + "-sessionsBeforeShowingPopUp");
			}
			
			return sessionsBeforeShowingPopUp;
		}
		set
		{
			sessionsBeforeShowingPopUp = value;
			PlayerPrefs.SetInt(GameRun.CurrentPlayer + "-sessionsBeforeShowingPopUp", sessionsBeforeShowingPopUp);
		}
	}
	
	private static int sessionsBeforeShowingPopUp;
	
	protected static bool Rated
	{
		get
		{
			if (PlayerPrefs.HasKey(GameRun.CurrentPlayer + "-rated"))
			{
				rated = PlayerPrefsX.GetBool(GameRun.CurrentPlayer + "-rated");
			}
			
			return rated;
		}
		set
		{
			rated = value;
			PlayerPrefsX.SetBool(GameRun.CurrentPlayer + "-rated", rated);
		}
	}
	private static bool rated;
	
	protected static bool Declined
	{
		get
		{
			if (PlayerPrefs.HasKey(GameRun.CurrentPlayer + "-declined"))
			{
				declined = PlayerPrefsX.GetBool(GameRun.CurrentPlayer + "-declined");
			}
			
			return declined;
		}
		set
		{
			declined = value;
			PlayerPrefsX.SetBool(GameRun.CurrentPlayer + "-declined", declined);
		}
	}
	private static bool declined;

	public static void ShowPopUp()
	{
		if (Declined || Rated)
		{
			return;
		}
		
		// With a fresh counter the first three calls raise it 0→1→2→3 and the fourth shows the
		// dialog; from then on it shows on every call until the player answers.
		if (SessionsBeforeShowingPopUp < NO_OF_SESSIONS_BEFORE_SHOWING_POP_UP)
		{
			SessionsBeforeShowingPopUp++;
		}
		else
		{
			AndroidRateUsPopUp popUp = AndroidRateUsPopUp.Create("Review and Rate Wasteland Bar Fight!", RATE_TEXT, RATE_URL);
			popUp.OnComplete += OnRatePopUpClose;
		}
	}
	
	private static void OnRatePopUpClose(AndroidDialogResult result)
	{
		// Any other result leaves all three values unchanged, so the dialog appears again on the
		// next call.
		switch (result)
		{
		case AndroidDialogResult.RATED:
			Rated = true;
			break;
		case AndroidDialogResult.REMIND:
			SessionsBeforeShowingPopUp = 0;
			break;
		case AndroidDialogResult.DECLINED:
			Declined = true;
			break;
		}
	}
}
