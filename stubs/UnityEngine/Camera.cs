// Stand-in for Unity's Camera: its projection (from fieldOfView or orthographicSize, the screen's
// aspect and the clip planes, until a script sets one), its view matrix, and the screen and
// viewport conversions that follow from its pose. Nothing is rendered.
using System;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f;
		public bool orthographic;
		Matrix4x4? customProjection;

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (customProjection.HasValue) return customProjection.Value;
				float aspect = (float)Screen.width / Screen.height;
				return orthographic
					? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane)
					: Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
			set { customProjection = value; }
		}

		public void ResetProjectionMatrix() { customProjection = null; }

		// Camera space looks down -z, as OpenGL's does.
		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1f, 1f, 1f)).inverse; }
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 view = worldToCameraMatrix.MultiplyPoint(position);
			Vector3 ndc = projectionMatrix.MultiplyPoint(view);
			return new Vector3((ndc.x + 1f) / 2f, (ndc.y + 1f) / 2f, -view.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Matrix4x4 inv = (projectionMatrix * worldToCameraMatrix).inverse;
			float x = position.x / Screen.width * 2f - 1f, y = position.y / Screen.height * 2f - 1f;
			Vector3 near = inv.MultiplyPoint(new Vector3(x, y, -1f)), far = inv.MultiplyPoint(new Vector3(x, y, 1f));
			return new Ray(near, far - near);
		}
	}

	public class Collider : Behaviour
	{
		public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = new Vector3(1f, 1f, 1f);

		// A slab test in the object's own space, where the box is axis-aligned.
		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float tMin = 0f, tMax = float.MaxValue;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { size.x / 2f, size.y / 2f, size.z / 2f };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (Math.Abs(os[i]) > half[i]) return false;
					continue;
				}
				float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
				if (tMin > tMax) return false;
			}
			Vector3 hit = transform.TransformPoint(o + d * tMin + center);
			hitInfo.distance = Vector3.Distance(ray.origin, hit);
			return hitInfo.distance <= distance;
		}
	}

	public struct RaycastHit
	{
		public float distance;
	}
}
