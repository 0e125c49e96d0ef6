// Stands in for the engine's Transform: the position, rotation and scale hierarchy of GameObjects.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps only local position, rotation and scale and works out world values from the parent
	/// chain on each read; unlike Unity's Transform, it has no eulerAngles, up, right, Translate or
	/// LookAt.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		[SerializeField]
		private Vector3 m_LocalPosition = Vector3.zero;
		[SerializeField]
		private Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField]
		private Vector3 m_LocalScale = Vector3.one;
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				var local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return _parent == null ? local : _parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return localToWorldMatrix.inverse; }
		}

		public Vector3 position
		{
			get { return _parent == null ? m_LocalPosition : _parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? m_LocalRotation : _parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		/// <summary>
		/// Multiplies the local scales down the chain and ignores rotation, while Unity takes lossy
		/// scale from the rotated world matrix, so the two differ under a rotated, non-uniformly
		/// scaled parent.
		/// </summary>
		public Vector3 lossyScale
		{
			get { return _parent == null ? m_LocalScale : Vector3.Scale(_parent.lossyScale, m_LocalScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform pParent, bool pWorldPositionStays = true)
		{
			if (pParent == _parent)
				return;
			Vector3 worldPosition = position, worldScale = lossyScale;
			Quaternion worldRotation = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if (_parent != null)
				_parent._children.Remove(this);
			_parent = pParent;
			if (pParent != null)
				pParent._children.Add(this);
			if (pWorldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				var parentScale = pParent == null ? Vector3.one : pParent.lossyScale;
				m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			Engine.OnActiveChanged(gameObject, wasActive);
		}

		private static float Divide(float pA, float pB)
		{
			return pB == 0f ? pA : pA / pB;
		}

		public Transform root
		{
			get { return _parent == null ? this : _parent.root; }
		}

		public int childCount
		{
			get { return _children.Count; }
		}

		public int GetChildCount()
		{
			return _children.Count;
		}

		public Transform GetChild(int pIndex)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException, where Unity
			// throws a UnityException.
			return _children[pIndex];
		}

		public IEnumerator GetEnumerator()
		{
			return _children.ToArray().GetEnumerator();
		}

		/// <summary>Finds a descendant by a path of child names ("a/b").</summary>
		public Transform Find(string pName)
		{
			var t = this;
			foreach (var part in pName.Split('/'))
			{
				t = t._children.Find(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public Vector3 TransformPoint(Vector3 pPoint)
		{
			return localToWorldMatrix.MultiplyPoint3x4(pPoint);
		}

		public Vector3 InverseTransformPoint(Vector3 pPoint)
		{
			return worldToLocalMatrix.MultiplyPoint3x4(pPoint);
		}

		/// <summary>Turns the object about an axis of its own (degrees).</summary>
		public void Rotate(Vector3 pAxis, float pAngle)
		{
			m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(pAngle, pAxis);
		}
	}
}
