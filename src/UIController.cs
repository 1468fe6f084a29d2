/*
 * Reads the keyboard each frame and routes it to MainController and to the RCC enter/exit
 * components for speed, camera, doors, lights, horn, entering and leaving the train or carriage,
 * and the passenger popup. It also drives the station helper text and the pause menu. Awake must
 * find GameEvents before Start reads the mission. Start must assign enterExitCar before the
 * enterButtonMode setter reads it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
     
    public enum EnterButtonMode { none, train, carriege }
    public GameObject mainUI, pauseMenu, cabine;
    public Text pauseMissionText, stationHelper, passengerHelper;
    private GameEvents events;
    /// <summary>
    /// Backing field for enterButtonMode. Update reads this field directly to choose the C-key
    /// action.
    /// </summary>
    [SerializeField]
    private EnterButtonMode _enterButtonMode;
    public AudioSource toot;

    /// <summary>
    /// Holds the argument for the next Escape press. It starts false, so the first press opens the
    /// menu.
    /// </summary>
    private bool pause;
    /// <summary>
    /// These two fields are captured when the menu opens and used again when it closes.
    /// </summary>
    private bool pausedBefore;
    private CursorLockMode cursorBefore;
    private bool changeCamera;
    public RCCEnterExitCar enterExitCar;
    public RCCEnterExitPlayer enterExitPlayer;

    /// <summary>
    /// The setter refreshes the helper text from the enter/exit state at the moment of assignment.
    /// The text does not change afterwards unless the property is set again.
    /// </summary>
    public EnterButtonMode enterButtonMode {
        get {
            return _enterButtonMode;
        }
        set {
            _enterButtonMode = value;
            switch (value)
            {
                case EnterButtonMode.none:
                    stationHelper.text = string.Empty;
                    stationHelper.gameObject.SetActive(false);
                    break;
                case EnterButtonMode.train:
                    stationHelper.gameObject.SetActive(true);
                    if (enterExitCar.inTrain)
                        stationHelper.text = "Press C to exit train.";
                    else
                        stationHelper.text = "Press C to enter train.";
                    break;
                case EnterButtonMode.carriege:
                    stationHelper.gameObject.SetActive(true);
                    if (enterExitPlayer.inside)
                        stationHelper.text = "Press C to exit carriege.";
                    else
                        stationHelper.text = "Press C to enter carriege.";
                    break;
            }
        }
    }

    public void Awake()
    {
        events = FindObjectOfType<GameEvents>();
    }

    public void Start()
    {
        
        // Replaces any inspector value with the component on MainController's player.prev.
        enterExitCar = MainController.Instance.player.prev.GetComponent<RCCEnterExitCar>();

        // Goes through the property rather than the field, so the helper text is shown at start.
        enterButtonMode = EnterButtonMode.train;

        // Free ride starts with the cursor locked. Missions leave the cursor free.
        if (events.Mission.freeride)
            Cursor.lockState = CursorLockMode.Locked;
        else
            Cursor.lockState = CursorLockMode.None;
    }


    public void Cursos()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.W) && !MainController.Instance.onFoot)
            MainController.Instance.ChangeSpeed(1);
        if (Input.GetKeyDown(KeyCode.S) && !MainController.Instance.onFoot)
            MainController.Instance.ChangeSpeed(0);
        // Reassigned every frame while inside the carriage, which also rewrites the helper text
        // each frame.
        if (enterExitPlayer.inside)
            enterButtonMode = EnterButtonMode.carriege;

        if (Input.GetKeyDown(KeyCode.Escape))
            Pause(pause);

        
        if (Input.GetKeyDown(KeyCode.Tab))
            MainController.Instance.SwapCamera(-1);

        // Opening doors works only while in the train.
        if (Input.GetKeyDown(KeyCode.Space) && enterExitCar.inTrain)
            MainController.Instance.OpenDoors();
        
        if (Input.GetKeyDown(KeyCode.F))
            MainController.Instance.Lights();

        if (Input.GetKeyDown(KeyCode.E))
            toot.Play();
        
        // C does nothing unless MainController reports a stop at a station. The action depends on
        // the current mode.
        if (Input.GetKeyDown(KeyCode.C))
            if (MainController.Instance.stop_on_station)
            {
                switch(_enterButtonMode)
                {
                    case EnterButtonMode.train:
                        if (enterExitCar.inTrain)
                        {
                            enterExitCar.GetOut();
                        }
                        else
                        {
                            // canAct is true only while CoroutineStartForDCP is called, then it is
                            // reset to false.
                            enterExitPlayer.canAct = true;
                            enterExitPlayer.showGui = false;
                            enterExitPlayer.CoroutineStartForDCP();
                            enterExitPlayer.canAct = false;

                        }
                        break;
                    case EnterButtonMode.carriege:
                        if(enterExitPlayer.inside)
                        {
                            enterExitPlayer.GetOutCarriage();
                            passengerHelper.gameObject.SetActive(false);
                        } else
                        {
                            enterExitPlayer.GetInCarriage();
                            passengerHelper.gameObject.SetActive(true);
                        }
                        break;

                }

        }
        // R opens the passenger popup only inside the carriage. It pauses the game and frees the
        // cursor for the popup.
        if (Input.GetKeyDown(KeyCode.R))
            if(enterExitPlayer.inside)
            {
                MainController.Instance.passengerPopup.SetActive(true);
                MainController.Instance.Pause();
                Cursor.lockState = CursorLockMode.None;
            }


        // Runs after the C handling, so away from a station it hides the helper even if the setter
        // showed it this frame.
        if(!MainController.Instance.stop_on_station)
            stationHelper.gameObject.SetActive(false);
    }

    /// <summary>
    /// true shows the game UI and cabin, hides the menu, puts the cursor back as it was and resumes
    /// the game, unless it was already paused (briefing, win or lose screen) when the menu opened;
    /// false does the opposite, frees the cursor for the menu and pauses it. The negation is stored
    /// so the next Escape flips back.
    /// </summary>
    public void Pause(bool state)
    {
        mainUI.SetActive(state);
        cabine.SetActive(state);
        pauseMenu.SetActive(!state);
        pause = !state;
        if (!state)
        {
            pausedBefore = Time.timeScale == 0;
            cursorBefore = Cursor.lockState;
        }
        Cursor.lockState = state ? cursorBefore : CursorLockMode.None;
        // Example: a briefing has set timeScale to 0 before Escape is pressed. pausedBefore
        // becomes true, so the next Escape calls MainController.Pause and not Resume.
        if (state && !pausedBefore)
            MainController.Instance.Resume();
        else
            MainController.Instance.Pause();
    }
}
