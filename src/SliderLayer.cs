/*
 * Changes the draw order and depth of the objects in Draw_my.object_sel. Each RageSpline's
 * sortingOrder is kept equal to its sibling index under Objects, while selected objects are
 * parented to Centr between operations. The four menu buttons and the ORDER slider each move the
 * selection back into Objects, place it by sibling index and call OrderUpdate. OrderUpdate
 * renumbers every renderer and parks the selection under Centr again. The DEPTH slider sets each
 * selected object's z position, sorting layer name and GameObject layer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
public class SliderLayer : MonoBehaviour {

	public GameObject SelectLayer;
	public GameObject Objects;
	public GameObject Centr;
	public Slider ORDER;
	public Slider DEPTH;
	private bool load=false;

	Image[] col_r;
	Image[] col_g;
	Image[] col_b;
	Image[] col_a;

	Text[] text_ORDER;
	Text[] text_DEPTH;
	Text[] text_b;
	Text[] text_a;

	public Button[] MenuButtons;
	/// <summary>
	/// Menu buttons keyed by GameObject name. Start looks up "Back", "Top", "BackStep" and
	/// "TopStep", so a missing name throws on lookup and a duplicate name makes Add throw.
	/// </summary>
	Dictionary<string, Button> b = new Dictionary<string, Button>();

	float size_z=1.0f;

	public void OrderReset()
	{
		RageSpline[] obj=Objects.GetComponentsInChildren<RageSpline>(true);

		foreach (RageSpline o in obj) {
			Renderer ren=o.GetComponent<Renderer>();
			o.transform.SetSiblingIndex(ren.sortingOrder);
		}
	}

	/// <summary>
	/// Renumbering runs while the selection is still under Objects, so it gets counted before being
	/// moved to Centr.
	/// </summary>
	void OrderUpdate()
	{
		RageSpline[] obj=Objects.GetComponentsInChildren<RageSpline>(true);

		foreach (RageSpline o in obj) {
			Renderer ren=o.GetComponent<Renderer>();
			ren.sortingOrder=o.transform.GetSiblingIndex();
		}
		foreach (RageSpline o in Draw_my.object_sel) {// возвращаем и устанавливаем слой в центр
			Renderer ren=o.GetComponent<Renderer>();
			print("PPPP "+ren.sortingOrder);
			o.transform.parent=Centr.transform;
		}
	}

	void OrderBack()
	{
		// Descending order plus SetAsFirstSibling keeps the selection's relative order: with
		// orders 5 and 3, 5 goes first, then 3 in front of it.
		Draw_my.object_sel=Draw_my.object_sel.OrderByDescending(x => x.GetComponent<Renderer>().sortingOrder).ToList();

		foreach (RageSpline o in Draw_my.object_sel) {
			Renderer ren=o.GetComponent<Renderer>();
			o.transform.parent=Objects.transform;
			o.transform.SetAsFirstSibling();
			print(o.name+" pppp  "+ren.sortingOrder);

		}
		OrderUpdate();
	}
	void OrderTop()
	{
		Draw_my.object_sel=Draw_my.object_sel.OrderBy(x => x.GetComponent<Renderer>().sortingOrder).ToList();

		foreach (RageSpline o in Draw_my.object_sel) {
			o.transform.parent=Objects.transform;
			o.transform.SetAsLastSibling();
		}

			OrderUpdate();
	}

	void OrderTopStep()
	{
		Draw_my.object_sel=Draw_my.object_sel.OrderBy(x => x.GetComponent<Renderer>().sortingOrder).ToList();
		bool err=false;
		// This is the total with the selection back in Objects, so the last index is count_s-1. An
		// object already there (order above count_s-2) sets err, and because err never resets,
		// that object and every later, higher one stay unmoved.
		int count_s=Objects.transform.childCount+Draw_my.object_sel.Count;
		foreach (RageSpline o in Draw_my.object_sel) {
			Renderer ren=o.GetComponent<Renderer>();
			print(ren.sortingOrder+" nnn  "+count_s);
			if(ren.sortingOrder>count_s-2)
			{
				err=true;
			}
			if(!err)
			{
				o.transform.parent=Objects.transform;
				o.transform.SetSiblingIndex(ren.sortingOrder+1);
			}
		}
		
		OrderUpdate();
	}
	void OrderBackStep()
	{
		Draw_my.object_sel=Draw_my.object_sel.OrderBy(x => x.GetComponent<Renderer>().sortingOrder).ToList();
		bool err=false;
		foreach (RageSpline o in Draw_my.object_sel) {
			Renderer ren=o.GetComponent<Renderer>();
			print(o.name+" nnn  "+ren.sortingOrder);
			// Order 0 is already at the bottom; the first such object stops this one and every
			// later one from moving.
			if(ren.sortingOrder<1)
			{
				err=true;
			}
			if(!err)
			{
				o.transform.parent=Objects.transform;
				o.transform.SetSiblingIndex(ren.sortingOrder-1);
			}
		}

		OrderUpdate();
	}

	// Use this for initialization
	void Start () {
		Objects=GameObject.Find("Objects");

		foreach(Button btn in MenuButtons) {b.Add(btn.name, btn);}
		
		b["Back"].onClick.AddListener(OrderBack);
		b["Top"].onClick.AddListener(OrderTop);
		b["BackStep"].onClick.AddListener(OrderBackStep);
		b["TopStep"].onClick.AddListener(OrderTopStep);

		SelectLayer.SetActive(false);
		ORDER.onValueChanged.AddListener((float a) => { ValueChangeORDER();});
		text_ORDER=ORDER.transform.GetComponentsInChildren<Text>(true);
		text_ORDER[0].text=(ORDER.value).ToString("#0");
		DEPTH.onValueChanged.AddListener((float a) => { ValueChangeDEPTH();});
		text_DEPTH=DEPTH.transform.GetComponentsInChildren<Text>(true);
		text_DEPTH[0].text=(DEPTH.value).ToString("#0");
	}
	
	void show_layer()
	{
		SelectLayer.SetActive(true);
		// This is the highest sibling index once the selection rejoins Objects: 4 children and 2
		// selected give 5.
		ORDER.maxValue=Objects.transform.childCount+Draw_my.object_sel.Count-1;

	}
	void hide_layer()
	{
		SelectLayer.SetActive(false);
	}

	public void LoadChangePhysic()
	{
		load=true;
		foreach (RageSpline o in Draw_my.object_sel) {
				MeshRenderer ren = o.GetComponent<MeshRenderer>();
				// With several selected objects each pass overwrites the sliders, so the last
				// one's values remain.
				ORDER.value=ren.sortingOrder;
				DEPTH.value=o.layer;
		}
		load=false;
		

	}
	
	public void ValueChangeDEPTH(){
		
		if(Draw_my.object_sel.Count>0 && !load)
		{

			foreach (RageSpline o in Draw_my.object_sel) {
				int LAYN = (int)DEPTH.value;

				// A depth of -1 puts the object at z 0. Other values use LAYN/size_z, so with
				// size_z at 1 a depth of 3 gives z 3 and sorting layer "z 3".
				if (LAYN == -1) {
						o.transform.position = new Vector3 (o.transform.position.x, o.transform.position.y, 0);
				} 
				else{
					o.transform.position=new Vector3 (o.transform.position.x,o.transform.position.y,LAYN/size_z);
				}
				Renderer ren=o.GetComponent<Renderer>();

			ren.sortingLayerName="z "+(LAYN);
			o.layer=LAYN;
			}
		}

		text_DEPTH=DEPTH.transform.GetComponentsInChildren<Text>(true);
		text_DEPTH[0].text=(DEPTH.value).ToString("#0");
	}

	
	public void ValueChangeORDER(){
		
		if(Draw_my.object_sel.Count>0 && !load)
		{
			Draw_my.object_sel=Draw_my.object_sel.OrderBy(x => x.GetComponent<Renderer>().sortingOrder).ToList();
			foreach (RageSpline o in Draw_my.object_sel) {
				Renderer ren=o.GetComponent<MeshRenderer>();
				o.transform.parent=Objects.transform;
			// Objects go in ascending order to the same index, each one pushing the earlier ones
			// up by one; OrderUpdate then renumbers them all.
			o.transform.SetSiblingIndex((int)ORDER.value);
			ren.sortingOrder=(int)ORDER.value;
			}

			OrderUpdate();
		}
		
		text_ORDER=ORDER.transform.GetComponentsInChildren<Text>(true);
		text_ORDER[0].text=(ORDER.value).ToString("#0");
	}

	// Update is called once per frame
	void Update () {
	
	}
}
