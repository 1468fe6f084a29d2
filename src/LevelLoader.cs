/*
 * Keeps Map alive across scene loads, then opens the Game scene.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {
	
	public GameObject Map;
	
	void Start()
	{
		DontDestroyOnLoad(Map);
		Application.LoadLevel("Game");
	}
}
