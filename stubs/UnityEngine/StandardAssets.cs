// Stand-in for the parts of Unity's Standard Assets the game uses: the on-screen Joystick and MouseLook.
using System;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>On-screen stick: CreateVirtualAxes makes it drive the axis named verticalAxisName. Nothing
    /// is drawn to push, so the player's `axis` command stands for the stick.</summary>
    public class Joystick : MonoBehaviour
    {
        public string verticalAxisName = "Vertical";

        public void CreateVirtualAxes() { }
    }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    /// <summary>Turns the character about y by "Mouse X" and pitches the camera by "Mouse Y", pitch clamped.</summary>
    [Serializable]
    public class MouseLook
    {
        public float XSensitivity = 2f;
        public float YSensitivity = 2f;
        public float MinimumX = -90f;
        public float MaximumX = 90f;
        float m_Pitch;

        public void Init(Transform character, Transform camera)
        {
            m_Pitch = Mathf.DeltaAngle(0f, camera.localEulerAngles.x);
        }

        public void LookRotation(Transform character, Transform camera)
        {
            character.localRotation = character.localRotation * Quaternion.Euler(0f, Input.GetAxis("Mouse X") * XSensitivity, 0f);
            m_Pitch = Mathf.Clamp(m_Pitch - Input.GetAxis("Mouse Y") * YSensitivity, MinimumX, MaximumX);
            camera.localRotation = Quaternion.Euler(m_Pitch, 0f, 0f);
        }
    }
}
