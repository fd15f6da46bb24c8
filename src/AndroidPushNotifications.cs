/*
 * Registers the device for cloud push messages and, once a registration id arrives, posts that id
 * with the device type "android" to a remote endpoint. Init must be called first: it attaches the
 * three listeners, then requests registration. The upload runs as a coroutine whose outcome is
 * only logged. The failure and message-loaded handlers do nothing.
 */
using System.Collections;
using UnityEngine;
using UnionAssets.FLE;

public class AndroidPushNotifications : MonoBehaviour
{
	// Use this for initialization
	public void Init ()
	{
		SA_Singleton<GoogleCloudMessageService>.instance.addEventListener("cloud_message_service_registration_recived", OnRegistrationReceived);
		SA_Singleton<GoogleCloudMessageService>.instance.addEventListener("cloud_message_service_registration_failed", OnRegistrationFailed);
		SA_Singleton<GoogleCloudMessageService>.instance.addEventListener("cloud_message_loaded", OnMessageLoaded);
		RegisterDevice();
	}

	void RegisterDevice()
	{
		SA_Singleton<GoogleCloudMessageService>.instance.RgisterDevice();

	}

	void LoadLastMessage()
	{
		SA_Singleton<GoogleCloudMessageService>.instance.LoadLastMessage();
	}

	void OnRegistrationReceived()
	{
		RegisterDeviceOnWordpress();
	}

	void OnRegistrationFailed()
	{
	}

	void OnMessageLoaded()
	{
	}

	void RegisterDeviceOnWordpress()
	{
		WWWForm postForm = new WWWForm();
		postForm.AddField("device_token",SA_Singleton<GoogleCloudMessageService>.instance.registrationId);
		postForm.AddField("device_type", "android");

		// Starting the coroutine by name passes the form as its one argument.
		StartCoroutine("SendToWordpress", postForm);
	}

	private IEnumerator SendToWordpress(WWWForm form)
	{
		WWW postData = new WWW("http://pushserver.example/push/savetoken/", form);

		// Yielding the request suspends the coroutine until the request completes; error stays
		// null on success.
		yield return postData;
		
		if (postData.error != null)
		{
			Debug.LogError("Register Device on Wordpress failed with message: " + postData.error);
		}
		else
		{
			Debug.Log("Device registered on Wordpress");
		}
	}
}
