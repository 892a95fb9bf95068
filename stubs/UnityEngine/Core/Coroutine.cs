// Stand-in for Unity's coroutine types (Unity 4): what a coroutine may yield.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
		internal virtual bool KeepWaiting
		{
			get { return false; }
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float resumeAt;
		internal int steppedFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			this.owner = owner;
			this.method = method;
			stack.Push(routine);
		}

		internal override bool KeepWaiting
		{
			get { return !done; }
		}
	}
}
