using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Raises the level-failed event one second after a collider tagged ItemTag enters this trigger;
/// each entry starts its own delayed call.
/// </summary>
public class DropedItemSensor : MonoBehaviour
{

    [SerializeField]
    private string ItemTag = "Rock";

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == ItemTag)
        {
            StartCoroutine("LevelFailed");
        }
    }

    private IEnumerator LevelFailed()
    {
        yield return new WaitForSeconds(1.0f);
        EventManager.Instance.LevelFailedEvent();
    }

}
