using UnityEngine;

/// <summary>
/// Single passenger script
/// </summary>
public class Passenger : MonoBehaviour {
    #region Events
    /// <summary>
    /// Fires once per Go after queue_time, letting the spot start the next passenger in line.
    /// </summary>
    public event System.Action<Passenger> QueueEvent;
    public event System.Action<Passenger> OnFinished;
    #endregion

    #region Variables
    [HideInInspector]
	public Transform passanger;
    public Vector3[] waypoints;
    public Transform target;

    [HideInInspector]
    public float queue_time = 1f;

    private bool going;

    private Animator anim;

    /// <summary>
    /// Waypoint id
    /// </summary>
    private int wp_id;

    /// <summary>
    /// Timer for going event; should start next passenger past this time
    /// </summary>
    private float going_time;

    /// <summary>
    /// Whether queue event casted
    /// </summary>
    private bool queue_event_casted;

    public float speed = 1f;

    /// <summary>
    /// Distance to change waypoint
    /// </summary>
    float change_wp_dist = 0.5f;

    /// <summary>
    /// Start position of passenger
    /// </summary>
    private Vector3 start_position;

    /// <summary>
    /// Whether passenger is returning to his start position
    /// </summary>
    private bool returning;

    private bool reached;
    #endregion

    #region Methods
    /// <summary>
    /// Initializes passanger
    /// </summary>
    public void Init(GameObject model, RuntimeAnimatorController anim_controller) {
        GameObject temp = Instantiate(model);
        temp.transform.SetParent(transform);
        temp.transform.localPosition = Vector3.zero;
        temp.transform.localScale = Vector3.one;

        // Random facing per passenger. start_position is read after this, in world space, and
        // becomes the point GoBack returns to.
        transform.Rotate(0f, Random.Range(0f, 360f), 0f);

        passanger = temp.transform;

        anim = passanger.GetComponent<Animator>();
        anim.runtimeAnimatorController = anim_controller;

        start_position = transform.position;

        returning = false;

        going = false;
        reached = false;
        anim.speed = 0.6f;
    }

    /// <summary>
    /// Destroy model
    /// </summary>
    public void Clear() {
        DestroyObject(passanger.gameObject);
    }

    /// <summary>
    /// Whether passanger is going
    /// </summary>
    public bool Going {
        get {
            return going;
        }
        set {
            going = value;
            // The animation blend runs at half the walk speed so the steps match the Translate
            // rate.
            anim.SetFloat("speed", value ? speed / 2f : 0f);
        }
    }

    /// <summary>
    /// Whether passenger reached his destination
    /// </summary>
    public bool Reached {
        get {
            return reached;
        }
    }

    /// <summary>
    /// Start moving to the train
    /// </summary>
    public void Go() {
        Debug.Log("GO");
        wp_id = 0;
        // A single target transform is reused for every waypoint and for the way back, so the
        // model only needs to face it.
        target.position = waypoints[wp_id];
        passanger.LookAt(target);
        Going = true;
        going_time = 0f;
        queue_event_casted = false;
        returning = false;
    }

    /// <summary>
    /// Start returning to start position
    /// </summary>
    public void GoBack() {
        wp_id = 0;
        target.position = start_position;
        passanger.LookAt(target);
        returning = true;
    }

    /// <summary>
    /// Whether passanger have time to enter train
    /// </summary>
    public bool HaveTimeToEnter {
        get {
            // The passenger is counted as close enough when nearer the inner point than the two
            // waypoints are to each other: with a 2 unit gap, 1.5 away passes.
            float dist_spot_to_platform = Vector3.Distance(passanger.position, waypoints[waypoints.Length - 1]);   //   dist between spot and platform
            float dist_platform_to_platform = Vector3.Distance(waypoints[waypoints.Length - 2], waypoints[waypoints.Length - 1]); //  dist_between platforms

            return dist_spot_to_platform < dist_platform_to_platform;
        }
    }

    /// <summary>
    /// Check if it is possible to start next passanger and starts moving to the next waypoint
    /// </summary>
    private void Update() {
        if (!Going)
            return;
        QueueCheck();

        // Movement is along the model's forward axis; direction comes only from the LookAt calls
        // on each new waypoint.
        passanger.Translate(0f, 0f, speed * Time.deltaTime);
        if (WP_Reached) {
            OnWayPoint();
        }
    }

    /// <summary>
    /// Check if it is possible to start next passanger
    /// </summary>
    private void QueueCheck() {
        going_time += Time.deltaTime;
        // Queue timing counts only while walking, since Update returns early when Going is false.
        if (!queue_event_casted && going_time >= queue_time && QueueEvent != null) {
            QueueEvent(this);   //  Casting queue event
            queue_event_casted = true;
        }
    }

    /// <summary>
    /// Called when passenger reaches waypoint
    /// </summary>
    private void OnWayPoint() {
        // A returning walk ends at the start point without setting reached, so that passenger can
        // be sent again later.
        if (returning) {
            Going = false;
            returning = false;
            return;
        }

        // Arrival stops the walk before OnFinished fires, so handlers see Going as false.
        if (Last_WP) {
            Going = false;
            reached = true;
            if (OnFinished != null)
                OnFinished(this);
        } else
            NextWP();
    }

    /// <summary>
    /// Moves to the next waypoint
    /// </summary>
    private void NextWP() {
        wp_id++;
        target.position = waypoints[wp_id];
        passanger.LookAt(target);
    }

    /// <summary>
    /// Whether waypoint is reached
    /// </summary>
    private bool WP_Reached {
        get {
            // With change_wp_dist 0.5, a passenger 0.4 from the target counts as arrived; a fast
            // speed with a long frame could step past that radius.
            return (Vector3.Distance(passanger.position, target.position)) <= change_wp_dist;
        }
    }

    /// <summary>
    /// Whether current waypoint is last WP
    /// </summary>
    private bool Last_WP {
        get {
            return wp_id == waypoints.Length - 1;
        }
    }

    #endregion
}
