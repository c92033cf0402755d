/*
 * Handles the character's trigger contacts: a "Plant Area" is hidden and fires the PickObject
 * animation trigger, and a "Wait Area" hides its first child and starts its Builder. PickCement
 * swaps the cement object for the held one.
 */
using UnityEngine;
using DG.Tweening;

public class ConstructionMan : MonoBehaviour
{
    [SerializeField] GameObject cement;
    [SerializeField] GameObject cementHolder;
    [SerializeField] GameObject nextDestination;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Plant Area")
        {
            other.gameObject.SetActive(false);
            GetComponent<Animator>().SetTrigger("PickObject");
        }
        if (other.gameObject.tag == "Wait Area")
        {
            other.transform.GetChild(0).gameObject.SetActive(false);
            other.gameObject.GetComponent<Builder>().StartBuilding();
        }
    }

    void PickCement()
    {
        cement.SetActive(false);
        cementHolder.SetActive(true);
        // The next destination is optional; when unassigned, the cement swap still happens.
        if(nextDestination) nextDestination.SetActive(true);
    }
}
