using UnityEngine;

/// <summary>
/// Station on a station node; its name is the station's name. Direct means the train runs the
/// node's WayPointDirect way, revers the WayPointRevers way.
/// </summary>
public class Station : MonoBehaviour {
    #region Variables
    public bool platform_at_right;
    public float stop_distance_offset;
    public GameObject direct_stop, revers_stop;
    public Transform direct_camera_spot, revers_camera_spot;
    public Transform direct_exit_point, revers_exit_point;
    public Transform[] spawnPoints;         //  platform points for a walker leaving a carriage
    public PassangerSpot[] direct_spots, revers_spots;
    #endregion

    #region Methods
    public GameObject GetStopSign(bool direct) {
        return direct ? direct_stop : revers_stop;
    }

    public Transform GetCameraSpot(bool direct) {
        return direct ? direct_camera_spot : revers_camera_spot;
    }

    /// <summary>
    /// Where the driver steps out.
    /// </summary>
    public Transform GetExitPoint(bool direct) {
        return direct ? direct_exit_point : revers_exit_point;
    }

    public void InitSpots(bool direct, int count) {
        foreach (PassangerSpot spot in Spots(direct))
            spot.Init(count);
    }

    /// <summary>
    /// Sends the waiting passengers of that side into the train.
    /// </summary>
    public void GoToTrain(bool direct, MainTrain train) {
        foreach (PassangerSpot spot in Spots(direct))
            spot.GoToTrain(train, platform_at_right);
    }

    public void DoorsClosed(bool direct) {
        foreach (PassangerSpot spot in Spots(direct))
            spot.OnDoorsClosed();
    }

    PassangerSpot[] Spots(bool direct) {
        return direct ? direct_spots : revers_spots;
    }
    #endregion
}
