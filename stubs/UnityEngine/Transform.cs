// Stand-in for the Unity engine (a host program that can't be had here): the transform hierarchy and its maths.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { Check(); return m_localPosition; } set { Check(); m_localPosition = value; } }
		public Quaternion localRotation { get { Check(); return m_localRotation; } set { Check(); m_localRotation = value; } }
		public Vector3 localScale { get { Check(); return m_localScale; } set { Check(); m_localScale = value; } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Check();
				Matrix4x4 m = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
				return m_parent != null ? m_parent.localToWorldMatrix * m : m;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position
		{
			get { Check(); return m_parent != null ? m_parent.TransformPoint(m_localPosition) : m_localPosition; }
			set { Check(); m_localPosition = m_parent != null ? m_parent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { Check(); return m_parent != null ? m_parent.rotation * m_localRotation : m_localRotation; }
			set { Check(); m_localRotation = m_parent != null ? Quaternion.Inverse(m_parent.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			// Multiplies parent and local scale axis by axis and ignores rotation in this stub.
			// Unity derives lossyScale from the world matrix, so the two differ under a rotated
			// parent with non-uniform scale.
			get { Check(); return m_parent != null ? Vector3.Scale(m_parent.lossyScale, m_localScale) : m_localScale; }
		}
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
		public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		public Vector3 TransformVector(Vector3 v) { return localToWorldMatrix.MultiplyVector(v); }
		public Vector3 InverseTransformVector(Vector3 v) { return worldToLocalMatrix.MultiplyVector(v); }

		public void Translate(Vector3 translation) { position += TransformDirection(translation); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

		public Transform parent
		{
			get { Check(); return m_parent; }
			set { SetParent(value, true); }
		}
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Check();
			if (p != null) p.Check();
			if (p == m_parent) return;
			for (Transform t = p; t != null; t = t.m_parent)
				if (t == this) { Debug.EngineLog(LogType.Error, "Can't make a transform a child of itself"); return; }
			GameObject go = m_gameObject;
			bool wasActive = go.ActiveInHierarchy;
			List<GameObject> was = wasActive ? Engine.ActiveSubtree(go) : null;
			Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
			SceneManagement.SceneData scene = Engine.SceneOf(go);
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = p;
			if (p != null) { p.m_children.Add(this); Engine.SetAsset(go, p.m_gameObject.m_isAsset); }
			else go.m_scene = scene;
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				if (p != null)
				{
					Vector3 ps = p.lossyScale;
					m_localScale = new Vector3(ps.x != 0f ? ws.x / ps.x : ws.x, ps.y != 0f ? ws.y / ps.y : ws.y, ps.z != 0f ? ws.z / ps.z : ws.z);
				}
				else m_localScale = ws;
			}
			bool nowActive = go.ActiveInHierarchy;
			if (wasActive && !nowActive) Engine.Deactivate(was);
			else if (!wasActive && nowActive) Engine.Activate(go);
		}

		public Transform root { get { Check(); Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { Check(); return m_children.Count; } }
		public Transform GetChild(int index)
		{
			Check();
			if (index < 0 || index >= m_children.Count) throw new UnityException("Transform child out of bounds");
			return m_children[index];
		}
		public Transform Find(string name)
		{
			Check();
			Transform cur = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				if (part == "..") next = cur.m_parent;
				else foreach (Transform c in cur.m_children) if (c.m_gameObject.m_name == part) { next = c; break; }
				if (next == null) return null;
				cur = next;
			}
			return cur;
		}
		public Transform FindChild(string name) { return Find(name); }
		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.m_parent) if (t == p) return true;
			return false;
		}
		/// <summary>
		/// A root always gives 0 in this stub, unlike Unity, which returns the root's index among
		/// the scene's root objects.
		/// </summary>
		public int GetSiblingIndex() { Check(); return m_parent != null ? m_parent.m_children.IndexOf(this) : 0; }
		public void SetSiblingIndex(int index)
		{
			Check();
			// Reordering a root does nothing in this stub, unlike Unity, which moves it among the
			// scene's root objects.
			if (m_parent == null) return;
			m_parent.m_children.Remove(this);
			m_parent.m_children.Insert(Math.Max(0, Math.Min(index, m_parent.m_children.Count)), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void DetachChildren() { foreach (Transform c in m_children.ToArray()) c.SetParent(null, true); }
		public IEnumerator GetEnumerator() { Check(); return m_children.ToArray().GetEnumerator(); }
	}
}
