// Stands in for the engine's MonoBehaviour: a script that gets messages, coroutines and delayed calls.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _started;

		public Coroutine StartCoroutine(IEnumerator pRoutine)
		{
			return Engine.StartCoroutine(this, pRoutine, null);
		}

		public Coroutine StartCoroutine(string pMethodName)
		{
			return StartCoroutine(pMethodName, null);
		}

		public Coroutine StartCoroutine(string pMethodName, object pValue)
		{
			var routine = (IEnumerator)Engine.CallMethod(this, pMethodName, pValue, true);
			return Engine.StartCoroutine(this, routine, pMethodName);
		}

		/// <summary>Stops the coroutines that were started by this name.</summary>
		public void StopCoroutine(string pMethodName)
		{
			Engine.StopCoroutines(this, pMethodName);
		}

		public void Invoke(string pMethodName, float pTime)
		{
			Engine.AddInvoke(this, pMethodName, pTime);
		}

		public void CancelInvoke()
		{
			Engine.CancelInvoke(this, null);
		}

		public void CancelInvoke(string pMethodName)
		{
			Engine.CancelInvoke(this, pMethodName);
		}
	}
}
