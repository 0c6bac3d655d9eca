// Stand-in for the Unity engine, which hosts CyneNix and is not rebuilt here: only the members
// that CyneNix.cs calls, and Engine, which plays the engine's frame loop and messages for the
// example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using UnityEngine.Networking;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		// The object leaves frames and messages at once.
		public static void Destroy(Object obj)
		{
			obj.destroyed = true;
			if (obj is GameObject go)
			{
				foreach (MonoBehaviour component in go.components)
				{
					component.destroyed = true;
				}
			}
		}

		// No scenes are loaded here, so every object lives until it is destroyed.
		public static void DontDestroyOnLoad(Object target)
		{
		}

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			return ReferenceEquals(a is null || a.destroyed ? null : a, b is null || b.destroyed ? null : b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o && this == o;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

		public string name { get; set; }

		// As in the engine, Awake runs at once, and OnApplicationPause(false) follows it.
		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			Engine.behaviours.Add(component);
			Engine.Send(component, "Awake");
			Engine.Send(component, "OnApplicationPause", false);
			return component;
		}

		public T GetComponent<T>() where T : MonoBehaviour
		{
			foreach (MonoBehaviour component in components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return null;
		}
	}

	public class MonoBehaviour : Object
	{
		public GameObject gameObject { get; internal set; }

		// The routine runs to its first yield at once, as in the engine.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			Engine.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			routine.done = true;
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		object waitingFor;
		double resumeAt;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready
		{
			get
			{
				if (waitingFor is Coroutine inner)
				{
					return inner.done;
				}
				if (waitingFor is UnityWebRequestAsyncOperation request)
				{
					return request.isDone;
				}
				return Engine.time >= resumeAt;
			}
		}

		// An exception ends the routine and is logged, as in the engine.
		internal void Step()
		{
			try
			{
				if (!routine.MoveNext())
				{
					done = true;
					return;
				}
				waitingFor = routine.Current;
				resumeAt = Engine.time + (waitingFor is WaitForSeconds wait ? wait.seconds : 0);
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				done = true;
			}
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// The stand-in's own calls, in the engine's place: frames, with game time going a fixed step
	/// each, and the pause message.
	/// </summary>
	public static class Engine
	{
		public const double FRAME_SECONDS = 0.1;

		internal static double time;
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>
		/// Runs frames until the condition holds or the count is spent, and tells whether it holds.
		/// Each frame sleeps a millisecond, so that requests have real time to be answered.
		/// </summary>
		public static bool RunFrames(int count, Func<bool> until)
		{
			for (int i = 0; i < count && !until(); i++)
			{
				Thread.Sleep(1);
				time += FRAME_SECONDS;
				foreach (Coroutine coroutine in coroutines.ToArray())
				{
					if (coroutine.owner.destroyed)
					{
						coroutine.done = true;
					}
					else if (!coroutine.done && coroutine.Ready)
					{
						coroutine.Step();
					}
				}
				coroutines.RemoveAll(c => c.done);
			}
			return until();
		}

		public static void Pause(bool paused)
		{
			SendToAll("OnApplicationPause", paused);
		}

		internal static void SendToAll(string message, params object[] args)
		{
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				Send(behaviour, message, args);
			}
		}

		internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
		{
			if (!behaviour.destroyed)
			{
				MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				method?.Invoke(behaviour, args);
			}
		}
	}

	public enum RuntimePlatform
	{
		LinuxPlayer
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static bool isPlaying
		{
			get { return true; }
		}

		// PERSISTENT_DATA_PATH is the stand-in's setting for the folder the engine gives a game.
		public static string persistentDataPath
		{
			get { return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d"); }
		}

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		// Settable here, so that a test can take the device off the network.
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void Quit()
		{
			Engine.SendToAll("OnApplicationQuit");
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return 1920; }
		}

		public static int height
		{
			get { return 1080; }
		}

		public static float dpi
		{
			get { return 96; }
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel
		{
			get { return Environment.MachineName; }
		}
	}

	public static class Debug
	{
		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}
	}

	public static class Mathf
	{
		public static float Sqrt(float f)
		{
			return (float)Math.Sqrt(f);
		}

		public static float Pow(float f, float p)
		{
			return (float)Math.Pow(f, p);
		}
	}

	/// <summary>
	/// Public fields, enums as numbers; text that does not parse throws ArgumentException, as in
	/// the engine.
	/// </summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson(object obj)
		{
			return JsonSerializer.Serialize(obj, obj.GetType(), options);
		}

		public static T FromJson<T>(string json)
		{
			try
			{
				return JsonSerializer.Deserialize<T>(json, options);
			}
			catch (JsonException e)
			{
				throw new ArgumentException(e.Message, e);
			}
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}
}
