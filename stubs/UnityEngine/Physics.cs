// Stand-in of the Unity engine's physics queries: colliders, LayerMask, Physics.Raycast against boxes.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public struct LayerMask
	{
		static readonly string[] astrLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "ScrollRectWindowUI" };

		public static int NameToLayer(string strName) { return Array.IndexOf(astrLayers, strName); }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float fMaxDistance, int iLayerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, fMaxDistance, iLayerMask);
		}

		// The nearest enabled BoxCollider of an active object on a layer in the mask; the ray is taken
		// into each box's local space, where the box is axis-aligned (slab test).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float fMaxDistance, int iLayerMask)
		{
			hitInfo = new RaycastHit();
			float fBest = float.MaxValue;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				if (!box.enabled || (iLayerMask & (1 << box.gameObject.layer)) == 0) continue;
				Transform tr = box.transform;
				Vector3 o = tr.InverseTransformPoint(ray.origin);
				Vector3 d = tr.InverseTransformPoint(ray.origin + ray.direction) - o;
				Vector3 vMin = box.center - box.size * 0.5f, vMax = box.center + box.size * 0.5f;
				float tNear = 0f, tFar = fMaxDistance;
				bool bHit = true;
				for (int i = 0; i < 3 && bHit; i++)
				{
					if (Math.Abs(d[i]) < 1e-12f)
					{
						bHit = o[i] >= vMin[i] && o[i] <= vMax[i];
						continue;
					}
					float t1 = (vMin[i] - o[i]) / d[i], t2 = (vMax[i] - o[i]) / d[i];
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > tNear) tNear = t1;
					if (t2 < tFar) tFar = t2;
					bHit = tNear <= tFar;
				}
				// As in Unity, a box the ray starts inside is not hit.
				bool bInside = o.x > vMin.x && o.x < vMax.x && o.y > vMin.y && o.y < vMax.y && o.z > vMin.z && o.z < vMax.z;
				if (!bHit || bInside || tNear >= fBest) continue;
				fBest = tNear;
				hitInfo.collider = box;
				hitInfo.distance = tNear;
				hitInfo.point = ray.GetPoint(tNear);
			}
			return hitInfo.collider != null;
		}
	}
}
