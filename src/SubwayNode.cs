using UnityEngine;

/// <summary>
/// One piece of track: a station, a tunnel or an end of the line.
/// </summary>
public class SubwayNode : MonoBehaviour {
    #region Variables
    public NodeType type;
    public SubwayNode prev, next;
    /// <summary>
    /// Local points in travel order; point 0 meets the last point of the node before it in that direction.
    /// </summary>
    public Vector3[] WayPointDirect, WayPointRevers;
    public NodeData data;
    #endregion

    #region Methods
    public Station GetStation() {
        return GetComponent<Station>();
    }
    #endregion
}
