// Stands in for UnityEngine.Collider and its Box/Capsule/Mesh kinds. Nothing is simulated: each collider is a box
// in its transform's local space (BoxCollider: center/size; CapsuleCollider: radius/height along its axis;
// MeshCollider: the unit box of a default mesh), which the Physics stand-in tests rays and spheres against.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial sharedMaterial;
		public PhysicMaterial material { get => sharedMaterial; set => sharedMaterial = value; }

		/// <summary>The box in local space that stands for the shape.</summary>
		internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);

		public Rigidbody attachedRigidbody => gameObject != null ? gameObject.GetComponentInParent<Rigidbody>() : null;

		/// <summary>World axis-aligned box around the shape's corners.</summary>
		public Bounds bounds
		{
			get
			{
				Bounds lb = LocalBox;
				Vector3 c = transform.TransformPoint(lb.center);
				Bounds b = new Bounds(c, Vector3.zero);
				Vector3 e = lb.extents;
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(lb.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return b;
			}
		}

		public Vector3 ClosestPoint(Vector3 position)
		{
			Vector3 lp = transform.InverseTransformPoint(position);
			return transform.TransformPoint(LocalBox.ClosestPoint(lp));
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
			Cast(ray, 0f, maxDistance, out hitInfo) && hitInfo.distance > 0f;

		/// <summary>Sweeps a sphere of radius along the ray against the local box (grown by the radius).</summary>
		internal bool Cast(Ray ray, float radius, float maxDistance, out RaycastHit hit)
		{
			hit = default;
			Transform t = transform;
			Vector3 s = t.lossyScale;
			Vector3 lo = t.InverseTransformPoint(ray.origin);
			Vector3 ld = t.InverseTransformPoint(ray.origin + ray.direction) - lo;
			Bounds box = LocalBox;
			if (radius > 0f)
				box.extents += new Vector3(radius / Nz(s.x), radius / Nz(s.y), radius / Nz(s.z));
			float len = ld.magnitude;
			if (len < 1e-12f || !box.IntersectRay(new Ray(lo, ld), out float d, out Vector3 ln)) return false;
			float dist = d / len;
			if (dist > maxDistance) return false;
			hit.m_Collider = this;
			hit.distance = dist;
			hit.point = ray.GetPoint(dist);
			if (radius > 0f) hit.point -= radius * ray.direction;
			Vector3 wn = t.rotation * new Vector3(ln.x / Nz(s.x), ln.y / Nz(s.y), ln.z / Nz(s.z));
			hit.normal = dist == 0f ? -ray.direction : wn.normalized;
			return true;
		}
		static float Nz(float f) => Math.Abs(f) < 1e-6f ? 1e-6f : Math.Abs(f);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Bounds LocalBox => new Bounds(center, size);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Bounds LocalBox => new Bounds(center, Vector3.one * (radius * 2f));
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>0 = X, 1 = Y, 2 = Z.</summary>
		public int direction = 1;
		internal override Bounds LocalBox
		{
			get
			{
				Vector3 size = Vector3.one * (radius * 2f);
				size[direction] = Math.Max(height, radius * 2f);
				return new Bounds(center, size);
			}
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;
	}
}
