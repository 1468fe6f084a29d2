using UnityEngine;

/// <summary>
/// First-person walker. The movement axes translate the body and mouse X turns the body. Mouse Y
/// pitches the child camera, kept between -75 and 75 degrees.
/// </summary>
public class OKController : MonoBehaviour
{
    private float maxY = 75.0f;
    private float minY = -75.0f;
    public GameObject camera;

    float limit = 12.0f;

    Vector3 cameraRotation;
    Vector3 playerRotation;

    public void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    void FixedUpdate()
    {
        // This one factor scales both walking speed and mouse sensitivity.
        float speed = 5.0f;

        float translationRight = Input.GetAxis("Horizontal");
        float translationForward = Input.GetAxis("Vertical");
        gameObject.transform.Translate(translationRight * speed * Time.deltaTime, 0, translationForward * speed * Time.deltaTime);

        float MouseXAxis = Input.GetAxis("Mouse X");
        float MouseYAxis = Input.GetAxis("Mouse Y");

        // Pitch clamp. When the mouse pushes toward a limit and the camera is already within 12
        // degrees of it, pitch snaps to the limit and this frame's mouse Y is ignored. DeltaAngle
        // handles the 0..360 wrap, so 350 counts as -10. A faster turn stops at the limit.
        bool max_y = (MouseYAxis < 0) ? (Mathf.DeltaAngle(cameraRotation.x, maxY) < limit && Mathf.DeltaAngle(cameraRotation.x, maxY) > -limit) : false;
        bool min_y = (MouseYAxis > 0) ? (Mathf.DeltaAngle(cameraRotation.x, minY) < limit && Mathf.DeltaAngle(cameraRotation.x, minY) > -limit) : false;

        if (max_y)
        {
            cameraRotation.x = maxY;
        }
        else if (min_y)
        {
            cameraRotation.x = minY;
        }
        else
        {
            cameraRotation = camera.transform.localEulerAngles;
            cameraRotation.x = Mathf.Clamp(Mathf.DeltaAngle(0, camera.transform.localEulerAngles.x - MouseYAxis * speed), minY, maxY);
        }

        playerRotation.y = gameObject.transform.localEulerAngles.y + MouseXAxis * speed;

        cameraRotation.z = camera.transform.localEulerAngles.z;

        camera.transform.localEulerAngles = cameraRotation;
        gameObject.transform.localEulerAngles = playerRotation;
    }
}
