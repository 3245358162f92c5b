using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
public class PointMarker : MonoBehaviour {

	// The markers of each point of GB.Rage: point, in handle, out handle.
	Dictionary<int, Transform[]> markers = new Dictionary<int, Transform[]>();
	// Where each marker was last put, so refreshEdit can tell whether it was moved since.
	Dictionary<Transform, Vector3> placed = new Dictionary<Transform, Vector3>();

	Color pointCol = new Color(0f, 0.6f, 1f, 1f);
	Color handleCol = new Color(1f, 0.5f, 0f, 1f);

	/// <summary>
	/// 1: the markers of point 0 of a new shape; 2: the markers of every point of GB.Rage.
	/// </summary>
	void StartObj(int mode)
	{
		GB.pointMarker.Clear();
		markers.Clear();
		placed.Clear();
		int n = mode == 1 ? 1 : GB.Rage.GetPointCount();
		for (int i = 0; i < n; i++) {
			addPoint();
		}
	}

	void addPoint()
	{
		int i = GB.pointMarker.Count;
		GameObject p = marker("Point " + i, 0.3f, true);
		GB.pointMarker.Add(p);
		markers[i] = new Transform[] { p.transform, marker("HandleIn " + i, 0.2f, false).transform, marker("HandleOut " + i, 0.2f, false).transform };
		place(i);
	}

	/// <summary>
	/// A marker moved since it was placed carries its position into the spline; then the point's
	/// markers go back to the spline's positions.
	/// </summary>
	void refreshEdit(Transform t)
	{
		int i = int.Parse(Regex.Replace(t.name, "[^0-9]", ""));
		if (!markers.ContainsKey(i) || !markers[i][0]) return;
		Transform[] m = markers[i];
		if (t == m[0] && t.position != placed[t]) GB.Rage.SetPoint(i, GB.Rage.transform.InverseTransformPoint(t.position));
		if (t == m[1] && t.position != placed[t]) GB.Rage.SetInControlPositionWorldSpace(i, t.position);
		if (t == m[2] && t.position != placed[t]) GB.Rage.SetOutControlPositionWorldSpace(i, t.position);
		place(i);
		GB.Rage.RefreshMeshInEditor(true, true);
	}

	void clear_point()
	{
		foreach (GameObject p in GameObject.FindGameObjectsWithTag("point")) {
			RageSpline rs = p.GetComponent<RageSpline>();
			paint(rs);
			rs.RefreshMeshInEditor(true, true);
		}
	}

	void place(int i)
	{
		Transform[] m = markers[i];
		m[0].position = GB.Rage.GetPositionWorldSpace(i);
		m[1].position = GB.Rage.GetInControlPositionWorldSpace(i);
		m[2].position = GB.Rage.GetOutControlPositionWorldSpace(i);
		foreach (Transform t in m) {
			placed[t] = t.position;
		}
		for (int j = 1; j < 3; j++) {
			LineRenderer line = m[j].GetComponent<LineRenderer>();
			line.SetPosition(0, m[j].position);
			line.SetPosition(1, m[0].position);
		}
	}

	void paint(RageSpline rs)
	{
		rs.SetFillColor1(rs.name.StartsWith("Point") ? pointCol : handleCol);
		rs.SetOutlineColor1(new Color(0.2f, 0.2f, 0.2f, 1f));
	}

	/// <summary>
	/// A small shape with a collider, not parented, so Draw_my finds it by name and destroys it by
	/// tag: a circle for a point, a diamond with a line to its point for a handle.
	/// </summary>
	GameObject marker(string name, float r, bool round)
	{
		GameObject m = new GameObject();
		m.name = name;
		m.tag = "point";
		float s = Draw_my.point_size * transform.localScale.x;
		m.transform.localScale = new Vector3(s, s, 1f);
		RageSpline rs = m.AddComponent<RageSpline>();
		float k = round ? r * 0.55f : 0f;
		Vector3[] p = { new Vector3(0f, r, 0f), new Vector3(r, 0f, 0f), new Vector3(0f, -r, 0f), new Vector3(-r, 0f, 0f) };
		Vector3[] c = { new Vector3(k, 0f, 0f), new Vector3(0f, -k, 0f), new Vector3(-k, 0f, 0f), new Vector3(0f, k, 0f) };
		for (int i = 0; i < 4; i++) {
			if (i < 2) { rs.SetPoint(i, p[i]); } else { rs.AddPoint(i, p[i]); }
			rs.SetInControlPositionPointSpace(i, c[i] * -1f);
			rs.SetOutControlPositionPointSpace(i, c[i]);
		}
		rs.VertexDensity = round ? 5 : 1;
		rs.SetFill(RageSpline.Fill.Solid);
		rs.SetOutline(RageSpline.Outline.None);
		rs.corners = RageSpline.Corner.Beak;
		rs.antiAliasingWidth = 0.0f;
		rs.SetPhysics(RageSpline.Physics.Polygon);
		rs.LockPhysicsToAppearence = true;
		paint(rs);
		rs.RefreshMeshInEditor(true, true);
		Renderer ren = m.GetComponent<Renderer>();
		ren.sortingLayerName = "select";
		ren.sortingOrder = round ? 2 : 1;
		if (!round) {
			LineRenderer line = m.AddComponent<LineRenderer>();
			line.material = new Material(Shader.Find("Sprites/Default"));
			line.useWorldSpace = true;
			line.positionCount = 2;
			line.startWidth = Draw_my.point_line_size * transform.localScale.x;
			line.endWidth = Draw_my.point_line_size * transform.localScale.x;
			line.startColor = Color.white;
			line.endColor = Color.white;
			line.sortingLayerName = "select";
		}
		return m;
	}
}
