// Stand-in for the RageSpline asset (spline shapes): a working replacement written from its callers.
// A shape is a closed cubic Bezier through its points; RefreshMesh puts the outline into the mesh and,
// with Physics.Polygon, into a PolygonCollider2D. Only the members the scripts call are here.
using System;
using UnityEngine;

/// <summary>One point of a spline; the controls are offsets from the point (point space).</summary>
[Serializable]
public class RageSplinePoint
{
	public Vector3 point;
	public Vector3 inCtrl;
	public Vector3 outCtrl;
	public bool natural = true;

	public RageSplinePoint()
	{
	}

	public RageSplinePoint(Vector3 point, Vector3 inCtrl, Vector3 outCtrl, bool natural)
	{
		this.point = point;
		this.inCtrl = inCtrl;
		this.outCtrl = outCtrl;
		this.natural = natural;
	}
}

public class RageSpline : MonoBehaviour
{
	public enum Fill { None, Solid }
	public enum Outline { None, Loop, Free }
	public enum Corner { Default, Beak }
	public enum Physics { None, Boxed, Polygon }

	/// <summary>A vertex of the outline, in the object's local space.</summary>
	public struct RageVertex
	{
		public Vector3 position;
	}

	/// <summary>The points of the curve. Segment i runs from point i to point i+1, the last back to 0.</summary>
	[Serializable]
	public class Curve
	{
		public RageSplinePoint[] points = new RageSplinePoint[] { new RageSplinePoint(), new RageSplinePoint(new Vector3(1f, 0f, 0f), Vector3.zero, Vector3.zero, true) };
	}

	public Curve spline = new Curve();
	public int VertexDensity = 10;
	public Color fillColor1 = Color.white;
	public Corner corners = Corner.Default;
	public float antiAliasingWidth = 1f;
	public bool LockPhysicsToAppearence;
	// Settings kept for their setters; nothing here draws outlines or fills.
	[SerializeField] Color outlineColor1 = Color.black;
	[SerializeField] Fill fill = Fill.Solid;
	[SerializeField] Outline outline = Outline.Loop;
	[SerializeField] float outlineWidth = 1f;
	[SerializeField] Physics physics = Physics.None;
	[SerializeField] bool visible = true;

	// The project's own settings kept on each shape (saved in the level file).
	public float mass;
	public float friction;
	public float bounce;
	public int coll;
	public int locked;
	public int layer;
	public int rot;

	void Awake()
	{
		Parts();
	}

	// The mesh filter and renderer that a shape draws with, added when missing (Instantiate copies
	// them before waking the copy; a shape added to an inactive object has not woken yet).
	MeshRenderer Parts()
	{
		if (GetComponent<MeshFilter>() == null)
		{
			gameObject.AddComponent<MeshFilter>();
		}
		MeshRenderer r = GetComponent<MeshRenderer>();
		return r != null ? r : gameObject.AddComponent<MeshRenderer>();
	}

	public bool Visible
	{
		get { return visible; }
		set
		{
			visible = value;
			Parts().enabled = value;
		}
	}

	public int GetPointCount()
	{
		return spline.points.Length;
	}

	public int GetVertexCount()
	{
		return VertexDensity * spline.points.Length;
	}

	public int vertexCount
	{
		get { return GetVertexCount(); }
	}

	public void SetPoint(int index, Vector3 position)
	{
		spline.points[index].point = position;
	}

	/// <summary>Inserts a point with no controls at index (the points from index on move up one).</summary>
	public void AddPoint(int index, Vector3 position)
	{
		RageSplinePoint[] old = spline.points;
		index = Mathf.Clamp(index, 0, old.Length);
		RageSplinePoint[] pts = new RageSplinePoint[old.Length + 1];
		Array.Copy(old, 0, pts, 0, index);
		Array.Copy(old, index, pts, index + 1, old.Length - index);
		pts[index] = new RageSplinePoint(position, Vector3.zero, Vector3.zero, true);
		spline.points = pts;
	}

	/// <summary>Splits the curve at spline position t (0..1) without changing its shape; returns the new index.</summary>
	public int AddPoint(float t)
	{
		int seg;
		float u;
		Locate(t, out seg, out u);
		int next = (seg + 1) % spline.points.Length;
		RageSplinePoint a = spline.points[seg];
		RageSplinePoint b = spline.points[next];
		Vector3 p0 = a.point, p1 = a.point + a.outCtrl, p2 = b.point + b.inCtrl, p3 = b.point;
		Vector3 q0 = Vector3.Lerp(p0, p1, u), q1 = Vector3.Lerp(p1, p2, u), q2 = Vector3.Lerp(p2, p3, u);
		Vector3 r0 = Vector3.Lerp(q0, q1, u), r1 = Vector3.Lerp(q1, q2, u);
		Vector3 m = Vector3.Lerp(r0, r1, u);
		a.outCtrl = q0 - p0;
		b.inCtrl = q2 - p3;
		AddPoint(seg + 1, m);
		RageSplinePoint n = spline.points[seg + 1];
		n.inCtrl = r0 - m;
		n.outCtrl = r1 - m;
		// A point whose controls are no longer mirror images stops being natural, so a later
		// save and load (which sets both controls) keeps the shape.
		foreach (RageSplinePoint p in new RageSplinePoint[] { a, b, n })
		{
			if (p.inCtrl != -p.outCtrl)
			{
				p.natural = false;
			}
		}
		return seg + 1;
	}

