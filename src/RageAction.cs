using UnityEngine;

public class RageAction : MonoBehaviour, IPlayerAction
{
	public float duration = 10f;

	public bool IsRaging { get; private set; }

	public void Use(PlayerController pc)
	{
		IsRaging = true;
		CancelInvoke("EndRage");
		Invoke("EndRage", duration);
	}

	private void EndRage()
	{
		IsRaging = false;
	}
}
