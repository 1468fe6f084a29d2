/*
 * Achievement views hide themselves on enable until they have a nonzero level, and setting Level
 * also rewrites their label as LEVEL plus the number. When the group's list is empty on enable,
 * the group turns on the no-achievements label and returns before laying anything out.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Collections.Generic;
using UnityEngine.UI;

public class AchievementGroup : MonoBehaviour
{
	public Transform[] parents;
	public AchivView[] achievs;
	public GameObject no_achieves_label;

	void OnEnable()
	{
		List<AchivView> achieves = new List<AchivView> ();
		
		if (achieves.Count == 0) {
			no_achieves_label.SetActive (true);
			return;
		}

		Transform activeParent = parents[achieves.Count - 1];
		Transform[] setupTransforms = new Transform[achieves.Count];
		for(int i = 0; i < activeParent.childCount; i++)
		{
			setupTransforms[i] = activeParent.GetChild(i);
		}
		for (int i = 0; i < achieves.Count; i++) {
			achieves[i].transform.position = setupTransforms[i].position;
		}
		
	}
}

public class Achivment
{

}

public class AchivView : MonoBehaviour
{
	public Text level_label;
	public string key;
	public CanvasGroup alpha;
	int level;

	public int Level 
	{
		get{ return level; }
		set 
		{
			level = value;
			level_label.text = "LEVEL " + value.ToString ();
		}
	}

	void OnEnable()
	{
		// Zero is the field's default, so a view whose Level was never set hides itself, and
		// setting Level later does not show it again.
		if (level == 0) {
			gameObject.SetActive (false);
		}
	}
}
