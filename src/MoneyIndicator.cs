using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Actualiize label in UI with current amount of money
/// </summary>
public class MoneyIndicator : MonoBehaviour {
	#region Variables
	public Text label;
    private int money;
    public int Money {
        get {
            return money;
        }
        set {
            // The label is refreshed only through this setter; writing the field directly leaves
            // the UI showing a stale amount.
            money = value;
            label.text = value.ToString();
        }
    }
    #endregion

    #region Unity callbacks

    #endregion

    #region Methods

    #endregion
}
