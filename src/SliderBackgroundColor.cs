/*
 * Lets a settings panel edit the main camera's background colour and GB.Grid through four sliders.
 * Start hides the panel, wires every slider to ValueChangeCheck, and sets the first track
 * gradients and labels. show_setting then loads the current values into the sliders.
 * ValueChangeCheck writes the sliders back to the camera and GB.Grid unless the load flag is set,
 * and it always refreshes the gradients and number labels.
 */
using UnityEngine;
using UnityEngine.UI;
public class SliderBackgroundColor : MonoBehaviour {

	public GameObject SettingMenu;
	public Slider SliderR;
	public Slider SliderG;
	public Slider SliderB;
	public Slider SliderGrid;
	/// <summary>
	/// Set only while LoadBackgroundColor fills the sliders, so the change events this fires don't
	/// write the values straight back.
	/// </summary>
	private bool load=false;

	Image[] col_r;
	Image[] col_g;
	Image[] col_b;
	Image[] col_a;

	Text[] text_r;
	Text[] text_g;
	Text[] text_b;
	Text[] text_a;
	Text[] text_grid;

	// Use this for initialization
	void Start () {
		SettingMenu.SetActive(false);

		SliderR.onValueChanged.AddListener((float a) => { ValueChangeCheck();});
		SliderG.onValueChanged.AddListener((float a) => { ValueChangeCheck();});
		SliderB.onValueChanged.AddListener((float a) => { ValueChangeCheck();});
		SliderGrid.onValueChanged.AddListener((float a) => { ValueChangeCheck();});

		// Index 0 is the first Image found on the slider or below it, inactive ones included; only
		// its material gets the gradient end colours.
		col_r=SliderR.transform.GetComponentsInChildren<Image>(true);
		col_r[0].material.SetColor("_TopColor",Color.red);
		col_r[0].material.SetColor("_BottomColor",Color.blue);
		col_g=SliderG.transform.GetComponentsInChildren<Image>(true);
		col_g[0].material.SetColor("_TopColor",Color.white);
		col_g[0].material.SetColor("_BottomColor",Color.white);
		col_b=SliderB.transform.GetComponentsInChildren<Image>(true);
		col_b[0].material.SetColor("_TopColor",Color.blue);
		col_b[0].material.SetColor("_BottomColor",Color.white);

		text_r=SliderR.transform.GetComponentsInChildren<Text>(true);
		// Channels are shown as 0–255: a value of 0.25 becomes 63.75, which "#0" prints as 64. The
		// grid label shows the raw value.
		text_r[0].text=(SliderR.value*255).ToString("#0");
		text_g=SliderG.transform.GetComponentsInChildren<Text>(true);
		text_g[0].text=(SliderG.value*255).ToString("#0");
		text_b=SliderB.transform.GetComponentsInChildren<Text>(true);
		text_b[0].text=(SliderB.value*255).ToString("#0");
		text_grid=SliderGrid.transform.GetComponentsInChildren<Text>(true);
		text_grid[0].text=(SliderGrid.value).ToString("#0");
	}
	
	void show_setting()
	{
		SettingMenu.SetActive(true);
		LoadBackgroundColor();
	}
	void hide_setting()
	{
		SettingMenu.SetActive(false);
	}

	public void LoadBackgroundColor()
	{
		load=true;
		// Assigning Slider.value raises onValueChanged when the value differs, so each of these
		// lines can run ValueChangeCheck while load is true.
		SliderR.value=Camera.main.backgroundColor.r;
		SliderG.value=Camera.main.backgroundColor.g;
		SliderB.value=Camera.main.backgroundColor.b;
		SliderGrid.value=GB.Grid;
		print("LLL "+GB.Grid);
		load=false;
	}
	
	public void ValueChangeCheck(){

	if(!load)
	{
		Camera.main.backgroundColor=new Color (SliderR.value,SliderG.value,SliderB.value,1);
		GB.Grid=SliderGrid.value;
	}

		// Each channel's track runs from 0 to 1 in its own channel, with the other two held at
		// their current values, so it previews the colour each slider position would give.
		col_r[0].material.SetColor("_TopColor",new Color (0,SliderG.value,SliderB.value,1));
		col_r[0].material.SetColor("_BottomColor",new Color (1,SliderG.value,SliderB.value,1));
		col_g[0].material.SetColor("_TopColor",new Color (SliderR.value,0,SliderB.value,1));
		col_g[0].material.SetColor("_BottomColor",new Color (SliderR.value,1,SliderB.value,1));
		col_b[0].material.SetColor("_TopColor",new Color (SliderR.value,SliderG.value,0,1));
		col_b[0].material.SetColor("_BottomColor",new Color (SliderR.value,SliderG.value,1,1));

		text_r=SliderR.transform.GetComponentsInChildren<Text>(true);
		text_r[0].text=(SliderR.value*255).ToString("#0");
		text_g=SliderG.transform.GetComponentsInChildren<Text>(true);
		text_g[0].text=(SliderG.value*255).ToString("#0");
		text_b=SliderB.transform.GetComponentsInChildren<Text>(true);
		text_b[0].text=(SliderB.value*255).ToString("#0");
		text_grid=SliderGrid.transform.GetComponentsInChildren<Text>(true);
		text_grid[0].text=(SliderGrid.value).ToString("#0");
	}

	// Update is called once per frame
	void Update () {
	
	}
}
