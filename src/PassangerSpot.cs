using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Passanger spot on stations and in trains
/// </summary>
public class PassangerSpot : MonoBehaviour {
    #region Variables
    /// <summary>
    /// Information about passenger in node
    /// </summary>
    [System.Serializable]
    public class PassangerNode {
        public Passenger passanger;
        public float delay;
    }

	public PassangerNode[] passangers;

    public RuntimeAnimatorController anim_controller;

    private MainTrain train;

    private int current_passanger_in_queue;

    public GameObject[] models;
    public int count;
    #endregion

    #region Methods
    public float queue_delay_max = 0.2f;    //  maximum possible delay for next passenger

    /// <summary>
    /// Initializes all passengers with random models
    /// </summary>
    public void Init(int count) {
        // Clamped so count never exceeds the number of spot nodes; a negative count becomes zero.
        this.count = Mathf.Clamp(count, 0, MaxCount);
        for (int i = 0; i < this.count; ++i) {
            passangers[i].passanger.Init(models[Random.Range(0, models.Length)], anim_controller);
            // Handlers are added on each Init, so calling Init twice makes every event fire twice.
            passangers[i].passanger.QueueEvent += StartNextPassangerInQueue;
            passangers[i].passanger.OnFinished += OnPassangerFinished;
            // The per-node delay plus up to queue_delay_max of jitter gives the time before the
            // next passenger starts, so the queue doesn't move in lockstep.
            passangers[i].passanger.queue_time = passangers[i].delay + Random.Range(0, queue_delay_max);
        }
    }

    public int MaxCount {
        get {
            return passangers.Length;
        }
    }

    /// <summary>
    /// Makes all passenger to go into train
    /// </summary>
    public void GoToTrain(MainTrain train, float delay, bool platform_at_right) {
        StartCoroutine(cr_delayed_start(train, delay, platform_at_right));
    }

    IEnumerator cr_delayed_start(MainTrain train, float delay, bool platform_at_right) {
        yield return new WaitForSeconds(delay);
        GoToTrain(train, platform_at_right);
    }

    /// <summary>
    /// Makes all passenger to go into train
    /// </summary>
    public void GoToTrain(MainTrain train, bool platform_at_right) {
        Transform door = FindNearestDoorInTrain(train, platform_at_right);
        // Two points straddle the door across the train's side: the first on the platform side,
        // the second inside. Lines below 4 drop them one unit, and other lines raise them one
        // unit.
        Vector3[] waypoints = new Vector3[] {
            door.transform.position + (StaticData.CurrentLine < 4 ? -Vector3.up : Vector3.up) - train.transform.right * (platform_at_right ? -1 : 1),
            door.transform.position + (StaticData.CurrentLine < 4 ? -Vector3.up : Vector3.up) + train.transform.right * (platform_at_right ? -1 : 1)
        };
        for (int i = 0; i < count; ++i) {
            passangers[i].passanger.waypoints = waypoints;
        }

        current_passanger_in_queue = 0;
        // Starts the first passenger who hasn't already boarded; the rest are started one by one
        // through QueueEvent.
        while (current_passanger_in_queue < count) {
            if (!passangers[current_passanger_in_queue].passanger.Reached) {
                passangers[current_passanger_in_queue].passanger.Go();
                break;
            } else {
                current_passanger_in_queue++;
            }
        }
    }

    /// <summary>
    /// Finds nearest doors to custom position
    /// </summary>
    private Transform FindNearestDoorInTrain(MainTrain train, bool platform_at_right) {
        float sqr_dist = float.MaxValue;
        Transform nearest_door = null;
        // Asks for the doors on the side opposite the flag passed in, which matches how
        // GetAllDoors reads its argument.
        Transform[] doors = train.GetAllDoors(!platform_at_right);
        for (int i = 0; i < doors.Length; ++i) {
            float cur_sqr_dist = (doors[i].transform.position - transform.position).sqrMagnitude;
            if (cur_sqr_dist < sqr_dist) {
                sqr_dist = cur_sqr_dist;
                nearest_door = doors[i].transform;
            }
        }
        // Returns null when the train has no doors, and GoToTrain would then fail to read its
        // position.
        return nearest_door;
    }

    /// <summary>
    /// Starts next passenger in queue
    /// </summary>
    private void StartNextPassangerInQueue(Passenger prev) {
        //  Starting next passanger from queue
        current_passanger_in_queue++;
        if (current_passanger_in_queue >= count)
            return;
        while (current_passanger_in_queue < count) {
            if (!passangers[current_passanger_in_queue].passanger.Reached) {
                passangers[current_passanger_in_queue].passanger.Go();
                break;
            } else {
                current_passanger_in_queue++;
            }
        }
    }

    /// <summary>
    /// Called when passanger is finished
    /// </summary>
    private void OnPassangerFinished(Passenger sender) {
        MainController.Instance.OnPassangerEntered(sender);
    }

    /// <summary>
    /// Called when doors closed, sends back passangers that can't make it in and ends the queue,
    /// so no one else starts until the doors open again
    /// </summary>
    public void OnDoorsClosed() {
        current_passanger_in_queue = count;
        for (int i = 0; i < count; ++i) {
            // Only passengers who have neither boarded nor got closer to the inner point than the
            // door gap walk back to their spots.
            if (!passangers[i].passanger.Reached && !passangers[i].passanger.HaveTimeToEnter) {
                passangers[i].passanger.GoBack();
            }
        }
    }

    #endregion
}
