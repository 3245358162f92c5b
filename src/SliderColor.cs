/*
 * Edits a fill colour with red, green, blue and alpha sliders and applies it to ColorButton, and
 * also to the last object in Draw_my.object_sel when the selection isn't empty. Start hides the
 * panel, wires every slider to ValueChangeCheck, reads the slider images and labels, then sets all
 * sliders to 1. LoadChangeColor copies the button colour into the sliders under the load flag, so
 * nothing is written back. show_color forces one refresh so the tracks and labels match before the
 * panel is seen.
 */
using UnityEngine;
using UnityEngine.UI;
public class SliderColor : MonoBehaviour {

	public Image ColorButton;
	public GameObject SelectColor;
	public Slider SliderR;
	public Slider SliderG;
	public Slider SliderB;
	public Slider SliderA;
	public Image SliderA_spr;
	private bool load=false;

	Image[] col_r;
	Image[] col_g;
	Image[] col_b;
	Image[] col_a;

	Text[] text_r;
	Text[] text_g;
	Text[] text_b;
	Text[] text_a;

	// Use this for initialization
	void Start () {
		SelectColor.SetActive(false);

		SliderR.onValueChanged.AddListener((float a) => { ValueChangeCheck();});
		SliderG.onValueChanged.AddListener((float a) => { ValueChangeCheck();});
		SliderB.onValueChanged.AddListener((float a) => { ValueChangeCheck();});
		SliderA.onValueChanged.AddListener((float a) => { ValueChangeCheck();});


		col_r=SliderR.transform.GetComponentsInChildren<Image>(true);
		col_r[0].material.SetColor("_TopColor",Color.red);
		col_r[0].material.SetColor("_BottomColor",Color.blue);
		col_g=SliderG.transform.GetComponentsInChildren<Image>(true);
		col_g[0].material.SetColor("_TopColor",Color.green);
		col_g[0].material.SetColor("_BottomColor",Color.white);
		col_b=SliderB.transform.GetComponentsInChildren<Image>(true);
		col_b[0].material.SetColor("_TopColor",Color.blue);
		col_b[0].material.SetColor("_BottomColor",Color.white);
		col_a=SliderA.transform.GetComponentsInChildren<Image>(true);
		col_a[0].material.SetColor("_TopColor",Color.white);
		col_a[0].material.SetColor("_BottomColor",Color.white);

		text_r=SliderR.transform.GetComponentsInChildren<Text>(true);
		text_r[0].text=(SliderR.value*255).ToString("#0");
		text_g=SliderG.transform.GetComponentsInChildren<Text>(true);
		text_g[0].text=(SliderG.value*255).ToString("#0");
		text_b=SliderB.transform.GetComponentsInChildren<Text>(true);
		text_b[0].text=(SliderB.value*255).ToString("#0");
		text_a=SliderA.transform.GetComponentsInChildren<Text>(true);
		text_a[0].text=(SliderA.value*100).ToString("#0");

		// These must come after the arrays are filled, because any slider that changes fires
		// ValueChangeCheck, which reads them. With load false this also turns ColorButton opaque
		// white, or recolours the last selected object.
		SliderR.value=1;
		SliderG.value=1;
		SliderB.value=1;
		SliderA.value=1;


	}
	
	void show_color()
	{
		SelectColor.SetActive(true);
		ValueChangeCheck();
	}
	void hide_color()
	{
		SelectColor.SetActive(false);
	}

	public void LoadChangeColor()
	{
		load=true;
		SliderR.value=ColorButton.color.r;
		SliderG.value=ColorButton.color.g;
		SliderB.value=ColorButton.color.b;
		SliderA.value=ColorButton.color.a;
		load=false;
	}
	
	public void ValueChangeCheck(){

		// With a selection, only the last-added entry is recoloured and refreshed; the button
		// follows in either case, but neither is touched while loading.
		if(Draw_my.object_sel.Count>0 && !load)
		{
			Draw_my.object_sel[Draw_my.object_sel.Count-1].SetFillColor1(new Color(SliderR.value,SliderG.value,SliderB.value,SliderA.value));
			Draw_my.object_sel[Draw_my.object_sel.Count-1].RefreshMeshInEditor(true,true);	
			ColorButton.color=new Color(SliderR.value,SliderG.value,SliderB.value,SliderA.value);
		}

		if(Draw_my.object_sel.Count==0 && !load)
		{
			ColorButton.color=new Color(SliderR.value,SliderG.value,SliderB.value,SliderA.value);
		}


		// The RGB tracks are rebuilt even while loading, so they match values copied in by
		// LoadChangeColor.
		col_r[0].material.SetColor("_TopColor",new Color (0,SliderG.value,SliderB.value,1));
		col_r[0].material.SetColor("_BottomColor",new Color (1,SliderG.value,SliderB.value,1));
		col_g[0].material.SetColor("_TopColor",new Color (SliderR.value,0,SliderB.value,1));
		col_g[0].material.SetColor("_BottomColor",new Color (SliderR.value,1,SliderB.value,1));
		col_b[0].material.SetColor("_TopColor",new Color (SliderR.value,SliderG.value,0,1));
		col_b[0].material.SetColor("_BottomColor",new Color (SliderR.value,SliderG.value,1,1));
		// The alpha track fades from white to the current RGB colour at full opacity.
		col_a[0].material.SetColor("_TopColor",new Color (1,1,1,1));
		col_a[0].material.SetColor("_BottomColor",new Color (SliderR.value,SliderG.value,SliderB.value,1));
		// Overlay alpha falls as SliderA rises: a value of 1 gives 0.21, and 0.5 gives 0.71.
		SliderA_spr.color=new Color (1,1,1,1-(SliderA.value-0.21f));
		text_r=SliderR.transform.GetComponentsInChildren<Text>(true);
		text_r[0].text=(SliderR.value*255).ToString("#0");
		text_g=SliderG.transform.GetComponentsInChildren<Text>(true);
		text_g[0].text=(SliderG.value*255).ToString("#0");
		text_b=SliderB.transform.GetComponentsInChildren<Text>(true);
		text_b[0].text=(SliderB.value*255).ToString("#0");
		text_a=SliderA.transform.GetComponentsInChildren<Text>(true);
		// Alpha is shown as 0–100, so 0.5 prints 50.
		text_a[0].text=(SliderA.value*100).ToString("#0");
	}

	// Update is called once per frame
	void Update () {
	
	}
}
