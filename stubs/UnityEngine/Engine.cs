// Part of the engine stand-in: the frame loop the host and tests drive, and the live-object registry.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> destroyAtEndOfFrame = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> destroyLater = new List<KeyValuePair<Object, float>>();

		public static void Frame()
		{
			Time.BeginFrame();
			RunStarts();
			// FixedUpdate and the physics step run once a frame over the whole frame time, and not
			// at all on a zero-time frame, never at Unity's fixed timestep.
			if (Time.deltaTime > 0f)
			{
				Send("FixedUpdate");
				Physics2D.Step(Time.deltaTime);
			}
			RunStarts();
			Send("Update");
			Invokes.Run();
			Coroutines.Run(false);
			AdvanceAnimators();
			Send("LateUpdate");
			Coroutines.Run(true);
			RunDestroys();
			SceneManager.LoadPending();
		}

		public static void Reset()
		{
			foreach (var go in GameObject.GetRootObjects())
				DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			destroyAtEndOfFrame.Clear();
			destroyLater.Clear();
			Coroutines.Clear();
			Invokes.Clear();
			Physics2D.Clear();
			SceneManager.Clear();
			Resources.Clear();
			Social.Clear();
			Time.Reset();
			Random.InitState(0);
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static IEnumerable<Object> FindActive(Type type)
		{
			foreach (var go in objects.ToArray())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (var c in go.components.ToArray())
					if (type.IsInstanceOfType(c))
						yield return c;
			}
		}

		static void RunStarts()
		{
			foreach (var mb in behaviours.ToArray())
				if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled)
				{
					mb.started = true;
					Messages.Send(mb, "Start");
				}
		}

		static void Send(string message)
		{
			foreach (var mb in behaviours.ToArray())
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
					Messages.Send(mb, message);
		}

		internal static void SendToAll(string message, params object[] args)
		{
			foreach (var mb in behaviours.ToArray())
				if (!mb.destroyed && mb.isActiveAndEnabled)
					Messages.Send(mb, message, args);
		}

		static void AdvanceAnimators()
		{
			foreach (var go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (var c in go.components)
						if (c is Animator animator && animator.isEnabled)
							animator.Update(Time.deltaTime);
		}

		internal static void ComponentAdded(Component c)
		{
			if (!c.owner.activeInHierarchy)
				return;
			if (c is MonoBehaviour mb)
				Wake(mb);
			else if (c is ParticleSystem particles)
				particles.Awake();
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				behaviours.Add(mb);
				Messages.Send(mb, "Awake");
			}
			if (mb.isEnabled && mb.owner.activeInHierarchy && !mb.destroyed)
				Messages.Send(mb, "OnEnable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.awoken || !mb.owner.activeInHierarchy)
				return;
			Messages.Send(mb, mb.isEnabled ? "OnEnable" : "OnDisable");
		}

		internal static void ChangeActive(GameObject go, Action change)
		{
			var subtree = go.Subtree();
			var before = new bool[subtree.Count];
			for (var i = 0; i < subtree.Count; i++)
				before[i] = subtree[i].activeInHierarchy;
			change();
			for (var i = 0; i < subtree.Count; i++)
			{
				var now = subtree[i].activeInHierarchy;
				if (now == before[i])
					continue;
				if (now)
					Activate(subtree[i]);
				else
					Deactivate(subtree[i]);
			}
		}

		internal static void Activate(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if (go.activeInHierarchy)
					ComponentAdded(c);
		}

		static void Deactivate(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken)
				{
					if (mb.isEnabled)
						Messages.Send(mb, "OnDisable");
					Coroutines.StopAll(mb);
				}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if ((object)obj == null)
				return;
			if (delay > 0f)
				destroyLater.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			else if (!destroyAtEndOfFrame.Contains(obj))
				destroyAtEndOfFrame.Add(obj);
		}

		static void RunDestroys()
		{
			foreach (var entry in destroyLater.ToArray())
				if (Time.time >= entry.Value)
				{
					destroyLater.Remove(entry);
					destroyAtEndOfFrame.Add(entry.Key);
				}
			var due = destroyAtEndOfFrame.ToArray();
			destroyAtEndOfFrame.Clear();
			foreach (var obj in due)
				DestroyNow(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
				return;
			// A Transform is silently skipped when destroyed on its own, where Unity logs an
			// error.
			if (obj is GameObject go)
				DestroyGameObject(go);
			else if (obj is Component c && !(c is Transform))
				DestroyComponent(c);
			else if (!(obj is Component))
				obj.destroyed = true;
		}

		static void DestroyGameObject(GameObject root)
		{
			var subtree = root.Subtree();
			foreach (var go in subtree)
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && mb.isEnabled && go.activeInHierarchy)
						Messages.Send(mb, "OnDisable");
			foreach (var go in subtree)
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken)
						Messages.Send(mb, "OnDestroy");
			foreach (var go in subtree)
			{
				foreach (var c in go.components)
					Forget(c);
				go.destroyed = true;
				objects.Remove(go);
			}
			root.transform.Attach(null);
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb && mb.awoken)
			{
				if (mb.isActiveAndEnabled)
					Messages.Send(mb, "OnDisable");
				Messages.Send(mb, "OnDestroy");
			}
			c.owner.components.Remove(c);
			Forget(c);
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				behaviours.Remove(mb);
				Coroutines.StopAll(mb);
				Invokes.Cancel(mb, null);
			}
		}

		internal static void DestroyAllExcept(Predicate<GameObject> keep)
		{
			foreach (var go in GameObject.GetRootObjects())
				if (!keep(go))
					DestroyNow(go);
		}
	}
}
