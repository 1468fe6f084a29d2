// Stand-in for the parts of Unity's Standard Assets the game uses: the on-screen Joystick and MouseLook.
using System;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>On-screen stick. After CreateVirtualAxes its vertical value drives the input axis named
    /// verticalAxisName (written whenever the value changes).</summary>
    public class Joystick : MonoBehaviour
    {
        public string verticalAxisName = "Vertical";
        /// <summary>The stick's vertical position, -1 to 1, as the player pushes it.</summary>
        public float vertical;

        string m_Axis;
        float m_Written = float.NaN;

        public void CreateVirtualAxes()
        {
            if (m_Axis != null && m_Axis != verticalAxisName) Input.SetAxis(m_Axis, 0f);
            m_Axis = verticalAxisName;
            m_Written = float.NaN;
        }

        void Update()
        {
            if (m_Axis == null || vertical == m_Written) return;
            Input.SetAxis(m_Axis, vertical);
            m_Written = vertical;
        }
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
