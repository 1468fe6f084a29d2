using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Contains minimap logic
/// </summary>
public class Minimap : MonoBehaviour {
	#region Variables
	public RectTransform station;
    public Text label;
    public float offset = 100f;
    public float multipler = 500f;
    #endregion

    #region Unity callbacks

    #endregion

    #region Methods
    /// <summary>
    /// Whether the station marker has left the minimap
    /// </summary>
    public bool Empty {
        get {
            // The marker counts as gone once it falls more than offset below the anchor; with
            // offset 100, y = -101 is empty.
            return station.anchoredPosition.y < -offset;
        }
    }

    /// <summary>
    /// Places the station marker at the given distance
    /// </summary>
    public void AddStation(float dist, string name) {
        Debug.Log("AddStation in minmap");
        // Distance is scaled down by multipler: 25000 units at 500 places the marker at y = 50.
        station.anchoredPosition = new Vector2(station.anchoredPosition.x, dist/multipler);
        label.text = name;
    }

    /// <summary>
    /// Moves the station marker as the train moves
    /// </summary>
    public void OnTrainMove(float motion) {
        // Once the marker has left the map it stops moving, so it can't drift further until the
        // next AddStation.
        if (Empty)
            return;
        // Uses the same scale as AddStation, so the marker reaches y = 0 when the train has
        // covered the distance it was placed at.
        station.anchoredPosition += Vector2.down * (motion / multipler);
    }

    #endregion
}
