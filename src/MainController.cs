/*
 * Drives one player-controlled subway train along a chain of track nodes. Each physics tick,
 * unless paused, it eases the speed toward throttle minus brake, moves the train toward the
 * waypoint marker t2, detects station arrival and stopping, and updates gauges, sound and camera.
 * The node cursor (node, ind, revers) is shared by InitTrain, SelectNextWP and LastWPInNode, which
 * step it waypoint by waypoint and node by node while firing station callbacks on the events
 * object. Start must run first: it loads the line, sets up the mission and train, scales engine
 * and brake stats by upgrades, then pauses until Resume. UI handlers set target_speed and
 * brake_speed, open doors and switch cameras; Win and Lose update saved progress before scenes are
 * reloaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class MainController : MonoBehaviour {




	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened controller; ResetCabin and
	/// other methods reach shared objects through it.
	/// </summary>
	public static MainController Instance;
    public UIController uiController;


    [Header("For get in-out")]
    public GameObject[] trainUi;
    /// <summary>
    /// Exit point of the current station for the side the train runs on; set in InitTrain and
    /// StationReached.
    /// </summary>
    public Transform currentGetOutPosition;
    public GameObject fpsController;


    [Header("Test")]
    public bool test; 
	public SubwayNode test_start;


    [Header("Main")]
    public MainTrain player;
	/// <summary>
	/// When true the train follows each node's WayPointRevers list and moves toward node.prev. It
	/// flips at a Finish node, and station calls receive !revers as their side flag.
	/// </summary>
	public bool revers;
	/// <summary>
	/// World-space markers for the last reached waypoint (t1) and the one being driven to (t2).
	/// next_target copies t2 into t1 before choosing a new t2.
	/// </summary>
	public Transform t1, t2;
	public Transform subway;
	public GameEvents events;
	public SubwayGenerator generator;

	public bool onFoot;



    

    [Header("Motion")]
    public AnimationCurve spd_plus_delta;
	public AnimationCurve spd_minus_delta;


    [Header("UI")]
	public Image cabine;
	public Mesurer tahometre;
	public Mesurer speedometre;
	public SwitchButton revers_direction;
	public Minimap minmap;
	public GameObject win_screen;
	public GameObject lose_screen;
	public GameObject skip_screen;
    public GameObject new_line_screen;
    public Text win_reward;
	public Text lose_text;
	public Tutorial tutor;
	public ToggleButton doors_button;
    public ToggleButton doors_button_hardcore;
    public GameObject loading_screen;
	public Button getOutButton;
    public GameObject passengerPopup;
    public Button passengerButton;
    public GameObject notEnoughMoney;



    [Header("Custom")]
    public Light[] lights;
	public Light global_light;
	public LayerMask light_on_mask;
	public LayerMask light_off_mask;
	public List<Transform> camera_positions;
	public Camera cam;
	public GameObject some_train;
	public string URL;


    [Header("Sound")]
    public SoundController snd_controller;
    public AudioSource brakes_snd;
    public AudioSource train_snd;


    [Header("Controls")]
    public GameObject arcadeControls;
    public GameObject hardcoreControls;
    public MainTrain mainTrain;




    public bool isPassenger = false;
    /// <summary>
    /// Base per-tick speed step. It is scaled by the engine value in Start and is also the
    /// zero-snap threshold and the tachometer divisor.
    /// </summary>
    public float max_speed_delta = 1f;
	public float brake_forece_multipler = 3f;
	public float move_speed = 1;
	/// <summary>
	/// Recomputed every tick in CalkulateSpeed, so the inspector value is only used before the
	/// first tick.
	/// </summary>
	public float check_dist = 2;
	public float max_speed = 60;
	public float revers_speed_devider = 3f;
	public float max_brake_speed = 80f;

	/// <summary>
	/// Throttle and brake in speed units; CalkulateSpeed aims at target_speed minus brake_speed.
	/// </summary>
	private float target_speed;
	private float brake_speed;
	/// <summary>
	/// Reverse gear, toggled by ChangeDirection only when nearly stopped; it makes move_speed
	/// negative.
	/// </summary>
	private bool move_back;
	private float prev_move_speed;
	/// <summary>
	/// Index into the current node's waypoint list that SelectNextWP uses to choose the next t2.
	/// </summary>
	private int ind;
	private bool lights_on = true;
    /// <summary>
    /// True from the halt at a stop sign until the train moves again; CheckStopOnStation clears it.
    /// </summary>
    public bool stop_on_station = false;
    Station station_now;
    int cam_pos_id = 0;
	public SubwayNode node;
	private bool doors_were_closed_on_this_station = false;
	/// <summary>
	/// Lerped between the train's min and max camera rotation speeds by move_speed / max_speed; it
	/// drives both the camera and the train turn rate.
	/// </summary>
	private float calculated_rotate_speed = 0f;
	/// <summary>
	/// While true FixedUpdate does nothing; Pause also sets timeScale to 0.
	/// </summary>
	private bool pause = false;


	public static float base_speed = 60;
	/// <summary>
	/// Converts internal speed to displayed km/h: 60 units shows as 90.
	/// </summary>
	public static float kmh_mul = 1.5f;
    public bool doorsOpen = false;

    [SerializeField] private UnityStandardAssets.Characters.FirstPerson.MouseLook m_MouseLook;

    bool distToStationKept = false;
    /// <summary>
    /// 1 while the free-look cabin view is active, otherwise -1; FreeCabinCamUpdate applies mouse
    /// look only at 1.
    /// </summary>
    int camId = 0;
    float distToStation = 0;
    public bool camIsCabine = false;



    private void Awake()
    {
        Instance = this;
        onFoot = false;
       
    }





    /// <summary>
    /// Paid autopilot ride. With at least 300 gold it deducts 300, hides the carriage get-out
    /// button, releases the brake and sets throttle 40; CheckStationDistance then steers speed.
    /// With less it shows the popup and charges nothing, though the cursor is locked either way.
    /// </summary>
    public void StartPassengerMode() {

        UnityEngine.Cursor.lockState = CursorLockMode.Locked;
        if (StaticData.gold < 300)
        {
            notEnoughMoney.SetActive(true);
            return;
        }

       

        Instance.events.AddGold(-300);

        FindObjectOfType<RCCEnterExitPlayer>().getOutCarriageButton.gameObject.SetActive(false);
       
        isPassenger = true;
        RemoveBrake();
        ChangeSpeed(40f);
    }

	// Use this for initialization
	void Start ()
    {

        // Loads saved data before anything below reads StaticData.
        StaticData.Init ();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		revers_direction.OnClick += ChangeDirection;

		doors_button.OnClick += OpenDoors;
        doors_button_hardcore.OnClick += OpenDoors;


        if (StaticData.CurrentLine == 5) {
			cam.clearFlags = CameraClearFlags.SolidColor;
			cam.backgroundColor = new Color(77f / 255f, 90f / 255f, 65f / 255f);
		}

		// The line must be loaded first: events.Init reads generator.DATA.Lines, indexed with the
		// 1-based CurrentLine minus one.
		generator.Load (StaticData.CurrentLine);

		if (test)
        {
			// Test runs start at test_start with a blank mission that ignores stations;
			// FixedUpdate also skips events.OnUpdate.
			events.Mission = new Mission ("", "", 0){ can_ignore_stations = true };
			InitTrain (test_start);
		}
        else
        {
            Debug.Log(StaticData.CurrentLine);
			events.Init(subway, generator.DATA.Lines [StaticData.CurrentLine - 1]);
			revers = events.ReversMission;
			node = events.StartNode;
			InitTrain (events.StartNode);
		}


        // Example, taking the engine base as 1.2 and the engine upgrade Value as 25: max_speed 60
        // becomes 60 × 1.2 × 1.25 = 90. The clamp caps it at 155 / 1.5 ≈ 103.3 units, so the
        // display never passes 155 km/h. The brake multiplier uses the engine base times the
        // Brakes upgrade.
        max_speed_delta *= StaticData.trains[StaticData.SelectedTrain].base_val[UpgradeType.Engine];
		max_speed = Mathf.Clamp (max_speed * StaticData.trains [StaticData.SelectedTrain].base_val [UpgradeType.Engine] * (1 + StaticData.Upgrades [StaticData.SelectedTrain] [UpgradeType.Engine].Value / 100), 0, 155f / kmh_mul);
        brake_forece_multipler *= StaticData.trains [StaticData.SelectedTrain].base_val [UpgradeType.Engine] * (1 + StaticData.Upgrades [StaticData.SelectedTrain] [UpgradeType.Brakes].Value / 100);


		// The scene starts frozen; physics runs only after Resume is called.
		Pause ();
        tutor.Init();
    
        HideUnusedNodes();


        // Pref "controls" defaults to 1, meaning arcade; any other value shows the hardcore
        // controls.
        if (PlayerPrefs.GetInt("controls", 1) == 1) {
            arcadeControls.SetActive(true);
        }
        else {
            hardcoreControls.SetActive(true);
        }


        // The passenger button opens the purchase popup and freezes the game behind it.
        passengerButton.onClick.AddListener(() => {
            passengerPopup.SetActive(true);
            passengerButton.gameObject.SetActive(false);
            Pause();
        });

    }

    /// <summary>
    /// Autopilot for passenger mode, active only on a station node. Distance to the stop sign picks
    /// a throttle/brake band. Float literals hit the absolute overloads: 600 → 60 − 60 = 0,
    /// coasting; 400 → 50 − 10 = 40; 200 → 20. ChangeSpeed(0) hits the int overload and gives 0.
    /// Distances exactly 500, 350, 150 or 50 match no band and keep the previous settings, and the
    /// 50–150 band leaves the brake as it was.
    /// </summary>
    void CheckStationDistance() {
        if (node.type != NodeType.Station || !isPassenger) {
            distToStationKept = false;
            return;
        }


        float dist = Vector3.Distance(player.transform.position, node.GetStation().GetStopSign(!revers).transform.position);

        if (events.not_stoped_at_station_yet) {
            if (!distToStationKept) {
                // The distance at the first tick of each approach is kept; distToStationKept resets
                // whenever the node is not a station.
                distToStation = dist;
                distToStationKept = true;
            }

            if (dist < 8) {
                ChangeSpeed(0);
                ChangeBrake();
            }

            if (dist > 500) {
                ChangeSpeed(60f);
                ChangeBrake(60f);
            }
            else if (dist > 350 && dist < 500) {
                ChangeSpeed(50f);
                ChangeBrake(10f);
            }
            else if (dist < 350 && dist > 150) {
                ChangeSpeed(20f);
                ChangeBrake(0);
            }
            else if (dist < 150 && dist > 50) {
                ChangeSpeed(10f);
                
            }
            else if (dist < 50 && dist > 8) {
                ChangeSpeed(7f);
                ChangeBrake(0f);
            }
            else if (dist > 0 && dist <= 8) {
                ChangeSpeed(0);
                ChangeBrake();
            }
        }

        


    }

    /// <summary>
    /// Deactivates every child of subway, then reactivates the current node and both neighbours, so
    /// at most three nodes stay active. node.prev and node.next must be non-null.
    /// </summary>
    void HideUnusedNodes()
    {
        for (int i = 0; i < subway.childCount; i++)
            subway.GetChild(i).gameObject.SetActive(false);

        node.gameObject.SetActive(true);
        node.prev.gameObject.SetActive(true);
        node.next.gameObject.SetActive(true);
    }

	/// <summary>
	/// Places the train on start_node. On a station it records the station, prepares passenger
	/// spots sized by the Capacity upgrade and adds it to the minimap. Unless the mission asks to
	/// start before the station, it also advances ind to the waypoint nearest the stop sign, so the
	/// train begins at the sign. If only the next node is a station, that station's spots are
	/// prepared instead.
	/// </summary>
	void InitTrain(SubwayNode start_node)
	{

        node = start_node;

        ind = 0;
		Station st = node.GetComponent<Station> ();
		if (st != null) {

            station_now = st;
            currentGetOutPosition = st.GetExitPoint (!revers);
			station_now.InitSpots (!revers, (int)StaticData.Upgrades [StaticData.SelectedTrain] [UpgradeType.Capacity].Value);

            minmap.AddStation(0, station_now.name);
        } else if (NextNode.GetComponent<Station>() != null){
            st = NextNode.GetComponent<Station>();
            st.InitSpots(!revers, (int)StaticData.Upgrades[StaticData.SelectedTrain][UpgradeType.Capacity].Value);
        }



        if (!events.Mission.distance_before_station && station_now != null) {

            snd_controller.EnterStation();


            Vector3[] path = revers ? node.WayPointRevers : node.WayPointDirect;
			// The Station is a component on node, so station_now.transform and node.transform are
			// the same. The loop stops at Length − 2 at most, which keeps ind + 1 a valid index
			// for t2.
			while (ind < path.Length - 1 && Vector3.Distance (station_now.transform.TransformPoint(path [ind]), station_now.GetStopSign (!revers).transform.position) > 5)
            {
                ind++;
			}
		}

		t1.position = node.transform.TransformPoint (revers ? node.WayPointRevers [ind] : node.WayPointDirect [ind]);
		t2.position = node.transform.TransformPoint (revers ? node.WayPointRevers [ind + 1] : node.WayPointDirect [ind + 1]);

		// SelectNextWP runs right after Init to advance ind and aim t2; the camera is then placed
		// at the train's height.
		player.Init (t1, t2);
		SelectNextWP ();
		cam.transform.position = player.transform.position + Vector3.up * player.heigth;
		cam.transform.rotation = player.transform.rotation;
	}

	/// <summary>
	/// The order matters: CalkulateSpeed stores prev_move_speed and sets move_speed before Motion
	/// and Mesurers read them.
	/// </summary>
	void FixedUpdate()
	{

        if (pause)
			return;

		CalkulateSpeed ();
		CheckStopOnStation ();
		Motion ();
		Mesurers ();
		DebugMethod ();
		Sounds ();
		CameraUpdate ();
        CheckStationDistance();

        if (!test)
			events.OnUpdate ();


        FreeCabinCamUpdate();
    }

    void FreeCabinCamUpdate() {
        if (camId == 1) {
            m_MouseLook.LookRotation(mainTrain.prev.cabinLookPoint, cam.transform);
        }
        
    }




	/// <summary>
	/// Example with max_speed 60, max_brake_speed 80, multiplier 3: throttle 20 and brake 80 give
	/// target 0 and extra_brake_speed (1 + 60/80) × 3 = 5.25. Each tick then drops speed by
	/// SpdMinusDelta + 5.25. Extra braking applies only while the brake exceeds the throttle.
	/// </summary>
	void CalkulateSpeed()
	{

        // Arrival radius grows with speed: 10 → 1 (clamped), 60 → 3, 200 → 8. Negative reverse
        // speeds clamp to 1.
        check_dist = Mathf.Clamp(move_speed / 20, 1, 8);


        prev_move_speed = move_speed;

		float speed = Mathf.Abs (move_speed);
		float target = Mathf.Clamp (target_speed - brake_speed, 0, max_speed);
		float extra_brake_speed = target_speed - brake_speed < 0 ? (1 + Mathf.Abs((target_speed - brake_speed) / max_brake_speed)) * brake_forece_multipler : 0f;


		// In reverse the target is a third and each acceleration step is divided by
		// revers_speed_devider.
		if (move_back)
			target /= 3f;

		if (target > speed) {

            float s = SpdPlusDelta;
            if (move_back)
                s /= revers_speed_devider;
            speed += s;
		}
		else
			speed -= SpdMinusDelta + extra_brake_speed;

		if (move_back)
			speed *= -1;

		// Speed below one acceleration step, either way, snaps to zero when no target is set, so
		// the train comes to a full stop instead of creeping.
		if (target == 0 && (move_back ? -speed : speed) < max_speed_delta)
			speed = 0;

		move_speed = speed;

        // Uses signed move_speed; with min 1 and max 5, half speed gives 3.
        calculated_rotate_speed = (player.max_cam_rotation_speed - player.min_cam_rotation_speed) * (move_speed / max_speed) + player.min_cam_rotation_speed;
    }

	void CameraUpdate()
	{
		if (!CameraIsDefault || stop_on_station)
			return;

		

		if (CameraIsDefault)
			cam.transform.position = camera_positions [0].position;



        if (Mathf.Abs(cam.transform.eulerAngles.y - t2.eulerAngles.y) > calculated_rotate_speed)
			cam.transform.rotation = Quaternion.Slerp (cam.transform.rotation, t2.rotation, Time.deltaTime * calculated_rotate_speed);

        


		if (StaticData.CurrentLine == 4)
			cam.transform.position += player.prev.transform.forward * 10;
		else if (StaticData.CurrentLine == 5)
			cam.transform.position += player.prev.transform.forward * 2;
            
	}

	/// <summary>
	/// The brake squeal starts above speed 20 with the brake over 60 % of max and stops below speed
	/// 3 or under 50 %. With max 80 it starts above 48 and stops below 40, so it does not flicker
	/// in between. Engine pitch follows speed, clamped to 0.6–1.
	/// </summary>
	void Sounds()
	{
		if (move_speed > 20 && brake_speed > max_brake_speed * 0.6f && !brakes_snd.isPlaying) {
			brakes_snd.Play ();
			brakes_snd.volume = Mathf.Max (move_speed / max_speed, brake_speed / max_brake_speed);
		}
		if ((move_speed < 3 || brake_speed < max_brake_speed * 0.5f) && brakes_snd.isPlaying) {
			brakes_snd.Stop ();
		}
		if (move_speed < 0.1f) {
			train_snd.volume = 0;
		} else {
			train_snd.volume = 1;
			train_snd.pitch = Mathf.Clamp (move_speed / max_speed, 0.6f, 1f);
		}
	}

	/// <summary>
	/// Returns at or below 0.1, which includes every negative speed.
	/// </summary>
	void Motion()
	{
		if (move_speed <= 0.1f)
			return;

		float delta = Vector3.Distance (player.transform.position, t2.position);

		// The step is the smaller of the distance to t2 and speed × deltaTime, so the train never
		// overshoots the marker.
		player.Move (Mathf.Min (delta, move_speed * Time.deltaTime), t2);
        

		// A waypoint counts as reached when within check_dist or once it lies behind the train
		// (local z ≤ 0).
		if (delta < check_dist || player.transform.InverseTransformPoint (t2.position).z <= 0)
			next_target ();
	}


    /// <summary>
    /// Waits three frames after the train leaves a stopped station, then hides the cabin mesh and
    /// collider and disables cabin entry.
    /// </summary>
    IEnumerator ResetCabin() {
        yield return null;
        yield return null;
        yield return null;

        Debug.Log("RESET CABIN");

        Debug.Log(Instance.mainTrain.prev.name);
        Debug.Log(Instance.mainTrain.prev.cabin.transform.GetChild(3).name);

        Debug.Log("RESET CABIN");

        Instance.events.DisableCabinEnter(false, false);
        Instance.mainTrain.prev.cabin.GetComponent<MeshCollider>().enabled = false;
        Instance.mainTrain.prev.cabin.GetComponent<MeshRenderer>().enabled = false;
    }
	/// <summary>
	/// Station logic, only on station nodes. Moving off after a stop closes open doors, resets the
	/// camera, drops the station camera spot, hides the get-out button and schedules ResetCabin.
	/// Otherwise, outside stop_distance_offset from the sign: a sign behind the train reports a
	/// skip, and a halt in front reports a missed stop. A halt inside the offset counts as a stop
	/// once.
	/// </summary>
	void CheckStopOnStation()
	{

        if (node.type != NodeType.Station)
			return;

        


		if (stop_on_station && move_speed >= 0.1f)
        {
            // Open doors close as the Doors button closes them, so no one boards on the way.
            if (doorsOpen)
            {
                // Uses whichever toggle is on so the matching control set stays in sync.
                ToggleButton doors = doors_button_hardcore.IsOn ? doors_button_hardcore : doors_button;
                doors.IsOn = true;
                OpenDoors(doors);
            }
            stop_on_station = false;
            if (!isPassenger) 
            SwapCamera(0);

			// Removes the station camera spot that PlayerStopedOnStation appended as the last
			// entry.
			camera_positions.RemoveAt (camera_positions.Count - 1);
            StartCoroutine(ResetCabin());
            getOutButton.gameObject.SetActive(false);
            return;
        }
       

		float stop_point_dist = Vector3.Distance (player.transform.position, station_now.GetStopSign (!revers).transform.position);

        if (stop_point_dist > station_now.stop_distance_offset)
        {
			if (player.transform.InverseTransformPoint (station_now.GetStopSign (!revers).transform.position).z < 0) {
				events.OnSignSkipped (station_now);
			} else if (move_speed <= 0.1f)
				events.MissStopOnStation ();
		}

		if (move_speed >= 0.1f)
			return;

		if (!stop_on_station)
        {
			if (stop_point_dist < station_now.stop_distance_offset)
				PlayerStopedOnStation ();
        }

	}

    /// <summary>
    /// Appends the station's camera spot and switches to it unless riding as a passenger, hides the
    /// stop sign and reports the stop to events. In freeride, non-passengers lose the get-out
    /// button here.
    /// </summary>
    void PlayerStopedOnStation() {
        if (events.Mission.freeride && !isPassenger)
        {
            Instance.getOutButton.gameObject.SetActive(false);
        }

        

        stop_on_station = true;
        camera_positions.Add (station_now.GetCameraSpot (!revers));
        if (!isPassenger)
            SwapCamera(camera_positions.Count - 1);
        // A passenger ride ends at the station it stops at.
        isPassenger = false;
        station_now.GetStopSign (!revers).SetActive (false);

        events.OnStopStation (station_now);
    }
	void DebugMethod()
	{
		Debug.DrawLine (t1.position, t2.position, Color.yellow);
	}

	public float kmh
	{
		get{
			return move_speed * kmh_mul;
		}
	}

    bool CameraIsDefault
	{
		get{
			return cam_pos_id == 0 ;
    	}
	}

	void Mesurers()
	{
        speedometre.Value = kmh;
    
        
        if (move_speed > prev_move_speed) {
			tahometre.Value = (move_speed - prev_move_speed) / max_speed_delta * tahometre.max_value;
		} else if (tahometre.Value > 1) {
			tahometre.Value -= max_speed_delta;
		}

		if (minmap.Empty) {
			SubwayNode nd = NextNode;
			if (nd.type == NodeType.Station && Vector3.Distance (nd.transform.position, player.transform.position) < 1450) {
				if (StaticData.CurrentLine == 4)
					minmap.AddStation (1450 - 960, nd.GetComponent<Station>().name);
				else
					minmap.AddStation (1450 - 360f, nd.GetComponent<Station>().name);
			}
		} else
			minmap.OnTrainMove (move_speed * Time.deltaTime);
	}

	float SpdPlusDelta{
		get{
            // The engine upgrade factor applies here again, on top of the scaling of
            // max_speed_delta in Start.
            return  spd_plus_delta.Evaluate (Mathf.Abs(move_speed) / max_speed) * max_speed_delta * (1 + StaticData.Upgrades [StaticData.SelectedTrain] [UpgradeType.Engine].Value / 100);
		}
	}

	float SpdMinusDelta{
		get{
			return spd_minus_delta.Evaluate (Mathf.Abs(move_speed) / max_speed) * max_speed_delta;
		}
	}




    /// <summary>
    /// Each boarding passenger pays 10 gold in freeride only; the passenger is cleared in every
    /// mode.
    /// </summary>
    public void OnPassangerEntered(Passenger man) {
        if (events.Mission.freeride)
            events.AddGold(10);
        man.Clear();
    }

	/// <summary>
	/// Runs another train along the opposite direction's waypoints of the given node at 40 units
	/// per second. Within 10 units of the end it is parked at the world origin.
	/// </summary>
	IEnumerator StartRandomTrain(SubwayNode node_to_ride)
	{
        Vector3 start_local_pos = !revers ? node_to_ride.WayPointRevers[0] : node_to_ride.WayPointDirect[0];
        Vector3 end_local_pos = !revers ? node_to_ride.WayPointRevers[node_to_ride.WayPointRevers.Length - 1] : node_to_ride.WayPointDirect[node_to_ride.WayPointDirect.Length - 1];
        some_train.transform.SetParent(node_to_ride.transform);
        some_train.transform.localPosition = start_local_pos;
        some_train.transform.localRotation = Quaternion.LookRotation(end_local_pos - some_train.transform.localPosition);

        while (Vector3.Distance(some_train.transform.localPosition, end_local_pos) > 10)
        {
            some_train.transform.localPosition = Vector3.MoveTowards(some_train.transform.localPosition, end_local_pos, 40 * Time.deltaTime);
            yield return null;
        }

        some_train.transform.position = Vector3.zero;
    }

	void next_target()
	{
		t1.position = t2.position;
        SelectNextWP();
    }

	/// <summary>
	/// Near the end of the node's list it hands over to LastWPInNode; otherwise t2 moves to the
	/// next waypoint. A t2 behind the train makes it step ind and recurse until a forward waypoint
	/// or the next node is found. t2 is then aimed along t1→t2, and the train turns toward it at
	/// calculated_rotate_speed.
	/// </summary>
	void SelectNextWP()
    {
        if(ind +1 >= (revers ? node.WayPointRevers.Length - 1 : node.WayPointDirect.Length - 1))
        {
            LastWPInNode();
        }
        else
            t2.position = node.transform.TransformPoint (revers ? node.WayPointRevers [ind + 1] : node.WayPointDirect [ind + 1]);

        if (player.transform.InverseTransformPoint (t2.position).z <= 0) {
			ind++;
			SelectNextWP ();
		}
			

        t2.rotation = Quaternion.LookRotation(t2.position - t1.position);
		player.transform.rotation = Quaternion.Slerp (player.transform.rotation, t2.rotation, Time.deltaTime * calculated_rotate_speed);
        ind++;
    }

    SubwayNode NextNode{
		get{
            return revers ? node.prev : node.next;
		}
	}

    SubwayNode PrevNode
    {
        get
        {
            return revers ? node.next : node.prev;
        }
    }

    /// <summary>
    /// At a Finish node revers flips first, so NextNode leads back the way the train came. Entering
    /// a station node calls StationReached, and leaving one calls LeaveStation. Spots are prepared
    /// at the upcoming station, and t2 is placed on waypoint 1 of the new node. A node whose log
    /// contains "some_train_enable" also starts the other train.
    /// </summary>
    void LastWPInNode()
    {
        if (node.type == NodeType.Finish)
        {
            revers = !revers;

            
        }
        
        node = NextNode;

        if (node.type == NodeType.Station)
		{
			StationReached ();
		}
		else if (PrevNode.type == NodeType.Station)
		{
			LeaveStation ();
		}

        SubwayNode new_next_node = NextNode;
        if (new_next_node.type == NodeType.Station)
        {
            new_next_node.GetComponent<Station>().InitSpots(!revers, (int)StaticData.Upgrades[StaticData.SelectedTrain][UpgradeType.Capacity].Value);
        }

        ind = 1;
        

        t2.position = node.transform.TransformPoint(revers ? node.WayPointRevers[ind] : node.WayPointDirect[ind]);

        events.OnNextNode(node);
        HideUnusedNodes();

        if (node.data.log.Contains("some_train_enable"))
            StartCoroutine(StartRandomTrain(node));
    }

    /// <summary>
    /// Makes the node's Station current, reports entry, shows the stop sign for this side and
    /// updates the exit point.
    /// </summary>
    void StationReached()
    {
		
		station_now = node.GetComponent<Station> ();
		events.OnEnterStation (station_now);
		station_now.GetStopSign (!revers).SetActive (true);
		currentGetOutPosition = station_now.GetExitPoint (!revers);

		snd_controller.EnterStation ();
    }

    /// <summary>
    /// A stop sign left behind beyond the offset is reported as skipped before the leave event.
    /// Clearing station_now makes later calls return early and makes OpenDoors refuse.
    /// </summary>
    void LeaveStation()
    {
        if (station_now == null)
            return;

		float stop_point_dist = Vector3.Distance (player.transform.position, station_now.GetStopSign (!revers).transform.position);
		if (player.transform.InverseTransformPoint (station_now.GetStopSign (!revers).transform.position).z < 0 && stop_point_dist > station_now.stop_distance_offset)
			events.OnSignSkipped (station_now);

        

        Debug.Log("LEAVE");
		events.OnLeaveStation (station_now);
		doors_were_closed_on_this_station = false;
        station_now = null;
		snd_controller.LeaveStation ();


        Instance.getOutButton.gameObject.SetActive(false);



    }


#region Score

    /// <summary>
    /// Freeride continues to save, prompt and pause only when on the newest line below 8; otherwise
    /// it returns without pausing. Missions show the win screen, advance progress and add the
    /// reward to gold.
    /// </summary>
    public void Win()
    {
        events.achiev_screen.gameObject.SetActive(false);

        

        if (events.Mission.freeride)
        {
            if (StaticData.CurrentLine == StaticData.LastLine && StaticData.LastLine < 8)
            {
            }
            else
                return;
        }
        else
        {
            win_screen.SetActive(true);
            
            // Each line has its own level counter; finishing its newest level raises it until the
            // cap (10 for lines 1–3, 15 for 4–6), and winning the last level while the line is the
            // newest open one unlocks the next line.
            switch (StaticData.CurrentLine)
            {
                case 1:
                    if (StaticData.CurrentLevel == StaticData.LastUsLevel && StaticData.LastUsLevel < 10)
                    {
                        StaticData.LastUsLevel++;
                    }
                    else if (StaticData.CurrentLevel == 10 && StaticData.LastLine == StaticData.CurrentLine)
                    {
                        StaticData.LastLine++;
                    }
                    break;
                case 2:
                    if (StaticData.CurrentLevel == StaticData.LastUkLevel && StaticData.LastUkLevel < 10)
                    {
                        StaticData.LastUkLevel++;
                    }
                    else if (StaticData.CurrentLevel == 10 && StaticData.LastLine == StaticData.CurrentLine)
                    {
                        StaticData.LastLine++;
                    }
                    break;
                case 3:
                    if (StaticData.CurrentLevel == StaticData.LastJapLevel && StaticData.LastJapLevel < 10)
                    {
                        StaticData.LastJapLevel++;
                    }
                    else if (StaticData.CurrentLevel == 10 && StaticData.LastLine == StaticData.CurrentLine)
                    {
                        StaticData.LastLine++;
                    }
                    break;
                case 4:
                    if (StaticData.CurrentLevel == StaticData.LastRuLevel && StaticData.LastRuLevel < 15)
                    {
                        StaticData.LastRuLevel++;
                    }
                    else if (StaticData.CurrentLevel == 15 && StaticData.LastLine == StaticData.CurrentLine)
                    {
                        StaticData.LastLine++;
                    }
                    break;
                case 5:
                    if (StaticData.CurrentLevel == StaticData.LastIndLevel && StaticData.LastIndLevel < 15)
                    {
                        StaticData.LastIndLevel++;
                    }
                    else if (StaticData.CurrentLevel == 15 && StaticData.LastLine == StaticData.CurrentLine)
                    {
                        StaticData.LastLine++;
                    }
                    break;
                case 6:
                    if (StaticData.CurrentLevel == StaticData.LastGerLevel && StaticData.LastGerLevel < 15)
                    {
                        StaticData.LastGerLevel++;
                    }
                    else if (StaticData.CurrentLevel == 15 && StaticData.LastLine == StaticData.CurrentLine)
                    {
                        StaticData.LastLine++;
                    }
                    break;

                default:
                    break;
            }

            win_reward.text = events.Mission.reward.ToString();
            StaticData.gold += events.Mission.reward;
        }

        StaticData.Save();

        if (StaticData.CurrentLevel == 1 || StaticData.CurrentLevel == 3 || StaticData.CurrentLevel == 5)
        {
            if (StaticData.CurrentLine == 1 && PlayerPrefs.GetInt("RateUs", 0) == 0)
                TalroDor.VSRATE.RateUsManager.ShowRateUsMessage();
        }

        Pause();
    }


    /// <summary>
    /// Counts consecutive losses on one line and level. The first loss sets the count to 0, so the
    /// skip offer appears on the fifth loss in a row (count 4).
    /// </summary>
    public void Lose()
    {
        events.achiev_screen.gameObject.SetActive(false);

        lose_screen.SetActive(true);

        if (StaticData.lastLosedLine == StaticData.CurrentLine && StaticData.lastLosedLevel == StaticData.CurrentLevel)
        {
            StaticData.levelsLosed++;

            if (StaticData.levelsLosed > 3)
                skip_screen.SetActive(true);
        }
        else
        {
            StaticData.lastLosedLine = StaticData.CurrentLine;
            StaticData.lastLosedLevel = StaticData.CurrentLevel;
            StaticData.levelsLosed = 0;
        }


        StaticData.Save();

        Pause();
    }

#endregion

	public void FreeGames()
	{

	}

    /// <summary>
    /// timeScale 0 also halts FixedUpdate; the flag guards it as well.
    /// </summary>
    public void Pause()
    {

        pause = true;
		Time.timeScale = 0f;
    }

	public void Resume()
    {
        
        pause = false;
        Time.timeScale = 1f;
    }

	/// <summary>
	/// Resumes first so the loaded scene runs at normal time, and saves before leaving.
	/// </summary>
	public void Menu()
	{
		Resume ();
		StaticData.Save ();
        loading_screen.SetActive(true);
		SceneManager.LoadScene ("Menu");
    }

	/// <summary>
	/// The static flag tells the menu scene to open the upgrade screen.
	/// </summary>
	public void Upgrades()
	{
		MenuController.load_upgrade = true;
		Menu ();
	}

	public void Restart()
	{
		Resume ();
		StaticData.Save ();
        loading_screen.SetActive(true);
        SceneManager.LoadScene ("Game");
	}

	public void NextLevel()
	{
			// Past a line's last mission (10 on lines 1–3, 15 on 4–6) the same mission plays again.
			if (StaticData.CurrentLevel < 10 || StaticData.CurrentLine >= 4 && StaticData.CurrentLevel < 15)
			StaticData.CurrentLevel++;

		Resume ();
		StaticData.Save ();
        loading_screen.SetActive(true);
        SceneManager.LoadScene ("Game");
	}

    /// <summary>
    /// A skip advances exactly like a win.
    /// </summary>
    public void SkipLevel()
    {
        NextLevel ();
    }

	public void RateUs()
	{
		Application.OpenURL ( URL );
	}

	/// <summary>
	/// Door toggle handler. Away from a stopped station, an off toggle is forced off and nothing
	/// else runs. Otherwise the toggle flips: on plays the open sound and sends waiting passengers
	/// to the train; off notifies the station and plays the close sound with a callback. Each car
	/// from mainTrain.prev backward then gets a "Right" or "Left" trigger for the platform side.
	/// </summary>
	public void OpenDoors(ToggleButton sender)
    {


        if (station_now == null || !stop_on_station) { 
            if (!sender.IsOn)
            {
                sender.IsOn = false;
                return;
            }
        }

        Debug.Log("!!!!!!!!!!");

        doorsOpen = true;

        Train train = mainTrain.prev;

        sender.IsOn = !sender.IsOn;

        if (sender.IsOn)
        {
            snd_controller.OpenDoors();
            station_now.GoToTrain( !revers, player );
        }
        else {

            doorsOpen = false;
            station_now.DoorsClosed (!revers);

            // Passed to CloseDoors; in freeride it marks the doors as closed at this station, and
            // LeaveStation resets the flag.
            System.Action onclose = () =>
            {
                if (!doors_were_closed_on_this_station && events.Mission.freeride)
                {
                    doors_were_closed_on_this_station = true;
                }
            };

            snd_controller.CloseDoors(onclose);
        }


        
        while (train != null)
        {
            Transform[] doors = train.GetDoors(node.GetComponent<Station>().platform_at_right);
            for (int i = 0; i < doors.Length; i++){
				Transform door = doors[i];
				if(StaticData.CurrentLine >= 4)
                	door.parent.parent.parent.GetComponent<Animator>().SetTrigger(node.GetComponent<Station>().platform_at_right ? "Right" : "Left");
                else
                 door.parent.parent.GetComponent<Animator>().SetTrigger(node.GetComponent<Station>().platform_at_right ? "Right" : "Left");
                // Only the first door of each car is used to reach its animator.
                break;
            }
            train = train.prev;

        }
    }

    /// <summary>
    /// Open-only variant without a toggle; it does nothing unless stopped at a station.
    /// </summary>
    public void OpenDoors(){
        if (station_now == null || !stop_on_station)
            return;

        Debug.Log("!!!!!!!!!!");

        doorsOpen = true;

        Train train = mainTrain.prev;


        snd_controller.OpenDoors();
        station_now.GoToTrain(!revers, player);
        

        while (train != null)
        {
            Transform[] doors = train.GetDoors(node.GetComponent<Station>().platform_at_right);
            for (int i = 0; i < doors.Length; i++)
            {
                Transform door = doors[i];
                if (StaticData.CurrentLine >= 4)
                    door.parent.parent.parent.GetComponent<Animator>().SetTrigger(node.GetComponent<Station>().platform_at_right ? "Right" : "Left");
                else
                    door.parent.parent.GetComponent<Animator>().SetTrigger(node.GetComponent<Station>().platform_at_right ? "Right" : "Left");
                break;
            }
            train = train.prev;

        }

    }

    /// <summary>
    /// Slider fraction of max_speed: 0.5 with max 60 gives 30.
    /// </summary>
    public void ChangeSpeed(Slider speed_slider)
	{
		target_speed = speed_slider.value * max_speed;
	}

    /// <summary>
    /// The float overload is absolute, while the int overload multiplies by max_speed:
    /// ChangeSpeed(1) is full speed, ChangeSpeed(1f) is 1.
    /// </summary>
    public void ChangeSpeed(float value) {
        target_speed = value;
    }
    public void ChangeSpeed(int value) {
        target_speed = value * max_speed;
    }

    /// <summary>
    /// Slider fraction of max_brake_speed: 0.25 with 80 gives 20.
    /// </summary>
    public void ChangeBrake(Slider brake_slider)
	{
		brake_speed = brake_slider.value * max_brake_speed;
	}


    public void ChangeBrake(float value) {
        brake_speed = value;
    }


    /// <summary>
    /// Unlike ChangeSpeed(int), this overload is absolute.
    /// </summary>
    public void ChangeBrake(int value) {
        brake_speed = value;
    }


    /// <summary>
    /// Full brake, as used by the autopilot at the stop sign.
    /// </summary>
    public void ChangeBrake()
    {
        brake_speed = max_brake_speed;
    }


    /// <summary>
    /// Saves the choice and shows only the matching control set.
    /// </summary>
    public void ChooseSetting(int i) {
        PlayerPrefs.SetInt("controls", i);

        if (PlayerPrefs.GetInt("controls", 1) == 1) {
            arcadeControls.SetActive(true);
            hardcoreControls.SetActive(false);
        }
        else {
            arcadeControls.SetActive(false);
            hardcoreControls.SetActive(true);
        }
    }

	public void RemoveBrake()
	{
		brake_speed = 0f;
	}



	/// <summary>
	/// Reverse can be toggled only below 0.1 speed; the button changes state only when the toggle
	/// is accepted.
	/// </summary>
	public void ChangeDirection(SwitchButton sender)
	{


        if (Mathf.Abs (move_speed) < 0.1f) {
			move_back = !move_back;
			sender.Switch ();
		}
    }

	public void Lights()
	{
		lights_on = !lights_on;
		for (int i = 0; i < lights.Length; i++)
			lights [i].enabled = lights_on;
	}

    /// <summary>
    /// A negative id cycles views: past the last entry, or on the last entry in a tunnel, it wraps
    /// to 0. An id of -2 acts only when view 2 is current and then cycles. View 0 parents the
    /// camera to this object; others parent it to their spot. View 1 is the cabin: mouse look
    /// starts, the lead car's renderers hide and only its cabin mesh and collider show. Other views
    /// restore the car and hide the cabin. Nothing changes while the train is in a tunnel.
    /// </summary>
    public void SwapCamera(int id = -1)
	{

        camIsCabine = false;

        if (FindObjectOfType<MainTrain>().in_tunnel)
            return;

        if (id == -2 && cam_pos_id != 2) {
            return;
        }


        if (id < 0)
        {
            cam_pos_id++;
            if (cam_pos_id >= camera_positions.Count || (cam_pos_id >= camera_positions.Count - 1 && player.in_tunnel))
                cam_pos_id = 0;
        }
        else
            cam_pos_id = id;



        if (CameraIsDefault)
        {
            cam.transform.SetParent(transform);
            cam.transform.position = camera_positions[0].parent.position;
			cam.transform.rotation = camera_positions[0].parent.rotation;
            Debug.Log("CameraIsDefault");
            camId = -1;
        }
        else
        {
            cam.transform.SetParent (camera_positions [cam_pos_id]);
			cam.transform.localPosition = Vector3.zero;
            cam.transform.localEulerAngles = Vector3.zero;

            Debug.Log(cam_pos_id);
            if (cam_pos_id == 1) {
                camIsCabine = true;

                camera_positions[cam_pos_id].transform.localEulerAngles = Vector3.zero;
                cam.transform.localPosition = Vector3.zero;
                cam.transform.localEulerAngles = Vector3.zero;
                
                
                camId = 1;

                Debug.Log(camera_positions[cam_pos_id]);
                Debug.Log(cam);
                m_MouseLook.Init(camera_positions[cam_pos_id], cam.transform);



                Renderer[] rndr = mainTrain.prev.GetComponentsInChildren<Renderer>();
                foreach (var r in rndr) {
                    r.enabled = false;
                }
                Instance.mainTrain.prev.cabin.GetComponent<MeshCollider>().enabled = true;
                mainTrain.prev.cabin.GetComponent<Renderer>().enabled = true;

                Debug.Log("ENABLE CABIN");
            }
            else {
                camId = -1;

                Renderer[] rndr = mainTrain.prev.GetComponentsInChildren<Renderer>();
                foreach (var r in rndr) {
                    r.enabled = true;
                }

                mainTrain.prev.cabin.GetComponent<Renderer>().enabled = false;
                events.DisableCabinEnter(false, false);
                Instance.mainTrain.prev.cabin.GetComponent<MeshCollider>().enabled = false;


                if (!events.onStation) {
                    mainTrain.prev.cabin.GetComponent<Renderer>().enabled = false;
                    events.DisableCabinEnter(false, false);
                    Instance.mainTrain.prev.cabin.GetComponent<MeshCollider>().enabled = false;

                }
            }
        }
    }
}
