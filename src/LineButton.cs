/*
 * On enable, each line button locks itself when its id is above StaticData.LastLine: it shows the
 * closed sprite, turns off clicking and shows its third child's image. Otherwise it unlocks the
 * reverse way.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineButton : MonoBehaviour 
{
	public int id;
	public Image img;
	public Sprite close;
	public Sprite open;
	public bool isFreeRide;

	void OnEnable()
	{
		if (id > StaticData.LastLine) {
			if (img != null)
				img.sprite = close;
			GetComponent<Button> ().interactable = false;
			transform.GetChild (2).GetComponent<Image> ().enabled = true;
		}
		else
		{
			if (img != null)
				img.sprite = open;
			GetComponent<Button> ().interactable = true;
			transform.GetChild (2).GetComponent<Image> ().enabled = false;
		}
		// This is checked last, so a free-ride button always ends up open whatever LastLine holds.
		if(isFreeRide)
		{
			if (img != null)
				img.sprite = open;
			GetComponent<Button> ().interactable = true;
			transform.GetChild (2).GetComponent<Image> ().enabled = false;
		}
	}

	void Open()
	{
		
	}
}
