using UnityEngine;
using UnityEngine.UI;
using System.IO;
public class Popup : MonoBehaviour {

	public GameObject PopupMenu;
	public Text PopupText;
	public Button[] PopupButtons;

	string question;
	string[] answers = new string[3];

	// Use this for initialization
	void Start () {
		PopupMenu.SetActive(false);
		for (int i = 0; i < PopupButtons.Length; i++) {
			int n = i;
			PopupButtons[i].onClick.AddListener(() => { answer(n); });
		}
	}

	/// <summary>
	/// args: {text, left, middle, right}; a button is shown only for a label that isn't empty.
	/// </summary>
	void show_popup(object[] args)
	{
		question = (string)args[0];
		PopupText.text = question;
		for (int i = 0; i < PopupButtons.Length; i++) {
			answers[i] = (string)args[i + 1];
			PopupButtons[i].gameObject.SetActive(!string.IsNullOrEmpty(answers[i]));
			PopupButtons[i].GetComponentsInChildren<Text>(true)[0].text = answers[i];
		}
		PopupMenu.SetActive(true);
	}

	// Only removing a level does something; the other questions only ask.
	void answer(int n)
	{
		PopupMenu.SetActive(false);
		SendMessage("Delete_blur", SendMessageOptions.DontRequireReceiver);
		if (answers[n] == "yes" && question == "Are you sure want to remove this level?") {
			string level = Application.persistentDataPath + "/levels/" + GB.LevelName;
			if (File.Exists(level)) { File.Delete(level); }
			if (File.Exists(level + ".jpg")) { File.Delete(level + ".jpg"); }
			SendMessage("del_level");
		}
	}
}
