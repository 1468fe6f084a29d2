using UnityEngine;

/// <summary>
/// Ambient light of the train (MainTrain.ambient_light); nothing drives it yet.
/// </summary>
public class DayAndNight : MonoBehaviour {
}
