// Stand-ins for the Android plug-ins (the event dispatching, the singleton, Google Cloud Messaging and
// the rate-us dialog), Core GameKit's PoolBoss and the community PlayerPrefsX helper.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
	public class EventDispatcher
	{
		readonly Dictionary<string, Action> listeners = new Dictionary<string, Action>();

		public void addEventListener(string eventName, Action handler) => listeners[eventName] = listeners.GetValueOrDefault(eventName) + handler;

		public void dispatch(string eventName) => listeners.GetValueOrDefault(eventName)?.Invoke();
	}
}

namespace DarkTonic.CoreGameKit
{
	public static class PoolBoss
	{
		/// <summary>The object goes back to the pool: inactive.</summary>
		public static void Despawn(Transform transToDespawn) => transToDespawn.gameObject.SetActive(false);
	}
}

/// <summary>One object of T, made on first use.</summary>
public class SA_Singleton<T> where T : class, new()
{
	static T made;

	public static T instance => made ??= new T();
}

/// <summary>
/// Google's cloud messaging can't be had here: the registration id is of this stand-in's own making.
/// </summary>
public class GoogleCloudMessageService : UnionAssets.FLE.EventDispatcher
{
	public string registrationId { get; private set; }

	public void RgisterDevice()
	{
		registrationId = "stand-in-" + Guid.NewGuid().ToString("N");
		dispatch("cloud_message_service_registration_recived");
	}

	public void LoadLastMessage() => dispatch("cloud_message_loaded");
}

public enum AndroidDialogResult
{
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}

/// <summary>
/// The phone's dialog: prints it, takes the button from a line of standard input (rate, later or no;
/// anything else, or none, is CLOSED) and calls OnComplete on the next frame.
/// </summary>
public class AndroidRateUsPopUp : MonoBehaviour
{
	public event Action<AndroidDialogResult> OnComplete;
	string url;

	public static AndroidRateUsPopUp Create(string title, string message, string url)
	{
		Console.WriteLine(title + "\n" + message + "\n[rate] [later] [no]");
		var popUp = new GameObject("AndroidRateUsPopUp").AddComponent<AndroidRateUsPopUp>();
		popUp.url = url;
		return popUp;
	}

	void Update()
	{
		var answer = Console.In.ReadLine()?.Trim();
		var result = answer == "rate" ? AndroidDialogResult.RATED : answer == "later" ? AndroidDialogResult.REMIND : answer == "no" ? AndroidDialogResult.DECLINED : AndroidDialogResult.CLOSED;
		if (result == AndroidDialogResult.RATED)
		{
			Console.WriteLine("Opening " + url);
		}
		Destroy(gameObject);
		OnComplete?.Invoke(result);
	}
}

public static class PlayerPrefsX
{
	public static bool GetBool(string name) => PlayerPrefs.GetInt(name) == 1;

	public static void SetBool(string name, bool value) => PlayerPrefs.SetInt(name, value ? 1 : 0);
}
