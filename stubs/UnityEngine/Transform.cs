// Stand-in of the Unity engine's Transform and RectTransform: hierarchy and local/world math.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTr;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		internal Vector3 vLocalPosition = Vector3.zero;
		Quaternion qLocalRotation = Quaternion.identity;
		Vector3 vLocalScale = Vector3.one;

		internal void TakeOver(Transform old)
		{
			go = old.go;
			parentTr = old.parentTr;
			children = old.children;
			foreach (Transform child in children) child.parentTr = this;
			if (parentTr != null) parentTr.children[parentTr.children.IndexOf(old)] = this;
			localPosition = old.localPosition;
			qLocalRotation = old.qLocalRotation;
			vLocalScale = old.vLocalScale;
		}

		public virtual Vector3 localPosition { get { return vLocalPosition; } set { vLocalPosition = value; } }
		public Quaternion localRotation { get { return qLocalRotation; } set { qLocalRotation = value; } }
		public Vector3 localScale { get { return vLocalScale; } set { vLocalScale = value; } }

		public Transform parent { get { return parentTr; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int iIndex) { return children[iIndex]; }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		public void SetParent(Transform newParent, bool bWorldPositionStays)
		{
			for (Transform tr = newParent; tr != null; tr = tr.parentTr) if (tr == this) return;
			Vector3 vPos = position, vScale = lossyScale;
			Quaternion qRot = rotation;
			bool bWas = go.activeInHierarchy;
			if (parentTr != null) parentTr.children.Remove(this);
			parentTr = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (bWorldPositionStays)
			{
				position = vPos;
				rotation = qRot;
				Vector3 vParentScale = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(Div(vScale.x, vParentScale.x), Div(vScale.y, vParentScale.y), Div(vScale.z, vParentScale.z));
			}
			bool bNow = go.activeInHierarchy;
			if (bNow && !bWas) EngineHost.Activate(go);
			else if (bWas && !bNow) EngineHost.Deactivate(go);
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		// Direct children by name; "a/b" walks down.
		public Transform Find(string strName)
		{
			Transform tr = this;
			foreach (string strPart in strName.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in tr.children) if (child.name == strPart) { found = child; break; }
				if (found == null) return null;
				tr = found;
			}
			return tr;
		}

		internal IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return go;
			foreach (Transform child in children.ToArray())
				foreach (GameObject g in child.SelfAndDescendants()) yield return g;
		}

		public Vector3 position
		{
			get { return parentTr == null ? localPosition : parentTr.TransformPoint(localPosition); }
			set { localPosition = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTr == null ? qLocalRotation : parentTr.rotation * qLocalRotation; }
			set { qLocalRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
		}
		public Vector3 lossyScale { get { return parentTr == null ? vLocalScale : Vector3.Scale(parentTr.lossyScale, vLocalScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return qLocalRotation.eulerAngles; } set { qLocalRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = qLocalRotation * Vector3.Scale(vLocalScale, p) + localPosition;
			return parentTr == null ? v : parentTr.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = parentTr == null ? p : parentTr.InverseTransformPoint(p);
			v = Quaternion.Inverse(qLocalRotation) * (v - localPosition);
			return new Vector3(Div(v.x, vLocalScale.x), Div(v.y, vLocalScale.y), Div(v.z, vLocalScale.z));
		}

		public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }
		public void LookAt(Vector3 target, Vector3 worldUp)
		{
			Vector3 dir = target - position;
			if (dir.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(dir, worldUp);
		}
	}

	// A RectTransform's pivot sits at its anchor point inside the parent's rect, moved by
	// anchoredPosition; its own rect is sizeDelta plus the anchors' share of the parent's size.
	public class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		Rect ParentRect() { return parentTr is RectTransform rt ? rt.rect : new Rect(0f, 0f, 0f, 0f); }

		public Rect rect
		{
			get
			{
				Rect parentRect = ParentRect();
				float fW = sizeDelta.x + (anchorMax.x - anchorMin.x) * parentRect.width;
				float fH = sizeDelta.y + (anchorMax.y - anchorMin.y) * parentRect.height;
				return new Rect(-pivot.x * fW, -pivot.y * fH, fW, fH);
			}
		}

		Vector2 AnchorPoint()
		{
			Rect r = ParentRect();
			return new Vector2(r.x + Mathf.Lerp(anchorMin.x, anchorMax.x, pivot.x) * r.width,
				r.y + Mathf.Lerp(anchorMin.y, anchorMax.y, pivot.y) * r.height);
		}

		public override Vector3 localPosition
		{
			get { Vector2 p = AnchorPoint() + anchoredPosition; return new Vector3(p.x, p.y, vLocalPosition.z); }
			set { anchoredPosition = new Vector2(value.x, value.y) - AnchorPoint(); vLocalPosition = value; }
		}
	}
}
