// Stand-ins for Unity's physics, animation, camera, light, audio and debug members (UnityEngine).
// The audio plays nothing and prints what it would play; an animation clip's events are the host's,
// so the scene hands them to the Animator.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A sphere for the stand-in: a centre in the object's own space and a radius.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		public float radius = 0.5f;
	}

	public class Rigidbody : Component
	{
		public void WakeUp()
		{
		}
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Player" };

		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
	}

	public class Animator : Component
	{
		/// <summary>For a trigger, the methods that its clip calls and when.</summary>
		public Dictionary<string, AnimationEvent[]> events = new Dictionary<string, AnimationEvent[]>();
		/// <summary>The current state's tag.</summary>
		public string stateTag = "Idle";
		public Dictionary<string, object> parameters { get; } = new Dictionary<string, object>();

		public void SetTrigger(string name)
		{
			parameters[name] = true;
			foreach (var e in events.GetValueOrDefault(name, new AnimationEvent[0]))
			{
				Engine.Schedule(this, e.functionName, e.time, 0, () => SendMessage(e.functionName));
			}
		}

		public void SetFloat(string name, float value) => parameters[name] = value;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.GetValueOrDefault(name) is true;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public void SetLayerWeight(int layerIndex, float weight) => parameters["Layer " + layerIndex] = weight;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { tag = stateTag };
	}

	public struct AnimatorStateInfo
	{
		internal string tag;

		public bool IsTag(string tag) => this.tag == tag;
	}

	public class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	public class Camera : Component
	{
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class Light : Component
	{
		public float intensity = 1;
	}

	/// <summary>A blank placeholder: a name and a length, no sound.</summary>
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1, panLevel = 1;
		public bool loop;

		public void Play()
		{
			Console.WriteLine($"[audio] {clip.name} at {transform.position}, {(panLevel > 0 ? "3D" : "2D")}, volume {volume}{(loop ? ", looping" : "")}");
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	public static class Gizmos
	{
		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}
}
