/*
 * Keeps a white outline and four white corner squares around the combined render bounds of
 * Draw_my's selected shapes, and removes them when nothing is selected. Update_ramka works out the
 * rectangle again on each call. It creates the LineRenderer child and the corners only when
 * missing and reuses them after that. Remove_ramka_point destroys both and clears the references,
 * so the next call makes them again. Line width and corner size follow this object's x scale.
 */
using UnityEngine;
using System;
public class Ramka : MonoBehaviour {

	GameObject frame;
	GameObject[] corners = new GameObject[4];

	/// <summary>
	/// Draws the scale frame round the bounds of the selection, with a point at each corner.
	/// </summary>
	void Update_ramka()
	{
		// With nothing selected the frame and corners are destroyed, so they exist only while
		// something is selected.
		if (Draw_my.object_sel.Count == 0) {
			Remove_ramka_point();
			return;
		}
		// The sentinels start at the opposite extremes so the first bounds replace them. For
		// example, one shape spanning x from -1 to 2 gives x0 = -1 and x1 = 2.
		float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
		foreach (RageSpline o in Draw_my.object_sel) {
			Bounds b = o.GetComponent<MeshRenderer>().bounds;
			x0 = Math.Min(x0, b.min.x);
			y0 = Math.Min(y0, b.min.y);
			x1 = Math.Max(x1, b.max.x);
			y1 = Math.Max(y1, b.max.y);
		}
		// The corners run bottom-left, top-left, top-right, bottom-right.
		Vector3[] c = { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		float s = transform.localScale.x;

		if (!frame) {
			frame = new GameObject();
			frame.name = "Ramka";
			frame.transform.parent = transform;
			LineRenderer l = frame.AddComponent<LineRenderer>();
			l.material = new Material(Shader.Find("Sprites/Default"));
			// The points are in world space, so the frame's parent transform does not move them.
			l.useWorldSpace = true;
			l.positionCount = 5;
			l.startColor = Color.white;
			l.endColor = Color.white;
			l.sortingLayerName = "select";
		}
		LineRenderer line = frame.GetComponent<LineRenderer>();
		line.startWidth = Draw_my.point_line_size * s;
		line.endWidth = Draw_my.point_line_size * s;
		// The fifth point is c[4 % 4] = c[0], which closes the rectangle.
		for (int i = 0; i < 5; i++) {
			line.SetPosition(i, c[i % 4]);
		}

		for (int i = 0; i < 4; i++) {
			if (!corners[i]) { corners[i] = corner("Ramka " + i); }
			corners[i].transform.position = c[i];
			corners[i].transform.localScale = new Vector3(Draw_my.point_size * s, Draw_my.point_size * s, 1f);
		}
	}

	void Remove_ramka_point()
	{
		if (frame) { Destroy(frame); }
		frame = null;
		for (int i = 0; i < 4; i++) {
			if (corners[i]) { Destroy(corners[i]); }
			corners[i] = null;
		}
	}

	// A small white square, without physics so it is never hit.
	GameObject corner(string name)
	{
		GameObject m = new GameObject();
		m.name = name;
		RageSpline rs = m.AddComponent<RageSpline>();
		float r = 0.15f;
		rs.SetPoint(0, new Vector3(-r, r, 0f));
		rs.SetPoint(1, new Vector3(r, r, 0f));
		rs.AddPoint(2, new Vector3(r, -r, 0f));
		rs.AddPoint(3, new Vector3(-r, -r, 0f));
		for (int i = 0; i < 4; i++) {
			// Zero control handles give straight edges and sharp corners.
			rs.SetInControlPositionPointSpace(i, Vector3.zero);
			rs.SetOutControlPositionPointSpace(i, Vector3.zero);
		}
		rs.VertexDensity = 1;
		rs.SetFill(RageSpline.Fill.Solid);
		rs.SetOutline(RageSpline.Outline.None);
		rs.corners = RageSpline.Corner.Beak;
		rs.antiAliasingWidth = 0.0f;
		rs.SetFillColor1(Color.white);
		rs.RefreshMeshInEditor(true, true);
		Renderer ren = m.GetComponent<Renderer>();
		ren.sortingLayerName = "select";
		return m;
	}
}
