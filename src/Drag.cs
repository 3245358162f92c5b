using UnityEngine;

public class Drag : MonoBehaviour {

	public static bool reset;
	public static bool dragging;

	Transform target;
	Vector3 press;
	Vector3 offset;

	protected virtual void OnEnable()
	{
		Lean.LeanTouch.OnFingerDown += OnFingerDown;
		Lean.LeanTouch.OnFingerDrag += OnFingerDrag;
		Lean.LeanTouch.OnFingerUp += OnFingerUp;
	}
	protected virtual void OnDisable()
	{
		Lean.LeanTouch.OnFingerDown -= OnFingerDown;
		Lean.LeanTouch.OnFingerDrag -= OnFingerDrag;
		Lean.LeanTouch.OnFingerUp -= OnFingerUp;
	}

	/// <summary>
	/// A press on a point marker takes that marker (a point before its handles); under the select
	/// tool a press on a selected shape takes Centr, the whole selection.
	/// </summary>
	public void OnFingerDown(Lean.LeanFinger finger)
	{
		reset = true;
		target = null;
		if (finger.IsOverGui || finger.Index > 0) return;
		Transform centr = GetComponent<Draw_my>().Centr.transform;
		foreach (RaycastHit2D h in Physics2D.GetRayIntersectionAll(Camera.main.ScreenPointToRay(Input.mousePosition))) {
			if (h.collider.gameObject.tag == "point" && Draw_my.AddPoint == 1 && (target == null || h.collider.name.StartsWith("Point"))) {
				target = h.collider.transform;
			}
			if (target == null && h.collider.transform.parent == centr && Draw_my.AddPoint == 0 && GB.tool == "tool:select") {
				target = centr;
			}
		}
		if (target) {
			dragging = true;
			press = Draw_my.mousePos;
			offset = target.position - press;
			if (target != centr) { SendMessage("SelectPoint", target.gameObject); }
		}
	}

	public void OnFingerDrag(Lean.LeanFinger finger)
	{
		if (!dragging || !target) return;
		// Taken again when the first drag step re-centred Centr (sel_all_objects keeps reset then).
		if (reset) {
			offset = target.position - press;
			reset = false;
		}
		target.position = Draw_my.mousePos + offset;
		if (target.gameObject.tag == "point") {
			SendMessage("refreshEdit", target);
			SendMessage("update_line_mes");
		}
	}

	public void OnFingerUp(Lean.LeanFinger finger)
	{
		dragging = false;
		target = null;
	}
}
