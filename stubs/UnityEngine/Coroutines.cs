// Stand-in for Unity's coroutine types (the engine is not rebuilt): what a coroutine may yield and the running
// coroutine itself, stepped by EngineHost after Update (null, WaitForSeconds, AsyncOperation, Coroutine) and at
// the end of the frame (WaitForEndOfFrame). A yielded IEnumerator runs nested.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : 0f; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> all = new List<Coroutine>();
		internal bool done;
		readonly MonoBehaviour owner;
		readonly string method;
		readonly IEnumerator routine;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		float resumeAt;
		int yieldFrame;

		Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			this.owner = owner; this.routine = routine; this.method = method;
			stack.Push(routine);
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine, method);
			all.Add(c);
			c.Step();
			return c;
		}

		// Stops the owner's coroutines started by that method name, or that routine, or all of them.
		internal static void Stop(MonoBehaviour owner, string method, IEnumerator routine)
		{
			foreach (Coroutine c in all)
				if (c.owner == (object)owner && (method == null || c.method == method) && (routine == null || c.routine == routine)) c.done = true;
		}

		// endOfFrame false: the pass after Update; true: the pass at the end of the frame.
		internal static void RunAll(bool endOfFrame)
		{
			foreach (Coroutine c in all.ToArray())
				if (!c.done && (c.wait is WaitForEndOfFrame) == endOfFrame && c.Ready()) c.Step();
			all.RemoveAll(c => c.done);
		}

		bool Ready()
		{
			if (wait is WaitForSeconds) return Time.time >= resumeAt;
			if (wait is AsyncOperation) return ((AsyncOperation)wait).done;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			return wait is WaitForEndOfFrame || Time.frameCount > yieldFrame;
		}

		// A coroutine waiting on this one goes on at once, as in Unity.
		void Finish()
		{
			done = true;
			foreach (Coroutine c in all.ToArray()) if (c.wait == this && !c.done) c.Step();
		}

		void Step()
		{
			while (!done)
			{
				if (owner.destroyed) { done = true; return; }
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { EngineHost.Exceptions++; Debug.LogError(e); done = true; return; }
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) Finish();
					continue;
				}
				wait = top.Current;
				if (wait is IEnumerator) { stack.Push((IEnumerator)wait); continue; }
				if (wait is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)wait).seconds;
				yieldFrame = Time.frameCount;
				return;
			}
		}
	}
}
