/*
 * Switches two lists of objects: it turns on those in enableObjects and turns off those in
 * disableObjects. This happens once in Awake when playOnAwake is set, or whenever a collider with
 * interactableTag enters the trigger while isTrigger is set.
 */
using UnityEngine;

public class EnableDisableObjects : MonoBehaviour
{
    [SerializeField]
    private bool isTrigger;

    [SerializeField]
    private GameObject[] enableObjects;

    [SerializeField]
    private GameObject[] disableObjects;

    [SerializeField]
    private bool playOnAwake = true;

    [SerializeField]
    private string interactableTag = "Player";

    void Awake()
    {
        if (playOnAwake)
        {
            HandleObjects();
        }
    }

    public void HandleObjects()
    {
        EnableObjects(true);
        DisableObjects(true);
    }

    /// <summary>
    /// The flag goes straight to SetActive, so EnableObjects(false) turns this list off.
    /// </summary>
    public void EnableObjects(bool enable)
    {
        foreach (GameObject obj in enableObjects)
        {
            obj.SetActive(enable);
        }
    }

    /// <summary>
    /// The flag is inverted, so DisableObjects(true) deactivates the list and DisableObjects(false)
    /// reactivates it.
    /// </summary>
    public void DisableObjects(bool disable)
    {
        foreach (GameObject obj in disableObjects)
        {
            obj.SetActive(!disable);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (isTrigger)
        {
            if (other.gameObject.tag == interactableTag)
            {
                HandleObjects();
            }
        }
    }
}
