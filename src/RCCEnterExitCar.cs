/*
 * Switches the player between riding in the train and walking. Start wires the shared get-out
 * button to GetOut and caches the first-person controller from MainController. Act runs GetIn and
 * then waits waitTime. GetIn hides the walker, parents it to this object, and turns on the train
 * camera, its audio listener and camera 1. GetOut reverses this: it unparents the walker at
 * MainController's current get-out position, hands audio back, and re-shows the first car before
 * hiding its cabin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// RCC car script
/// </summary>
public class RCCEnterExitCar : MonoBehaviour {
    private GameObject carCamera;
    private GameObject player;
    public Transform getOutPosition;
    public UnityEngine.UI.Button getOut;
    private bool canGetOut;
    private bool opened;
    private bool temp;
    public bool inTrain = true;
    private float waitTime = 1f;

    void Start() {
        // With none assigned, a child point is created 3 units along this object's local negative
        // x axis.
        if (!getOutPosition) {
            GameObject getOutPositionOBJ = new GameObject("Get Out Position");
            getOutPositionOBJ.transform.SetParent(transform);
            getOutPositionOBJ.transform.localPosition = new Vector3(-3f, 0f, 0f);
            getOutPositionOBJ.transform.localRotation = Quaternion.identity;
            getOutPosition = getOutPositionOBJ.transform;
        }

        getOut = MainController.Instance.getOutButton;
        getOut.onClick.AddListener(() => GetOut());
        opened = true;
        player = MainController.Instance.fpsController;
    }

    IEnumerator DisableDashboard() {
        yield return new WaitForFixedUpdate();
        foreach (GameObject ui in MainController.Instance.trainUi)
            ui.SetActive(false);
    }

    private void Update() {
        canGetOut = false;
    }

    public IEnumerator Act(GameObject fpsplayer) {
        Debug.Log(fpsplayer);

        GetIn();

        if (!opened && !temp) {
            opened = true;
            temp = true;
            temp = false;
        }
        yield return new WaitForSeconds(waitTime);
    }

    void GetIn() {
        inTrain = true;
        MainController.Instance.onFoot = false;
        MainController.Instance.uiController.enterButtonMode = UIController.EnterButtonMode.train;
        // A Joystick must exist in the scene. Renaming the vertical axis and recreating the
        // virtual axes makes the stick drive Mouse Y in the train and Vertical on foot.
        Joystick joy = (Joystick)FindObjectOfType(typeof(Joystick));
        joy.verticalAxisName = "Mouse Y";
        joy.CreateVirtualAxes();

        Debug.Log("GetIn function");

        MainController.Instance.cam.enabled = true;
        player.gameObject.SetActive(false);
        // Parenting with zero local position and rotation keeps the hidden walker riding at this
        // object's origin until GetOut unparents it.
        player.transform.SetParent(transform);
        player.transform.localPosition = Vector3.zero;
        player.transform.localRotation = Quaternion.identity;
        player.SetActive(false);

        MainController.Instance.getOutButton.gameObject.SetActive(false);

        MainController.Instance.cam.enabled = true;
        // This listener is enabled and the one under the first-person controller disabled, so only
        // one AudioListener stays active; GetOut swaps them back.
        MainController.Instance.cam.GetComponent<AudioListener>().enabled = true;
        MainController.Instance.fpsController.transform.GetChild(0).GetComponent<AudioListener>().enabled = false;

        foreach (GameObject ui in MainController.Instance.trainUi)
            ui.SetActive(false);

        MainController.Instance.SwapCamera(1);
        canGetOut = false;
    }

    public void GetOut() {
        inTrain = false;
        MainController.Instance.onFoot = true;
        MainController.Instance.uiController.enterButtonMode = UIController.EnterButtonMode.none;
        Joystick joy = (Joystick)FindObjectOfType(typeof(Joystick));
        joy.verticalAxisName = "Vertical";
        joy.CreateVirtualAxes();
        MainController.Instance.getOutButton.gameObject.SetActive(false);

        player.gameObject.SetActive(true);
        // The walker no longer rides along with the train.
        player.transform.SetParent(null);

        player.transform.position = MainController.Instance.currentGetOutPosition.position;
        player.transform.rotation = MainController.Instance.currentGetOutPosition.rotation;

        // Every renderer of the first car is turned back on, undoing the hiding done on entering
        // the cabin. The cabin renderer and collider are switched off only afterwards, so the loop
        // does not leave the cabin shell visible.
        Renderer[] renderers = MainController.Instance.mainTrain.prev.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers)
            r.enabled = true;

        player.SetActive(true);
        MainController.Instance.cam.enabled = false;
        MainController.Instance.cam.GetComponent<AudioListener>().enabled = false;
        MainController.Instance.fpsController.transform.GetChild(0).GetComponent<AudioListener>().enabled = true;

        foreach (GameObject ui in MainController.Instance.trainUi)
            ui.SetActive(false);

        MainController.Instance.mainTrain.prev.cabin.GetComponent<Renderer>().enabled = false;
        MainController.Instance.mainTrain.prev.cabin.GetComponent<MeshCollider>().enabled = false;

        MainController.Instance.events.DisableCabinEnter(true, false);
    }

    private IEnumerator SetRigidbody() {
        yield return new WaitForSeconds(3f);
    }
}
