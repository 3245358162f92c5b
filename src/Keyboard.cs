using UnityEngine;
using UnityEngine.UI;
using System.IO;
public class Keyboard : MonoBehaviour {

	public GameObject KeyboardGroup;
	public Text KeyboardTip;
	public InputField KeyboardInput;
	public Button KeyboardOK;

	// Use this for initialization
	void Start () {
		KeyboardOK.onClick.AddListener(ok);
		// Draw_my.Start opens the keyboard for a new level without sending TipKeyboard.
		if (KeyboardGroup.activeSelf) {
			TipKeyboard();
		}
	}

	void TipKeyboard()
	{
		KeyboardTip.text = GB.keyboard_tip;
		KeyboardInput.text = "";
	}

	/// <summary>
	/// An empty name keeps the keyboard open, and so does renaming to a level that already exists.
	/// </summary>
	void ok()
	{
		string level = KeyboardInput.text;
		if (string.IsNullOrEmpty(level)) return;
		string path = Application.persistentDataPath + "/levels/";
		if (GB.keyboard_tip == "rename level" && level != GB.LevelName) {
			if (File.Exists(path + level)) return;
			if (File.Exists(path + GB.LevelName)) { File.Move(path + GB.LevelName, path + level); }
			if (File.Exists(path + GB.LevelName + ".jpg")) { File.Move(path + GB.LevelName + ".jpg", path + level + ".jpg"); }
		}
		if (GB.keyboard_tip == "duplicate level") {
			if (level != GB.LevelName && File.Exists(path + GB.LevelName + ".jpg")) { File.Copy(path + GB.LevelName + ".jpg", path + level + ".jpg", true); }
			GB.LevelName = level;
			// Save writes the current shapes under the new name; as before play, the selection goes
			// back under Objects first, or Save would miss the shapes held under Centr.
			SendMessage("cancel_select_object");
			SendMessage("Save");
		}
		GB.LevelName = level;
		KeyboardGroup.SetActive(false);
		SendMessage("Delete_blur");
	}
}
