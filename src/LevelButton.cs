/*
 * These are the mission buttons for the chosen line. On enable, each button takes its mission
 * number from its place among its siblings, reads how far that line's saved progress reaches in
 * StaticData, and opens itself if that mission has been reached or is the first one. Open makes
 * the button clickable and sets its picture from the MenuController sprite array for the current
 * line, indexed by mission number minus one.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour 
{
	public Button button;
	public Image block_image;
	public Text label;
	bool opened = false;
	public int id;
	public int line;
	int curLine;

	public void OnEnable()
	{
		// Starts locked with the mission picture hidden; Open unlocks it and turns the picture
		// back on only for unlocked missions.
		block_image.enabled = true;
		GetComponent<Button> ().interactable = false;
		transform.GetChild(2).GetComponent<Image>().enabled = false;
		// The first child gets 1, so any id set in the inspector is replaced here.
		id = transform.GetSiblingIndex () + 1;
		curLine = StaticData.CurrentLine;
		int lastLevel = 0;
		switch (curLine) {
		case 1:
			lastLevel = StaticData.LastUsLevel;
			break;
		case 2:
			lastLevel = StaticData.LastUkLevel;
			break;
		case 3:
			lastLevel = StaticData.LastJapLevel;
			break;
		case 4:
			lastLevel = StaticData.LastRuLevel;
			break;
		case 5:
			lastLevel = StaticData.LastIndLevel;
			break;
		case 6:
			lastLevel = StaticData.LastGerLevel;
			break;
		default:
			break;
		}
		label.text = "Mission " + id.ToString ();

		if (id <= lastLevel) {
			Open ();

		}
		if (id == 1)
			Open ();

		if (id > 10 && StaticData.CurrentLine < 4) {
			gameObject.SetActive (false);
		}
	}

	public void Open()
	{

		block_image.enabled = false;
		button.enabled = true;
		label.enabled = true;
		GetComponent<Button> ().interactable = true;
		label.text = "Mission " + id.ToString ();
		transform.GetChild(2).GetComponent<Image>().enabled = true;
		SetImage ();
	}

	void SetImage()
	{
		
		// A line outside 1 to 6 leaves this fresh array of 15 empty slots.
		Sprite[] sprites = new Sprite[15];
		switch (StaticData.CurrentLine) {
		case 1:
			sprites = FindObjectOfType<MenuController> ().missionUsaSprites;
			break;
		case 2:
			sprites = FindObjectOfType<MenuController> ().missionEngSprites;
			break;
		case 3:
			sprites = FindObjectOfType<MenuController> ().missionJapSprites;
			break;
		case 4:
			sprites = FindObjectOfType<MenuController> ().missionRuSprites;
			break;
		case 5:
			sprites = FindObjectOfType<MenuController> ().missionIndSprites;
			break;
		case 6:
			sprites = FindObjectOfType<MenuController> ().missionGerSprites;
			break;
		default:
			break;
		}
		// Mission 1 takes sprite 0, so the line's array needs at least as many entries as there
		// are visible buttons.
		transform.GetChild (2).GetComponent<Image> ().overrideSprite = sprites [id - 1];

	}
}
