/*
 * Shows a penalty type and value, keeps them fully visible for 3 seconds, then fades the canvas
 * group out over 1 second and deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Show text on screen when penalty occured
/// </summary>
public class Penalty : MonoBehaviour {
    #region Variables
    public Text type_label;
    public Text value_label;

    public CanvasGroup alpha_group;
    #endregion

    #region Unity callbacks

    #endregion

    #region Methods
    /// <summary>
    /// Show penalty text
    /// </summary>
    public void Show(string type, int value) {
        type_label.text = type;
        value_label.text = value.ToString();
        alpha_group.alpha = 1f;
        gameObject.SetActive(true);
        // Running coroutines are stopped first, so a new Show during the wait or the fade restarts
        // the 3 second hold instead of letting the old fade hide the new text.
        StopAllCoroutines();
        StartCoroutine("cr_Hide");
    }

    /// <summary>
    /// Coroutine for hiding GUI text
    /// </summary>
    private IEnumerator cr_Hide() {
        float tt_show = 3f;
        float tt_hide = 1f;
        yield return new WaitForSeconds(tt_show);
        while(tt_hide > 0f) {
            alpha_group.alpha = tt_hide;
            tt_hide -= Time.deltaTime;
            yield return null;
        }
        gameObject.SetActive(false);
    }

    #endregion
}
