// Stand-in for the Unity engine: the coroutine types (Coroutine, YieldInstruction and the waits a coroutine may yield).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	/// A running coroutine: a stack of enumerators (nested IEnumerators) and what the top one waits for.
	public sealed partial class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner_;
		internal readonly IEnumerator root_;
		internal readonly string method_;
		readonly Stack<IEnumerator> stack_ = new Stack<IEnumerator>();
		internal object wait_;			//!< what the coroutine waits for (null: the next frame)
		internal int wait_frame_;		//!< frame in which it yielded
		internal float wait_until_;		//!< end of a WaitForSeconds, in Time.time
		internal bool done_;
		readonly List<Coroutine> waiters_ = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			owner_ = owner;
			root_ = routine;
			method_ = method;
			stack_.Push(routine);
		}

		internal void Stop()
		{
			if (done_) return;
			done_ = true;
			owner_.coroutines_.Remove(this);
		}

		void Finish()
		{
			Stop();
			foreach (var w in waiters_.ToArray())
				if (!w.done_ && w.wait_ == this) w.Advance();
			waiters_.Clear();
		}

		/// Whether the wait is over, in the normal pass (end_of_frame false) or the end-of-frame pass.
		internal bool Ready(bool end_of_frame)
		{
			if (done_) return false;
			if (wait_ is WaitForEndOfFrame) return end_of_frame;
			if (end_of_frame) return false;
			if (wait_ is WaitForSeconds) return Time.frameCount > wait_frame_ && Time.time >= wait_until_;
			if (wait_ is CustomYieldInstruction c) return !c.keepWaiting;
			if (wait_ is AsyncOperation a) return a.isDone;
			if (wait_ is Coroutine co) return co.done_;
			return Time.frameCount > wait_frame_;
		}

		/// Runs the coroutine on until it waits for something not yet there, or ends.
		internal void Advance()
		{
			while (!done_)
			{
				if (owner_.destroyed_) { Stop(); return; }
				var top = stack_.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e, owner_);
					Stop();
					return;
				}
				if (done_) return;
				if (!moved)
				{
					stack_.Pop();
					if (stack_.Count == 0) { Finish(); return; }
					continue;
				}
				var y = top.Current;
				wait_ = y;
				wait_frame_ = Time.frameCount;
				if (y is CustomYieldInstruction c)
				{
					if (c.keepWaiting) return;
					continue;
				}
				if (y is IEnumerator e2) { stack_.Push(e2); continue; }
				if (y is Coroutine co)
				{
					if (co.done_) continue;
					co.waiters_.Add(this);
					return;
				}
				if (y is AsyncOperation a && a.isDone) continue;
				if (y is WaitForSeconds w) wait_until_ = Time.time + w.seconds_;
				// resumed after those that waited before it, as the engine queues its waits
				EngineLoop.coroutines_.Remove(this);
				EngineLoop.coroutines_.Add(this);
				return;
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds_;
		public WaitForSeconds(float seconds) { seconds_ = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate_;
		public WaitUntil(Func<bool> predicate) { predicate_ = predicate; }
		public override bool keepWaiting { get { return !predicate_(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate_;
		public WaitWhile(Func<bool> predicate) { predicate_ = predicate; }
		public override bool keepWaiting { get { return predicate_(); } }
	}

	/// An operation that ends later (a scene load, a resource load); a coroutine may wait for it.
	public partial class AsyncOperation : YieldInstruction
	{
		bool is_done_;
		public bool isDone { get { return is_done_; } }
		public float progress { get { return is_done_ ? 1f : 0f; } }
		internal void Complete() { is_done_ = true; }
	}
}
