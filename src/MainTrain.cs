/*
 * Lays out and drives a chain of cars behind this head object. Init selects the chain for the
 * current line, places each car at the backward point of the one ahead, and registers the first
 * car's cabin look point as camera position 1. Move pulls the head toward a target and passes its
 * own backward point on as the target for the car behind. The trigger callbacks keep in_tunnel
 * current, and GetAllDoors collects the doors of the cars behind the head.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Special class for special train! Controls all cars of the train.
/// </summary>
public class MainTrain : Train {
    #region Variables
    public float heigth, offset;
    public Transform camera_watch_point;
    public bool in_tunnel;
    public DayAndNight ambient_light;
    public Train[] different_trains;

    public float min_cam_rotation_speed = 5f;
    public float max_cam_rotation_speed = 20f;
    #endregion

    #region Unity callbacks
    #endregion

    #region Methods
    public void Init(Transform start, Transform next) {
        transform.position = start.position;
        transform.LookAt(next);

        int additional_cars = 0;

        if (StaticData.CurrentLevel > 0)
            additional_cars = StaticData.GetMission(StaticData.CurrentLevel).is_freight_train ? 10 : 0; 
    
        Debug.LogError(StaticData.CurrentLine);

        prev = different_trains[StaticData.CurrentLine - 1];

        prev.transform.parent.gameObject.SetActive(true);
        Train cur = prev;
        Train parent = this;

        // Cars are placed front to back because each one copies the pose of its already placed
        // parent. The loop ends at the first car whose prev is null.
        while(cur != null) {
            cur.transform.rotation = parent.transform.rotation;
            cur.transform.position = parent.backward.position;
            parent = cur;
            cur = cur.prev;
        }

        MainController.Instance.camera_positions[1] = prev.cabinLookPoint;
    }

    public override void Move(float speed, Transform target) {
        transform.position = Vector3.MoveTowards(transform.position, target.position, speed);
        transform.LookAt(target);
        if (prev != null)
            prev.Move(speed, backward);
    }

    private void OnTriggerEnter(Collider trigger) {
        if (trigger.tag == "LightOutTrigger") {
            MainController.Instance.SwapCamera(-2);
            in_tunnel = true;
        }
    }

    private void OnTriggerExit(Collider trigger) {
        if (trigger.tag == "LightOutTrigger") {
            in_tunnel = false;
        }

    }

    /// <summary>
    /// The walk starts at prev, so the head's own doors are never included. The right flag is
    /// passed unchanged to each car, and doors are listed front to back.
    /// </summary>
    public Transform[] GetAllDoors(bool right) {
        List<Transform> list_doors = new List<Transform>();
        Train cur = prev;
        while (cur != null) {
            list_doors.AddRange(cur.GetDoors(right));
            cur = cur.prev;
        }
        return list_doors.ToArray();
    }
    #endregion
}
