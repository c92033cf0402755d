/*
 * Starts the rigidbody moving right at force speed on wake. It stops the body when it enters a
 * trigger tagged Rock, and also stops it once StoneCollector.done is true, unless a rock stopped
 * it first.
 */
using UnityEngine;

public class AddDirectionalForce : MonoBehaviour
{
    Rigidbody rb;
    public float force = 1;
    bool triggerd = false;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        rb.velocity = Vector3.right * force;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Rock")
        {
            rb.velocity = Vector3.zero;
            triggerd = true;
        }
    }

    private void Update()
    {
        if (StoneCollector.done)
        {
            if (!triggerd)
            {
                rb.velocity = Vector3.zero;
            }
        }
    }
}
