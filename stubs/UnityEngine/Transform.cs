// Stand-in for Unity's Transform: position, rotation and scale in a parent/child hierarchy.
// Setting parent keeps the world pose and re-evaluates which objects are active.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		[NonSerialized] Transform parentTr;
		Vector3 localPos = Vector3.zero, localScl = new Vector3(1f, 1f, 1f);
		Quaternion localRot = Quaternion.identity;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		/// <summary>
		/// The product of local scales ignores rotations in between, so with non-uniform scale
		/// under a rotated parent this and TransformPoint differ from Unity, which uses the full
		/// matrix chain.
		/// </summary>
		Vector3 WorldScale { get { return parentTr == null ? localScl : Mul(parentTr.WorldScale, localScl); } }
		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }

		internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Mul(WorldScale, p); }
		internal Vector3 InverseTransformPoint(Vector3 p) { return Div(Quaternion.Inverse(rotation) * (p - position), WorldScale); }

		public Vector3 position
		{
			get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
			set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTr == null ? localRot : parentTr.rotation * localRot; }
			set { localRot = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
		}

		public Vector3 forward
		{
			get { return rotation * new Vector3(0f, 0f, 1f); }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return rotation * new Vector3(1f, 0f, 0f); }
			set
			{
				// The shortest rotation taking the x axis onto value, as Unity's FromToRotation.
				Vector3 from = new Vector3(1f, 0f, 0f), to = value.normalized, axis = Vector3.Cross(from, to);
				float angle = (float)(Math.Acos(Mathf.Clamp(Vector3.Dot(from, to), -1f, 1f)) * 180.0 / Math.PI);
				if (axis.sqrMagnitude < 1e-12f) axis = new Vector3(0f, 1f, 0f);
				rotation = Quaternion.AngleAxis(angle, axis.normalized);
			}
		}

		public Transform parent
		{
			get { return parentTr; }
			set
			{
				Vector3 pos = position, scl = WorldScale;
				Quaternion rot = rotation;
				// No check stops value from being this transform or one of its descendants, unlike
				// Unity, which refuses such a parent.
				AttachTo(value);
				position = pos;
				rotation = rot;
				localScl = parentTr == null ? scl : Div(scl, parentTr.WorldScale);
				gameObject.RefreshActive();
			}
		}

		internal void AttachTo(Transform newParent)
		{
			if (parentTr != null) parentTr.children.Remove(this);
			parentTr = newParent;
			if (newParent != null) newParent.children.Add(this);
		}

		public void Rotate(Vector3 eulerAngles) { localRot = localRot * Quaternion.Euler(eulerAngles); }
	}
}
