using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On/off button. A click only raises OnClick; the listener sets IsOn.
/// </summary>
public class ToggleButton : MonoBehaviour {
    #region Variables
    public event Action<ToggleButton> OnClick;
    public Text label;
    public string on_text, off_text;
    private bool is_on;

    /// <summary>
    /// Setting it also shows on_text or off_text on the label.
    /// </summary>
    public bool IsOn {
        get {
            return is_on;
        }
        set {
            is_on = value;
            label.text = value ? on_text : off_text;
        }
    }
    #endregion

    #region Unity callbacks
    void Awake() {
        IsOn = is_on;
        GetComponent<Button>().onClick.AddListener(() => {
            if (OnClick != null)
                OnClick(this);
        });
    }
    #endregion
}
