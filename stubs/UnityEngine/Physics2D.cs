// Stand-in for the Unity engine's 2D physics: polygon colliders hit by rays, and the rigid bodies and
// joints kept as data only (nothing is simulated).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Vector2 normal;
		public float distance;
		public float fraction;

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}

		public Rigidbody2D rigidbody
		{
			get { return collider != null ? collider.attachedRigidbody : null; }
		}
	}

	public static class Physics2D
	{
		/// <summary>The nearest collider (lowest z) under the ray's x,y; collider is null on a miss.</summary>
		public static RaycastHit2D GetRayIntersection(Ray ray)
		{
			return GetRayIntersection(ray, float.PositiveInfinity);
		}

		public static RaycastHit2D GetRayIntersection(Ray ray, float distance)
		{
			RaycastHit2D[] hits = GetRayIntersectionAll(ray, distance);
			return hits.Length > 0 ? hits[0] : new RaycastHit2D();
		}

		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray)
		{
			return GetRayIntersectionAll(ray, float.PositiveInfinity);
		}

		/// <summary>
		/// Every active, enabled 2D collider whose shape holds the point where the ray meets the
		/// collider's z plane, nearest first (lowest z; creation order between equals). A finite distance
		/// also drops colliders behind the ray's origin or farther than distance along it.
		/// </summary>
		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance)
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
					if (!float.IsPositiveInfinity(distance) && (t < 0f || t > distance))
					{
						continue;
					}
					Vector2 p = new Vector2(o.x + d.x * t, o.y + d.y * t);
					if (col.OverlapPoint(p))
					{
						RaycastHit2D hit = new RaycastHit2D();
						hit.collider = col;
						hit.point = p;
						hit.distance = t;
						hit.fraction = float.IsPositiveInfinity(distance) || distance == 0f ? 0f : t / distance;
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
		public bool isTrigger;

		public Rigidbody2D attachedRigidbody
		{
			get { return GetComponent<Rigidbody2D>(); }
		}

		/// <summary>World-space box around the collider.</summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		/// <summary>Whether the world point (x,y) lies inside the collider's shape.</summary>
		public virtual bool OverlapPoint(Vector2 point)
		{
			return false;
		}
	}

	/// <summary>One or more closed paths of points in the object's local space.</summary>
	public class PolygonCollider2D : Collider2D
	{
		Vector2[][] paths = new Vector2[][] { new Vector2[0] };

		/// <summary>The first path, copied in and out.</summary>
		public Vector2[] points
		{
			get { return GetPath(0); }
			set { SetPath(0, value); }
		}

		public int pathCount
		{
			get { return paths.Length; }
			set
			{
				int n = Mathf.Max(0, value);
				Vector2[][] np = new Vector2[n][];
				for (int i = 0; i < n; i++)
				{
					np[i] = i < paths.Length ? paths[i] : new Vector2[0];
				}
				paths = np;
			}
		}

		public Vector2[] GetPath(int index)
		{
			if (index < 0 || index >= paths.Length)
			{
				return new Vector2[0];
			}
			return (Vector2[])paths[index].Clone();
		}

		public void SetPath(int index, Vector2[] points)
		{
			if (index >= paths.Length)
			{
				pathCount = index + 1;
			}
			paths[index] = points == null ? new Vector2[0] : (Vector2[])points.Clone();
		}

		public int GetTotalPointCount()
		{
			int n = 0;
			foreach (Vector2[] p in paths)
			{
				n += p.Length;
			}
			return n;
		}

		public override Bounds bounds
		{
			get
			{
				Transform t = transform;
				bool any = false;
				float minX = 0f, minY = 0f, maxX = 0f, maxY = 0f;
				foreach (Vector2[] path in paths)
				{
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
				}
				if (!any)
				{
					return new Bounds(t.position, Vector3.zero);
				}
				return new Bounds(new Vector3((minX + maxX) / 2f, (minY + maxY) / 2f, t.position.z), new Vector3(maxX - minX, maxY - minY, 0f));
			}
		}

		/// <summary>Even-odd test over all paths, so a path inside another makes a hole.</summary>
		public override bool OverlapPoint(Vector2 point)
		{
			Transform t = transform;
			bool inside = false;
			foreach (Vector2[] path in paths)
			{
				int n = path.Length;
				if (n < 3)
				{
					continue;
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
		public float mass = 1f;
		public float gravityScale = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public Vector2 velocity;
		public float angularVelocity;
		public bool simulated = true;
		public bool freezeRotation;

		public bool isKinematic
		{
			get { return bodyType == RigidbodyType2D.Kinematic; }
			set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}
	}

	public struct JointMotor2D
	{
		public float motorSpeed;
		public float maxMotorTorque;
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		public bool enableCollision;
		public float breakForce = float.PositiveInfinity;
		public float breakTorque = float.PositiveInfinity;

		public Rigidbody2D attachedRigidbody
		{
			get { return GetComponent<Rigidbody2D>(); }
		}
	}

	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor;
		public Vector2 connectedAnchor;
		public bool autoConfigureConnectedAnchor = true;
	}

	public class HingeJoint2D : AnchoredJoint2D
	{
		public bool useMotor;
		public bool useLimits;
		public JointMotor2D motor;
	}

	public class TargetJoint2D : Joint2D
	{
		public Vector2 anchor;
		public Vector2 target;
		public bool autoConfigureTarget = true;
		public float maxForce = 1000f;
		public float dampingRatio = 1f;
		public float frequency = 5f;
	}
}
