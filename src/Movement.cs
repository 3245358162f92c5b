/*
 * Lets the player drag a 2D physics body with the mouse. Pressing adds a TargetJoint2D and records
 * the offset from the cursor to the body. Each drag frame aims the joint at the cursor plus that
 * offset, so the body is pulled rather than jumps. Releasing removes the joint.
 */
using UnityEngine;
using UnityEngine.UI;

public class Movement : MonoBehaviour
{
	float posX;
	float posY;
    // Use this for initialization
    void Start()
	{

    }

    // Update is called once per frame
    void Update()
	{
	 
    }
	
	void OnMouseDown()
	{
		// Using the body's own screen depth keeps the converted cursor point at the body's
		// distance from the camera.
		float d = Camera.main.WorldToScreenPoint(gameObject.transform.position).z;

		Vector3 v3 = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, d));
		gameObject.AddComponent<TargetJoint2D>();
		GetComponent<TargetJoint2D>().enabled = true;
		GetComponent<TargetJoint2D>().maxForce = 200000;
		posX =transform.position.x - v3.x;
		posY = transform.position.y - v3.y;




	}
	void OnMouseUp()
	{
		GetComponent<TargetJoint2D>().enabled = false;
		Destroy(GetComponent<TargetJoint2D>());
	}
	void OnMouseDrag()
	{
		float d = Camera.main.WorldToScreenPoint(gameObject.transform.position).z;

		Vector3 v3 = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, d));

		GetComponent<TargetJoint2D>().target = new Vector3(v3.x+posX,v3.y+posY,0);
        
    }
}
