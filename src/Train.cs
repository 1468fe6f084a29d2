using UnityEngine;

/// <summary>
/// One car of a train. Cars are chained through prev (the car behind) and next (the car ahead).
/// </summary>
public class Train : MonoBehaviour {
    #region Variables
    public Train prev, next;
    public Transform backward;              //  coupling point behind the car, the next car follows it
    public GameObject cabin;                //  child 1 is the spot inside the cab
    public Transform cabinLookPoint;
    public MeshRenderer[] meshes;           //  shell and doors, hidden while walking inside
    public Transform[] left_doors, right_doors;
    public GameObject interior;
    public Vector3 out_spawn_point;
    public Transform[] inner_spawn_points;
    #endregion

    #region Methods
    /// <summary>
    /// Doors on the given side of the car.
    /// </summary>
    public Transform[] GetDoors(bool right) {
        return right ? right_doors : left_doors;
    }

    /// <summary>
    /// Moves towards the target by speed, faces along the way from where its backward point was,
    /// so the car trails through curves, and pulls the car behind after the backward point.
    /// </summary>
    public virtual void Move(float speed, Transform target) {
        Vector3 rear = backward.position;
        transform.position = Vector3.MoveTowards(transform.position, target.position, speed);
        transform.rotation = Quaternion.LookRotation(transform.position - rear);
        if (prev != null)
            prev.Move(speed, backward);
    }
    #endregion
}
