/*
 * Lets the walking player enter and leave the train cab and its carriages. Each frame it casts a
 * ray along its local forward axis, updates the UI's enter-button mode from the tag it hits, and
 * remembers the carriage in view. Trigger callbacks do the same for cab and train-entry zones. The
 * button handlers then act on that remembered carriage: they teleport the first-person controller,
 * parent or unparent this object, and hide or show carriage, door and neighbour meshes or the
 * first car's renderers. currentCarriage is shared by the ray, the cabin trigger and the handlers,
 * so one of these must set it before a handler runs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// RCC player camera enter/exit script
/// </summary>
public class RCCEnterExitPlayer : MonoBehaviour {
    public Button getInButton;
    public Button getInCarriageButton;
    public Button getOutCarriageButton;
    public Button getInCabinButton;
    public Button getOutCabinButton;
    public bool showGui = false;
    private RaycastHit hit;
    private const string exitEnterButton = "ExitEnterButton";
    public bool canAct = false;
    public float maxRayDistance = 2f;
    Vector3 raycastDirection;
    public bool inside;
    private Vector3 fixRayCast = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Set by an EnterCarriage ray hit or an EnterCabine trigger and never cleared here, so it
    /// keeps the last carriage found.
    /// </summary>
    private Train currentCarriage;
    /// <summary>
    /// Set on entering an EnterTrain trigger and cleared on leaving it; Update's canAct branch
    /// reads it.
    /// </summary>
    private Train curTrain;
    public bool inCabin;
    public RCCEnterExitCar rccEnterExitCar;

    public void OnEnable() {
        rccEnterExitCar = MainController.Instance.player.prev.GetComponent<RCCEnterExitCar>();
    }

    public void CoroutineStartForDCP() {
        StartCoroutine(rccEnterExitCar.Act(gameObject));
    }

    void Start() {
        // The get-in button starts rccEnterExitCar.Act directly. canAct is set and cleared within
        // the same call, so it is never still true when Update next runs.
        getInButton.onClick.AddListener(() => { canAct = true; showGui = false; getInButton.gameObject.SetActive(false); CoroutineStartForDCP(); canAct = false; });
        getInCarriageButton.onClick.AddListener(() => { GetInCarriage(); });
        getOutCarriageButton.onClick.AddListener(() => { GetOutCarriage(); });
        getInCabinButton.onClick.AddListener(() => { GetInCabine(); });
        getOutCabinButton.onClick.AddListener(() => { GetOutCabine(); });
        raycastDirection = new Vector3(0f, 0f, 1f);
    }

    private void OnDisable() {
        if (getInButton)
            getInButton.gameObject.SetActive(false);
        if (getInCabinButton)
            getInCabinButton.gameObject.SetActive(false);
    }

	private void Update () {

        // When canAct is set from outside, the car found above curTrain is acted on, so curTrain
        // must first be set by an EnterTrain trigger.
        if (canAct) {

            StartCoroutine(curTrain.transform.GetComponentInParent<RCCEnterExitCar>().Act(gameObject));
            canAct = false;
        }

        Vector3 fwd = transform.TransformDirection(raycastDirection);
        Debug.DrawRay(transform.position + fixRayCast, fwd * maxRayDistance, Color.green, 0.5f);
        // EnterTrain and ExitCarriage hits change nothing. An EnterCarriage hit counts only while
        // outside with the doors open; it then sets carriage mode and records the carriage. An
        // ExitCabine hit while in the cab hides the carriage and cab-exit buttons. Any other hit
        // hides the get-in-carriage button.
        if (Physics.Raycast(transform.position + fixRayCast, fwd, out hit, maxRayDistance)) {           
            if (hit.transform.CompareTag("EnterTrain")) {                
            } else if (!inside && hit.transform.CompareTag("EnterCarriage") && MainController.Instance.doorsOpen)
            {                
                MainController.Instance.uiController.enterButtonMode = UIController.EnterButtonMode.carriege;
                getInCarriageButton.gameObject.SetActive(false);
                getOutCarriageButton.gameObject.SetActive(false);
                currentCarriage = hit.transform.GetComponent<Train>();                
            } else if (hit.transform.CompareTag("ExitCarriage")) {
            } else
            {
                if (hit.transform.CompareTag("ExitCabine") && inCabin)
                {
                    getInCarriageButton.gameObject.SetActive(false);
                    getOutCarriageButton.gameObject.SetActive(false);
                    getOutCabinButton.gameObject.SetActive(false);                    
                } else
                {
                    getInCarriageButton.gameObject.SetActive(false);
                    showGui = false;
                }
            }
        } else {

            // On a miss the mode is reset to none unless it is train, so the train mode set by the
            // EnterTrain trigger survives the player looking away.
            if(MainController.Instance.uiController.enterButtonMode != UIController.EnterButtonMode.train)
                MainController.Instance.uiController.enterButtonMode = UIController.EnterButtonMode.none;

            getInCarriageButton.gameObject.SetActive(false);
            showGui = false;
        }
	}

    /// <summary>
    /// Toggles the carriage's shell meshes and the first MeshRenderer under each part of every left
    /// and right door. It also toggles the shells of the neighbouring carriages when they exist.
    /// Entering passes false so these meshes do not hide the interior.
    /// </summary>
    private void EnableMeshes(bool enable)
    {
        foreach (MeshRenderer m in currentCarriage.meshes)
            m.enabled = enable;

        foreach (Transform doors in currentCarriage.left_doors)
            foreach (Transform part in doors.transform)
                part.GetComponentInChildren<MeshRenderer>().enabled = enable;

        foreach (Transform doors in currentCarriage.right_doors)
            foreach (Transform part in doors.transform)
                part.GetComponentInChildren<MeshRenderer>().enabled = enable;

        if(currentCarriage.prev != null)
            foreach (MeshRenderer m in currentCarriage.prev.meshes)
                m.enabled = enable;

        if (currentCarriage.next != null)
            foreach (MeshRenderer m in currentCarriage.next.meshes)
                m.enabled = enable;
    }

    public void GetInCarriage() {
        getOutCarriageButton.gameObject.SetActive(false);
        inside = true;
        MainController.Instance.uiController.enterButtonMode = UIController.EnterButtonMode.carriege;
        getInCarriageButton.gameObject.SetActive(false);
        currentCarriage.interior.SetActive(true);
        transform.SetParent(currentCarriage.transform);
        // Parenting first keeps this object moving with the carriage. The position is stored
        // before the controller is teleported to the first inner spawn point, so it records where
        // the player stood outside.
        currentCarriage.out_spawn_point = transform.position;
        MainController.Instance.fpsController.transform.position = currentCarriage.inner_spawn_points[0].position;
        currentCarriage.cabin.GetComponent<MeshCollider>().enabled = false;
        MainController.Instance.passengerButton.gameObject.SetActive(false);
        EnableMeshes(false);
    }

    public void GetOutCarriage() {
        EnableMeshes(true);
        inside = false;
        getOutCarriageButton.gameObject.SetActive(false);
        Debug.Log("EXIT");
        currentCarriage.interior.SetActive(false);
        MainController.Instance.passengerButton.gameObject.SetActive(false);
        // Exit goes to the station spawn point nearest this object, not to the stored
        // out_spawn_point. Unparenting follows so the player stops moving with the carriage.
        MainController.Instance.fpsController.transform.position = GetNearestSpawnPoint().position;
        transform.SetParent(null);

        MainController.Instance.uiController.enterButtonMode = UIController.EnterButtonMode.none;
    }

    private void GetInCabine()
    {
        inside = true;
        inCabin = true;
        MainController.Instance.uiController.enterButtonMode = UIController.EnterButtonMode.train;
        getInCabinButton.gameObject.SetActive(false);        
        currentCarriage.out_spawn_point = transform.position;
        // The controller is moved to the cabin's second child. All renderers of the first car are
        // then hidden and only the cabin renderer and collider turned back on, so this order must
        // stay.
        MainController.Instance.fpsController.transform.position = MainController.Instance.mainTrain.prev.cabin.transform.GetChild(1).position;
        MainController.Instance.mainTrain.prev.cabin.GetComponent<MeshCollider>().enabled = true;

        Renderer[] renderers = MainController.Instance.mainTrain.prev.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers)
            r.enabled = false;

        MainController.Instance.mainTrain.prev.cabin.GetComponent<Renderer>().enabled = true;
        MainController.Instance.mainTrain.prev.cabin.GetComponent<MeshCollider>().enabled = true;
        Debug.Log("ENABLE CABIN");
    }

    /// <summary>
    /// Scans the current station's spawn points by squared distance, which keeps the same order as
    /// true distance without square roots. Points 3 and 2 units away give 9 and 4, so the second
    /// wins. Ties keep the earlier point, and an empty list returns null.
    /// </summary>
    private Transform GetNearestSpawnPoint() {
        float sqr_dist = float.MaxValue;
        Transform nearest_point = null;
        foreach (Transform t in MainController.Instance.node.GetComponent<Station>().spawnPoints)
        {
            float cur_sqr_dist = (t.position - transform.position).sqrMagnitude;
            if (cur_sqr_dist < sqr_dist)
            {
                sqr_dist = cur_sqr_dist;
                nearest_point = t;
            }
        }
        return nearest_point;
    }

    private void GetOutCabine()
    {
        inside = false;
        inCabin = false;
        MainController.Instance.uiController.enterButtonMode = UIController.EnterButtonMode.none;        
        getOutCabinButton.gameObject.SetActive(false);
        MainController.Instance.fpsController.transform.position = GetNearestSpawnPoint().position;

        // Reverses GetInCabine: all first-car renderers are shown again, then the cabin renderer
        // and collider are hidden.
        Renderer[] renderers = MainController.Instance.mainTrain.prev.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers)
            r.enabled = true;

        MainController.Instance.mainTrain.prev.cabin.GetComponent<Renderer>().enabled = false;
        MainController.Instance.mainTrain.prev.cabin.GetComponent<MeshCollider>().enabled = false;

        MainController.Instance.events.DisableCabinEnter(true, false);

    }

    /// <summary>
    /// Entering the cab trigger sets the carriage that GetInCabine and the mesh toggles act on, and
    /// shows the get-in-cab button.
    /// </summary>
    void OnTriggerEnter(Collider coll) {        
        if (coll.transform.CompareTag("EnterCabine"))
        {
            Debug.Log("OnTriggerEnter");
            currentCarriage = coll.GetComponentInParent<Train>();
            getInCabinButton.gameObject.SetActive(true);
        }

        if (coll.transform.CompareTag("EnterTrain")) {
            MainController.Instance.uiController.enterButtonMode = UIController.EnterButtonMode.train;
            curTrain = coll.GetComponentInParent<Train>();
            getInButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Leaving an EnterCabine zone hides the cab button but leaves currentCarriage set; leaving an
    /// EnterTrain zone clears curTrain.
    /// </summary>
    void OnTriggerExit(Collider coll) {
        Debug.Log("OnTriggerExit");
        if (coll.transform.CompareTag("EnterCabine"))
        {
            MainController.Instance.uiController.enterButtonMode = UIController.EnterButtonMode.none;
            getInCabinButton.gameObject.SetActive(false);
        }

        if (coll.transform.CompareTag("EnterTrain"))
        {
            MainController.Instance.uiController.enterButtonMode = UIController.EnterButtonMode.none;
            curTrain = null;
            getInButton.gameObject.SetActive(false);
        }
    }
}

/// <summary>
/// Serializable pair of a character object and the car transform it enters.
/// </summary>
[System.Serializable]
public class MessageEnterToCar
{
    public GameObject character;
    public Transform carTransform;

    public MessageEnterToCar(GameObject character, Transform carTransform)
    {
        this.character = character;
        this.carTransform = carTransform;
    }
}
