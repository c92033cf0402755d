/*
 * Each frame this moves the object toward destination at moveSpeed units per second and turns it
 * toward the destination's rotation. Once both position and rotation match, it removes itself.
 */
using UnityEngine;

public class AnimateObject : MonoBehaviour
{

    public Transform destination;

    public float moveSpeed = 4f;

    public float rotateSpeed = 2f;

    // Update is called once per frame
    void Update()
    {
        if (destination)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, destination.rotation, Time.deltaTime * rotateSpeed);

            transform.position = Vector3.MoveTowards(transform.position, destination.position, Time.deltaTime * moveSpeed);

            // Destroy(this) removes only this component, not the GameObject; Unity's Vector3 and
            // Quaternion == comparisons are approximate, so tiny float differences still count as
            // arrived.
            if (transform.position == destination.position && transform.rotation == destination.rotation)
                Destroy(this);
        }
    }

}
