using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button with two faces. A click only raises OnClick; the listener decides whether to Switch.
/// </summary>
public class SwitchButton : MonoBehaviour {
    #region Variables
    public event Action<SwitchButton> OnClick;
    public Text label;
    public string on_text, off_text;
    private bool state;
    #endregion

    #region Unity callbacks
    void Awake() {
        label.text = off_text;
        GetComponent<Button>().onClick.AddListener(() => {
            if (OnClick != null)
                OnClick(this);
        });
    }
    #endregion

    #region Methods
    /// <summary>
    /// Flips the label between off_text and on_text.
    /// </summary>
    public void Switch() {
        state = !state;
        label.text = state ? on_text : off_text;
    }
    #endregion
}
