/*
 * Runs the main menu: it loads saved data, switches between menu panels and writes the chosen line
 * and mission into StaticData, which LevelButton and Tutorial read. SetLine updates CurrentLine
 * before reactivating the level buttons, so each button recomputes its lock state for the new
 * line. The mission sprite arrays are held here for LevelButton, one array per line.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour 
{
	public static bool load_upgrade = false;
	public GameObject Mode;
	public GameObject Line;
	public GameObject Level;
	public GameObject Upgrades;
	public GameObject Loading;
	public GameObject SelectTrain;
	public LevelButton[] level_buttons;
	public GameObject warning;
	static bool first_time_in_menu = true;
	public Text[] goldObjects;
	public string URL;
	 
	public GameObject[] line_groups;

	[Header("Missions")]
	public Sprite[] missionUsaSprites;
	public Sprite[] missionEngSprites;
	public Sprite[] missionJapSprites;
	public Sprite[] missionRuSprites;
	public Sprite[] missionIndSprites;
	public Sprite[] missionGerSprites;
	int line_id = 0;

	public void Awake()
	{
		// StaticData is initialised before anything below reads gold or progress.
		StaticData.Init ();
		first_time_in_menu = false;
		// The game's Upgrades button comes back here straight to the shop.
		if (load_upgrade) {
			Mode.SetActive (false);
			Upgrades.SetActive (true);
		}
		load_upgrade = false;
		// Lighting is reset to mid grey each time the menu wakes.
		RenderSettings.skybox.SetColor("_Tint", new Color(0.5f, 0.5f, 0.5f));
		RenderSettings.ambientLight = new Color(0.5f, 0.5f, 0.5f);
		// The gold labels show the loaded amount from the start.
		GoldUpgrade ();
	}

	/// <summary>
	/// Writes the same gold value into every label, so call it after gold changes.
	/// </summary>
	public void GoldUpgrade()
	{
		foreach (var txt in goldObjects) 
		{
			txt.text = StaticData.gold.ToString ();
		}
	}

	public void LoadLevel(LevelButton sender)
	{
		// This only records the mission; LoadGame does the scene change.
		StaticData.CurrentLevel = sender.id;
	}

	public void SetLine(int line_number)
	{
		StaticData.CurrentLine = line_number;
		StaticData.SetMissions ();
		// Buttons a shorter line hid come back, so each works out its own state for this line.
		foreach (LevelButton button in level_buttons)
			button.gameObject.SetActive (true);
	}

	public void LoadFreeRide(int line)
	{
		Debug.Log ("LOAD FREE RIDE");
		// Level 0 marks a free ride, and Tutorial.ShowText resumes at once without a briefing for
		// it.
		StaticData.CurrentLevel = 0;
		StaticData.CurrentLine = line;
		Line.SetActive (false);
		Upgrades.SetActive(true);
	}

	public void LoadGame()
	{
		Loading.SetActive (true);
		SceneManager.LoadScene ("Game");
	}

	/// <summary>
	/// Listed in the component's inspector menu in the editor, so saved progress can be wiped by
	/// hand.
	/// </summary>
	[ContextMenu("Clear")]
	public void Clear()
	{
		PlayerPrefs.DeleteAll();
		// The next Init reads the cleared prefs, so the defaults replace the progress in memory too.
		StaticData.Loaded = false;
		SceneManager.LoadScene("Game");
	}
	
	public void NextLines(Button sender)
	{
		line_id++;

		// With three groups, the first call moves to group 1; the second moves to group 2 and
		// disables the Next button, since 2 is the last index.
		if (line_id == line_groups.Length - 1) {
			sender.interactable = false;
		}
		line_groups[line_id - 1].SetActive(false);
		line_groups[line_id].SetActive(true);
	}

	public void PrevLines(Button sender)
	{
		line_id--;
		
		// Mirrors NextLines: reaching group 0 disables the Prev button.
		if (line_id == 0) {
			sender.interactable = false;
		}
		line_groups[line_id + 1].SetActive(false);
		line_groups[line_id].SetActive(true);
	}
	
	public void FreeGames()
	{
	}

	public void ChooseSetting(int i)
	{
		// The chosen control scheme is stored directly in PlayerPrefs under the key controls.
		PlayerPrefs.SetInt ("controls", i);
	}
	
	public void Exit()
	{
		Application.Quit();
	}
}
