// Stands in for the engine's coroutine handles and the instructions a coroutine yields.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal string _name;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal object _wait;
		internal int _frame;
		internal bool _atEndOfFrame;
		internal float _resumeAt;
		internal bool _done;
	}

	/// <summary>Resumes the coroutine once this many seconds of scaled time have passed.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;

		public WaitForSeconds(float pSeconds)
		{
			_seconds = pSeconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public virtual bool isDone
		{
			get { return true; }
		}
	}
}
