// Stand-in for the Unity engine's 2D physics: polygon colliders hit by rays, and the rigid bodies and
// joints kept as data only (nothing is simulated).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		/// <summary>The nearest collider (lowest z) under the ray's x,y; collider is null on a miss.</summary>
		public static RaycastHit2D GetRayIntersection(Ray ray)
		{
			RaycastHit2D[] hits = GetRayIntersectionAll(ray);
			return hits.Length > 0 ? hits[0] : new RaycastHit2D();
		}

		/// <summary>
		/// Every active, enabled 2D collider whose shape holds the point where the ray meets the
		/// collider's z plane, nearest first (lowest z; creation order between equals).
		/// </summary>
		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			Vector3 o = ray.origin;
			Vector3 d = ray.direction;
			foreach (GameObject go in Engine.SceneObjects)
			{
				if (go == null || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Collider2D col in go.GetComponents<Collider2D>())
				{
					if (col == null || !col.enabled)
					{
						continue;
					}
					float z = col.transform.position.z;
					float t = 0f;
					if (d.z != 0f)
					{
						t = (z - o.z) / d.z;
					}
					else if (z != o.z)
					{
						continue;
					}
					Vector2 p = new Vector2(o.x + d.x * t, o.y + d.y * t);
					if (col.OverlapPoint(p))
					{
						RaycastHit2D hit = new RaycastHit2D();
						hit.collider = col;
						hits.Add(hit);
					}
				}
			}
			// List.Sort is not stable, so equal z keeps creation order through the index.
			List<KeyValuePair<int, RaycastHit2D>> order = new List<KeyValuePair<int, RaycastHit2D>>();
			for (int i = 0; i < hits.Count; i++)
			{
				order.Add(new KeyValuePair<int, RaycastHit2D>(i, hits[i]));
			}
			order.Sort((a, b) =>
			{
				int c = a.Value.collider.transform.position.z.CompareTo(b.Value.collider.transform.position.z);
				return c != 0 ? c : a.Key.CompareTo(b.Key);
			});
			RaycastHit2D[] result = new RaycastHit2D[order.Count];
			for (int i = 0; i < order.Count; i++)
			{
				result[i] = order[i].Value;
			}
			return result;
		}
	}

	public class Collider2D : Behaviour
	{
		/// <summary>Whether the world point (x,y) lies inside the collider's shape.</summary>
		public virtual bool OverlapPoint(Vector2 point)
		{
			return false;
		}
	}

	/// <summary>A closed path of points in the object's local space.</summary>
	public class PolygonCollider2D : Collider2D
	{
		Vector2[] path = new Vector2[0];

		/// <summary>Copied in and out.</summary>
		public Vector2[] points
		{
			get { return (Vector2[])path.Clone(); }
			set { path = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
		}

		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				bool any = false;
				float minX = 0f, minY = 0f, maxX = 0f, maxY = 0f;
				foreach (Vector2 lp in path)
				{
					Vector3 w = t.TransformPoint(new Vector3(lp.x, lp.y, 0f));
					if (!any)
					{
						minX = maxX = w.x;
						minY = maxY = w.y;
						any = true;
					}
					else
					{
						minX = Mathf.Min(minX, w.x);
						maxX = Mathf.Max(maxX, w.x);
						minY = Mathf.Min(minY, w.y);
						maxY = Mathf.Max(maxY, w.y);
					}
				}
				if (!any)
				{
					return new Bounds(t.position, Vector3.zero);
				}
				return new Bounds(new Vector3((minX + maxX) / 2f, (minY + maxY) / 2f, t.position.z), new Vector3(maxX - minX, maxY - minY, 0f));
			}
		}

		/// <summary>Even-odd test over the path.</summary>
		public override bool OverlapPoint(Vector2 point)
		{
			Transform t = transform;
			bool inside = false;
			int n = path.Length;
			if (n < 3)
			{
				return false;
			}
			Vector3[] w = new Vector3[n];
			for (int i = 0; i < n; i++)
			{
				w[i] = t.TransformPoint(new Vector3(path[i].x, path[i].y, 0f));
			}
			for (int i = 0, j = n - 1; i < n; j = i++)
			{
				if ((w[i].y > point.y) != (w[j].y > point.y))
				{
					float x = w[j].x + (point.y - w[j].y) * (w[i].x - w[j].x) / (w[i].y - w[j].y);
					if (point.x < x)
					{
						inside = !inside;
					}
				}
			}
			return inside;
		}
	}

	public enum RigidbodyType2D
	{
		Dynamic = 0,
		Kinematic = 1,
		Static = 2
	}

	/// <summary>Data only: no forces, velocities or collisions are simulated.</summary>
	public class Rigidbody2D : Component
	{
		public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;

		public bool isKinematic
		{
			get { return bodyType == RigidbodyType2D.Kinematic; }
			set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}
	}

	public struct JointMotor2D
	{
	}

	public class Joint2D : Behaviour
	{
	}

	public class AnchoredJoint2D : Joint2D
	{
	}

	public class HingeJoint2D : AnchoredJoint2D
	{
	}

	public class TargetJoint2D : Joint2D
	{
		public Vector2 target;
		public float maxForce = 1000f;
	}
}
