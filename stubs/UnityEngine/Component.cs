// Stands in for the engine's Component and Behaviour: parts of a GameObject, reached through it.
using System;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject
		{
			get { return _gameObject; }
		}

		public Transform transform
		{
			get { return _gameObject.transform; }
		}

		public override string name
		{
			get { return _gameObject.name; }
			set { _gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return _gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type pType)
		{
			return _gameObject.GetComponent(pType);
		}

		public T[] GetComponents<T>()
		{
			return _gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return _gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return _gameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool pIncludeInactive)
		{
			return _gameObject.GetComponentsInChildren<T>(pIncludeInactive);
		}

		public void SendMessage(string pMethodName, object pValue = null, SendMessageOptions pOptions = SendMessageOptions.RequireReceiver)
		{
			_gameObject.SendMessage(pMethodName, pValue, pOptions);
		}

		public void SendMessage(string pMethodName, SendMessageOptions pOptions)
		{
			_gameObject.SendMessage(pMethodName, null, pOptions);
		}

		public bool CompareTag(string pTag)
		{
			// A tag that is not defined just compares unequal here, where the engine reports it as
			// an error.
			return _gameObject.tag == pTag;
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				Engine.OnEnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_Enabled && !_destroyed && _gameObject.activeInHierarchy; }
		}
	}
}
