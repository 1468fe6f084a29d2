using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A mesurer that shows the actual value from 0 to the maximum spectrum
/// </summary>
public class Mesurer : MonoBehaviour {
    #region Variables
    public float max_value;
    public float Value {
        get {
            return value;
        }
        // The arrow angle is proportional to the value: with max_value 100 and max_angle 180, a
        // value of 50 turns it 90 degrees. max_value must not be zero.
        set {
            this.value = value;
            arrow.eulerAngles = new Vector3(arrow.eulerAngles.x, arrow.eulerAngles.y, (this.value / max_value) * this.max_angle);
        }
    }

    [SerializeField]
    private float value = 0f;

    public RectTransform arrow;

    /// <summary>
    /// min_angle is never used in the angle formula, so the arrow's zero always sits at 0 degrees.
    /// </summary>
    public float min_angle;
    public float max_angle;
    #endregion
}
