/*
 * Keeps the main camera aimed at cameraLookAt and eases it each frame toward the position saved in
 * Start, which first doubles that position. PushCameraInDirection jumps to the rest position plus
 * an offset.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	public Vector3 cameraLookAt;
	private static Vector3 cameraDefaultLocation;

	private void Start()
	{
		cameraDefaultLocation = Camera.main.transform.position;
		Camera.main.transform.position = Camera.main.transform.position*2;
	}

	private void Update()
	{
		Camera.main.transform.LookAt(cameraLookAt);
		ResetCamera();
	}

	private static void ResetCamera()
	{
		Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, cameraDefaultLocation,
			Time.deltaTime*1.5f);
	}

	public static void PushCameraInDirection(Vector3 pushForce)
	{
		Camera.main.transform.position = cameraDefaultLocation + pushForce;
	}
}
