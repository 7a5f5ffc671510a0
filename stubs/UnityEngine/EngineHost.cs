// Stand-in of the Unity engine's player loop: object life cycle, messages, coroutines, Invoke, frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float fSeconds;
		public WaitForSeconds(float fSeconds) { this.fSeconds = fSeconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double dResumeTime;
		internal int iYieldFrame;
		internal bool bYieldedAtEndOfFrame, bDone;
	}

	public static class EngineHost
	{
		static List<GameObject> lObjects = new List<GameObject>();
		static List<MonoBehaviour> lBehaviours = new List<MonoBehaviour>();
		static List<Coroutine> lCoroutines = new List<Coroutine>();
		static List<InvokeEntry> lInvokes = new List<InvokeEntry>();
		static Queue<string[]> qMessages = new Queue<string[]>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> dictMessageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static bool bInEndOfFrame;

		class InvokeEntry { public MonoBehaviour owner; public string strMethod; public double dTime; }

		public static bool bQuit;
		// Exceptions thrown by the scripts' messages; logged and passed over, as Unity does.
		public static List<Exception> Exceptions = new List<Exception>();

		public static IEnumerable<GameObject> AllObjects { get { return lObjects.Where(go => !go.bDestroyed).ToArray(); } }

		public static void Step(float fDeltaTime)
		{
			// Time moves by the delta handed to Step, not by elapsed real time as in Unity's
			// player loop.
			Time.Advance(fDeltaTime);
			Input.BeginFrame();
			lock (qMessages)
			{
				while (qMessages.Count > 0)
				{
					string[] msg = qMessages.Dequeue();
					GameObject target = GameObject.Find(msg[0]);
					if (target == null) Debug.Log("UnitySendMessage: no object named " + msg[0]);
					else target.SendMessage(msg[1], msg[2]);
				}
			}

			bool bStarted = true;
			while (bStarted)
			{
				bStarted = false;
				foreach (MonoBehaviour mb in lBehaviours.ToArray())
				{
					if (mb.bStarted || !Runs(mb)) continue;
					mb.bStarted = bStarted = true;
					Call(mb, "Start");
				}
			}
			// No FixedUpdate or physics step runs in this frame, unlike Unity, which calls
			// FixedUpdate at a fixed timestep before Update.
			foreach (MonoBehaviour mb in lBehaviours.ToArray()) if (mb.bStarted && Runs(mb)) Call(mb, "Update");
			RunInvokes();
			RunCoroutines();
			foreach (MonoBehaviour mb in lBehaviours.ToArray()) if (mb.bStarted && Runs(mb)) Call(mb, "LateUpdate");
			// Only the OnPreRender and OnPostRender messages are sent, back to back, with nothing
			// drawn between them, while Unity renders the camera's view in between.
			foreach (Camera cam in Object.FindObjectsOfType<Camera>())
			{
				if (!cam.enabled) continue;
				foreach (MonoBehaviour mb in cam.GetComponents<MonoBehaviour>()) if (Runs(mb)) Call(mb, "OnPreRender");
				foreach (MonoBehaviour mb in cam.GetComponents<MonoBehaviour>()) if (Runs(mb)) Call(mb, "OnPostRender");
			}
			GUI.BeginPass();
			// OnGUI runs once a frame here, in a single GUI pass, while Unity calls it at least
			// twice a frame, for layout and repaint, and again for each input event.
			foreach (MonoBehaviour mb in lBehaviours.ToArray()) if (mb.bStarted && Runs(mb)) Call(mb, "OnGUI");
			GUI.EndPass();
			bInEndOfFrame = true;
			RunCoroutines();
			bInEndOfFrame = false;
		}

		// The app sent to the background (true) and back (false), as Unity tells every script.
		public static void ApplicationPause(bool bPause)
		{
			foreach (MonoBehaviour mb in lBehaviours.ToArray()) if (Runs(mb)) CallMessage(mb, "OnApplicationPause", bPause);
		}

		public static void Shutdown()
		{
			foreach (MonoBehaviour mb in lBehaviours.ToArray()) if (!mb.bDestroyed) Call(mb, "OnApplicationQuit");
			foreach (GameObject go in lObjects.ToArray()) if (!go.bDestroyed && go.transform.parent == null) DestroyNow(go);
		}

		public static void Reset()
		{
			foreach (GameObject go in lObjects) go.bDestroyed = true;
			foreach (MonoBehaviour mb in lBehaviours) mb.bDestroyed = true;
			lObjects.Clear();
			lBehaviours.Clear();
			lCoroutines.Clear();
			lInvokes.Clear();
			lock (qMessages) qMessages.Clear();
			Exceptions.Clear();
			bQuit = false;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
		}

		public static void UnitySendMessage(string strObjectName, string strMethod, string strArg)
		{
			lock (qMessages) qMessages.Enqueue(new[] { strObjectName, strMethod, strArg });
		}

		static bool Runs(MonoBehaviour mb) { return !mb.bDestroyed && mb.enabled && mb.go.activeInHierarchy; }

		internal static void Register(GameObject go) { lObjects.Add(go); }
		internal static void Register(MonoBehaviour mb) { lBehaviours.Add(mb); }

		// ---- messages ----
		internal static MethodInfo FindMessage(Type type, string strName)
		{
			lock (dictMessageCache)
			{
				if (!dictMessageCache.TryGetValue(type, out var dict)) dictMessageCache[type] = dict = new Dictionary<string, MethodInfo>();
				if (dict.TryGetValue(strName, out MethodInfo method)) return method;
				for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == strName && m.GetParameters().Length <= 1);
				return dict[strName] = method;
			}
		}

		static void Call(MonoBehaviour mb, string strName) { CallMessage(mb, strName, null); }

		internal static bool CallMessage(MonoBehaviour mb, string strName, object value)
		{
			MethodInfo method = FindMessage(mb.GetType(), strName);
			if (method == null) return false;
			try
			{
				object result = method.Invoke(mb, method.GetParameters().Length == 1 ? new[] { value } : null);
				if (result is IEnumerator routine) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			return true;
		}

		static void LogException(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogError(e.ToString());
		}

		// ---- life cycle ----
		internal static void Activate(GameObject root)
		{
			foreach (GameObject go in root.transform.SelfAndDescendants().ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) if (go.activeInHierarchy) ActivateComponent(c);
			}
		}

		internal static void ActivateComponent(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.bDestroyed) return;
			if (!mb.bAwoken) { mb.bAwoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.bOnEnableSent && mb.go.activeInHierarchy && !mb.bDestroyed) { mb.bOnEnableSent = true; Call(mb, "OnEnable"); }
		}

		internal static void Deactivate(GameObject root)
		{
			foreach (GameObject go in root.transform.SelfAndDescendants().ToArray())
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is MonoBehaviour mb)) continue;
					StopCoroutines(mb, co => true);
					if (mb.bOnEnableSent) { mb.bOnEnableSent = false; Call(mb, "OnDisable"); }
				}
		}

		internal static void EnableChanged(MonoBehaviour mb)
		{
			if (mb.enabled) ActivateComponent(mb);
			else if (mb.bOnEnableSent) { mb.bOnEnableSent = false; Call(mb, "OnDisable"); }
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.bDestroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				GameObject[] all = go.transform.SelfAndDescendants().ToArray();
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.bAwoken) Call(mb, "OnDestroy");
				foreach (GameObject g in all)
				{
					foreach (Component c in g.components) ForgetComponent(c);
					g.bDestroyed = true;
					lObjects.Remove(g);
				}
				if (go.transform.parentTr != null) go.transform.parentTr.children.Remove(go.transform);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.bOnEnableSent) { mb.bOnEnableSent = false; Call(mb, "OnDisable"); }
					if (mb.bAwoken) Call(mb, "OnDestroy");
				}
				ForgetComponent(c);
				c.go.components.Remove(c);
			}
			else if (!(obj is Component)) obj.bDestroyed = true;
		}

		static void ForgetComponent(Component c)
		{
			c.bDestroyed = true;
			if (!(c is MonoBehaviour mb)) return;
			StopCoroutines(mb, co => true);
			CancelInvoke(mb, null);
			lBehaviours.Remove(mb);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.bDestroyed || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine };
			co.stack.Push(routine);
			lCoroutines.Add(co);
			Resume(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine co in lCoroutines.ToArray())
				if (co.owner == (object)owner && match(co)) { co.bDone = true; lCoroutines.Remove(co); }
		}

		// Runs the coroutine until its next yield that waits.
		static void Resume(Coroutine co)
		{
			while (co.stack.Count > 0 && !co.bDone)
			{
				IEnumerator top = co.stack.Peek();
				bool bMore;
				try { bMore = top.MoveNext(); }
				catch (Exception e) { LogException(e); break; }
				if (co.bDone) return;
				if (!bMore) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = y;
				co.iYieldFrame = Time.frameCount;
				co.bYieldedAtEndOfFrame = bInEndOfFrame;
				if (y is WaitForSeconds w) co.dResumeTime = Time.dTime + w.fSeconds;
				return;
			}
			co.bDone = true;
			lCoroutines.Remove(co);
			// A coroutine waiting on this one goes on at once, as in Unity.
			foreach (Coroutine waiting in lCoroutines.ToArray())
				if (waiting.wait == co && !waiting.bDone) Resume(waiting);
		}

		static bool Ready(Coroutine co)
		{
			if (co.wait is WaitForEndOfFrame)
				return bInEndOfFrame && !(co.iYieldFrame == Time.frameCount && co.bYieldedAtEndOfFrame);
			if (bInEndOfFrame || co.iYieldFrame >= Time.frameCount) return false;
			if (co.wait is WaitForSeconds) return Time.dTime + 1e-6 >= co.dResumeTime;
			if (co.wait is Coroutine other) return other.bDone;
			if (co.wait is WWW www) return www.isDone;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in lCoroutines.ToArray())
				if (!co.bDone && Ready(co)) Resume(co);
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour owner, string strMethod, float fTime)
		{
			lInvokes.Add(new InvokeEntry { owner = owner, strMethod = strMethod, dTime = Time.dTime + fTime });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string strMethod)
		{
			lInvokes.RemoveAll(e => e.owner == (object)owner && (strMethod == null || e.strMethod == strMethod));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in lInvokes.ToArray())
			{
				if (!lInvokes.Contains(e) || e.dTime > Time.dTime + 1e-6) continue;
				lInvokes.Remove(e);
				if (!e.owner.bDestroyed) Call(e.owner, e.strMethod);
			}
		}
	}
}