	public void SetNatural(int index, bool natural)
	{
		spline.points[index].natural = natural;
	}

	public void SetInControlPositionPointSpace(int index, Vector3 position)
	{
		RageSplinePoint p = spline.points[index];
		p.inCtrl = position;
		if (p.natural)
		{
			p.outCtrl = -position;
		}
	}

	public void SetOutControlPositionPointSpace(int index, Vector3 position)
	{
		RageSplinePoint p = spline.points[index];
		p.outCtrl = position;
		if (p.natural)
		{
			p.inCtrl = -position;
		}
	}

	public void SetInControlPositionWorldSpace(int index, Vector3 position)
	{
		SetInControlPositionPointSpace(index, transform.InverseTransformPoint(position) - spline.points[index].point);
	}

	public void SetOutControlPositionWorldSpace(int index, Vector3 position)
	{
		SetOutControlPositionPointSpace(index, transform.InverseTransformPoint(position) - spline.points[index].point);
	}

	public Vector3 GetInControlPositionWorldSpace(int index)
	{
		return transform.TransformPoint(spline.points[index].point + spline.points[index].inCtrl);
	}

	public Vector3 GetOutControlPositionWorldSpace(int index)
	{
		return transform.TransformPoint(spline.points[index].point + spline.points[index].outCtrl);
	}

	public Vector3 GetPositionWorldSpace(int index)
	{
		return transform.TransformPoint(spline.points[index].point);
	}

	/// <summary>count vertices evenly spaced in spline position from start to end, both included.</summary>
	public RageVertex[] GetSplits(int count, float start, float end)
	{
		RageVertex[] v = new RageVertex[Mathf.Max(0, count)];
		for (int i = 0; i < v.Length; i++)
		{
			v[i].position = GetPosition(count == 1 ? start : start + (end - start) * i / (count - 1));
		}
		return v;
	}

	/// <summary>The spline position (0..1), out of samples even steps, nearest to a local position (x, y).</summary>
	public float GetNearestSplinePosition(Vector3 localPosition, int samples)
	{
		float best = 0f, bestDist = float.MaxValue;
		for (int i = 0; i < samples; i++)
		{
			float t = (float)i / samples;
			Vector3 p = GetPosition(t);
			float dx = p.x - localPosition.x, dy = p.y - localPosition.y;
			if (dx * dx + dy * dy < bestDist)
			{
				bestDist = dx * dx + dy * dy;
				best = t;
			}
		}
		return best;
	}

	public void SetFill(Fill fill)
	{
		this.fill = fill;
	}

	public void SetOutline(Outline outline)
	{
		this.outline = outline;
	}

	public void SetOutlineWidth(float width)
	{
		outlineWidth = width;
	}

	public void SetPhysics(Physics physics)
	{
		this.physics = physics;
	}

	public void SetFillColor1(Color color)
	{
		fillColor1 = color;
		Parts().material.color = color;
	}

	public Color GetFillColor1()
	{
		return fillColor1;
	}

	public void SetOutlineColor1(Color color)
	{
		outlineColor1 = color;
	}

	public void RefreshMeshInEditor(bool forceRefresh, bool refreshPhysics)
	{
		RefreshMesh();
	}

	public void RefreshMeshInEditor(bool forceRefresh, bool refreshPhysics, bool refreshTriangulation)
	{
		RefreshMesh();
	}

	/// <summary>Rebuilds the outline: VertexDensity vertices a segment, evenly in t, flat at z 0.</summary>
	public void RefreshMesh()
	{
		int n = spline.points.Length;
		int d = Mathf.Max(0, VertexDensity);
		Vector3[] verts = new Vector3[n * d];
		Vector2[] outline2D = new Vector2[verts.Length];
		for (int s = 0; s < n; s++)
		{
			for (int k = 0; k < d; k++)
			{
				Vector3 p = SegmentPoint(s, (float)k / d);
				verts[s * d + k] = new Vector3(p.x, p.y, 0f);
				outline2D[s * d + k] = new Vector2(p.x, p.y);
			}
		}
		Parts();
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		mesh.vertices = verts;
		mesh.RecalculateBounds();
		if (physics == Physics.Polygon)
		{
			PolygonCollider2D col = GetComponent<PolygonCollider2D>();
			if (col == null)
			{
				col = gameObject.AddComponent<PolygonCollider2D>();
			}
			col.points = outline2D;
		}
	}

	// Spline position t (0..1 over the whole closed curve) to a segment and the position u in it.
	void Locate(float t, out int seg, out float u)
	{
		int n = spline.points.Length;
		float x = Mathf.Clamp01(t) * n;
		seg = Mathf.FloorToInt(x);
		if (seg >= n)
		{
			seg = n - 1;
		}
		u = x - seg;
	}

	Vector3 GetPosition(float t)
	{
		int seg;
		float u;
		Locate(t, out seg, out u);
		return SegmentPoint(seg, u);
	}

	// The cubic Bezier from point s to point s+1 with controls point s + outCtrl s and point s+1 + inCtrl s+1.
	Vector3 SegmentPoint(int s, float u)
	{
		RageSplinePoint a = spline.points[s];
		RageSplinePoint b = spline.points[(s + 1) % spline.points.Length];
		float v = 1f - u;
		return a.point * (v * v * v) + (a.point + a.outCtrl) * (3f * v * v * u) + (b.point + b.inCtrl) * (3f * v * u * u) + b.point * (u * u * u);
	}
}
