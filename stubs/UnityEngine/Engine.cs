// Stand-in for Unity's player loop: Awake, Start, Update, coroutines, physics, animation, OnPostRender, OnGUI and destruction, one frame per call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float wake_time;
		internal WWW waiting_www;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>What the example (playing Unity's part) drives: scenes, frames, and what the engine prints.</summary>
	public static class Engine
	{
		internal static List<Component> live = new List<Component>();
		internal static List<Object> destroy_queue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>Every line the engine prints goes through here (the console by default).</summary>
		public static Action<string> Print = Console.WriteLine;
		/// <summary>Builds scene n when the game asks for it.</summary>
		public static Action<int> LoadScene;
		public static int pending_level = -1;
		public static bool quit;

		public static void Reset(string data_path)
		{
			foreach (GameObject go in SceneObjects().ToList()) go.destroyed = true;
			live.Clear(); destroy_queue.Clear(); coroutines.Clear();
			pending_level = -1; quit = false;
			Time.time = 0;
			Application.persistentDataPath = data_path + "/data";
			Application.temporaryCachePath = data_path + "/cache";
			System.IO.Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.Directory.CreateDirectory(Application.temporaryCachePath);
			PlayerPrefs.Load();
			Input.Reset();
			AndroidJavaObject.Reset();
			GUI.color = Color.white;
			Camera.main_camera = null;
			Physics.gravity = new Vector3(0, -9.81f, 0);
		}

		public static IEnumerable<GameObject> SceneObjects()
		{
			return live.OfType<Transform>().Where(t => !t.destroyed).Select(t => t.gameObject);
		}

		internal static Type FindType(string type_name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetTypes().FirstOrDefault(x => x.Name == type_name && typeof(Component).IsAssignableFrom(x));
				if (t != null) return t;
			}
			throw new ArgumentException("no component type " + type_name);
		}

		static bool Runs(Component c)
		{
			return !c.destroyed && c.game_object.active && (!(c is Behaviour b) || b.enabled);
		}

		internal static void AwakeOnce(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			CallMessage(mb, "Awake");
		}

		/// <summary>Calls a message method by reflection when the component has it; a returned IEnumerator becomes a coroutine.</summary>
		static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		internal static bool CallMessage(Component c, string method, object arg = null)
		{
			if (!methods.TryGetValue((c.GetType(), method), out MethodInfo[] found))
				methods[(c.GetType(), method)] = found = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == method).ToArray();
			foreach (MethodInfo m in found)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length > 1 || (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg))) continue;
				object r = m.Invoke(c, ps.Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
				return true;
			}
			return false;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			Step(co);
			if (co.stack.Count > 0) coroutines.Add(co);
			return co;
		}

		/// <summary>Runs a coroutine up to its next wait.</summary>
		static void Step(Coroutine co)
		{
			while (co.stack.Count > 0)
			{
				IEnumerator e = co.stack.Peek();
				if (!e.MoveNext()) { co.stack.Pop(); continue; }
				object y = e.Current;
				if (y is WaitForSeconds w) co.wake_time = Time.time + w.seconds;
				else if (y is WWW www) co.waiting_www = www;
				else if (y is Coroutine inner) { co.stack.Push(Drain(inner)); continue; }
				else if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				return;
			}
		}

		static IEnumerator Drain(Coroutine inner)
		{
			while (coroutines.Contains(inner)) yield return null;
		}

		/// <summary>One frame of the player loop.</summary>
		public static void Frame()
		{
			Time.time += Time.deltaTime;
			AndroidJavaObject.Deliver();

			for (int i = 0; i < live.Count; i++)
				if (live[i] is MonoBehaviour mb && !mb.started && Runs(mb))
				{
					mb.started = true;
					CallMessage(mb, "Start");
				}
			foreach (Component c in live.ToArray())
				if (c is MonoBehaviour mb && mb.started && Runs(mb)) CallMessage(mb, "Update");

			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner.destroyed || !co.owner.game_object.active) { coroutines.Remove(co); continue; }
				if (co.waiting_www != null) { if (!co.waiting_www.isDone) continue; co.waiting_www = null; }
				else if (co.wake_time > Time.time) continue;
				co.wake_time = 0;
				Step(co);
				if (co.stack.Count == 0) coroutines.Remove(co);
			}

			// Physics runs here, after Update and coroutines, while in Unity the physics step and
			// FixedUpdate come before Update.
			Physics.Simulate();
			foreach (Component c in live.ToArray())
				if (c is Animation a && Runs(a)) a.Advance(Time.deltaTime);

			GUI.BeginFrame();
			Camera cam = Camera.main;
			if (cam)
				foreach (Component c in cam.game_object.components.ToArray())
					if (c is MonoBehaviour mb && mb.started && Runs(mb)) CallMessage(mb, "OnPostRender");
			foreach (Component c in live.ToArray())
				if (c is MonoBehaviour mb && mb.started && Runs(mb)) CallMessage(mb, "OnGUI");
			GUI.EndFrame();
			Input.EndFrame();

			// Objects passed to Destroy go only now, after OnGUI. Unity destroys them after the
			// current Update loop and before rendering.
			foreach (Object o in destroy_queue.ToArray()) DestroyNow(o);
			destroy_queue.Clear();

			if (pending_level >= 0 && LoadScene != null)
			{
				int level = pending_level;
				pending_level = -1;
				foreach (GameObject go in SceneObjects().ToList()) DestroyNow(go);
				LoadScene(level);
			}
		}

		/// <summary>
		/// Sends neither OnDisable nor OnDestroy, which Unity calls on the scripts it destroys.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			if (o == null || o.destroyed) return;
			o.destroyed = true;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				if (go.transform.parent_transform != null) go.transform.parent_transform.children.Remove(go.transform);
				foreach (Component c in go.components) { c.destroyed = true; live.Remove(c); }
			}
			else if (o is Component c)
			{
				c.game_object.components.Remove(c);
				live.Remove(c);
			}
		}
	}
}
