// Part of the engine stand-in: runs coroutines once a frame, after Update, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Coroutines
	{
		static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			running.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext())
				{
					Finish(c);
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				Finish(c);
				return;
			}
			var y = c.routine.Current;
			c.yieldFrame = Time.frameCount;
			if (y is WaitForSeconds wait)
				c.resumeTime = Time.time + wait.seconds;
			else if (y is IEnumerator nested && !(y is CustomYieldInstruction))
				y = Start(c.owner, nested);
			c.waitFor = y;
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			var y = c.waitFor;
			if (y is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame || c.yieldFrame >= Time.frameCount)
				return false;
			if (y is WaitForSeconds)
				return Time.time >= c.resumeTime;
			if (y is CustomYieldInstruction custom)
				return !custom.keepWaiting;
			if (y is Coroutine other)
				return other.done;
			if (y is AsyncOperation operation)
				return operation.isDone;
			// Any other yield, null included, resumes on the next frame after Update; Unity runs
			// WaitForFixedUpdate after the physics step instead.
			return true;
		}

		internal static void Run(bool endOfFrame)
		{
			foreach (var c in running.ToArray())
			{
				if (c.done)
					continue;
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
					Finish(c);
				else if (Ready(c, endOfFrame))
					Step(c);
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			running.Remove(c);
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (var c in running.ToArray())
				if (c.owner == owner && c.routine == routine)
					Finish(c);
		}

		internal static void Stop(Coroutine c)
		{
			if (c != null)
				Finish(c);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (var c in running.ToArray())
				if ((object)c.owner == owner)
					Finish(c);
		}

		internal static void Clear()
		{
			running.Clear();
		}
	}
}
