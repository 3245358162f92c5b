/*
 * Hides PhysicMenu at Start and shows or hides it through two private methods.
 */
using UnityEngine;
public class SliderPhysic : MonoBehaviour {

	public GameObject PhysicMenu;

	// Use this for initialization
	void Start () {
		PhysicMenu.SetActive(false);
	}

	void show_physic()
	{
		PhysicMenu.SetActive(true);
	}
	void hide_physic()
	{
		PhysicMenu.SetActive(false);
	}
}
