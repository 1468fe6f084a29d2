using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the station and door sounds of the train.
/// </summary>
public class SoundController : MonoBehaviour {
    #region Variables
    public AudioSource enter_station, leave_station, open_doors, close_doors;
    #endregion

    #region Methods
    public void EnterStation() {
        enter_station.Play();
    }

    public void LeaveStation() {
        leave_station.Play();
    }

    public void OpenDoors() {
        open_doors.Play();
    }

    /// <summary>
    /// Plays the closing sound and runs onclose once it has finished.
    /// </summary>
    public void CloseDoors(Action onclose) {
        close_doors.Play();
        StartCoroutine(cr_WaitClose(onclose));
    }

    private IEnumerator cr_WaitClose(Action onclose) {
        while (close_doors.isPlaying)
            yield return null;
        onclose();
    }
    #endregion
}
