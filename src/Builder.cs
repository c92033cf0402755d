using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every delay seconds, a coroutine spawns a copy of _prefab and sends it, through AnimateObject,
/// to the next child of _props in index order. The copies are parented under a "Builder" object
/// created in Start. One extra step after the last child runs the finishing actions.
/// </summary>
public class Builder : MonoBehaviour
{
    [SerializeField]
    private bool playOnAwake = true;//used to start building process on scene load

    [SerializeField]
    private Transform _props;

    [SerializeField]
    private GameObject _prefab;

    [SerializeField]
    private Transform _prefabPosition;

    [SerializeField]
    private string interactableTag = "Player";

    [SerializeField]
    private bool destroyInteractable;

    [SerializeField]
    private float delay = 2f;

    [SerializeField]
    private float destroyWait = 4f;

    [SerializeField]
    private bool enableCamera ;
    GameObject parent;

    int count;

    [SerializeField]
    GameObject nextObjective;

    // Use this for initialization
    void Start()
    {
        parent = new GameObject("Builder");

        if (playOnAwake)
            StartBuilding();
    }

    public void StartBuilding()
    {
        StartCoroutine(InstantiateObjectCoroutine());
    }

    /// <summary>
    /// The loop runs childCount + 1 times: with 3 children, counts 0, 1 and 2 spawn pieces and
    /// count 3 runs the finishing branch, which makes count 4 and ends the loop after one more
    /// wait.
    /// </summary>
    IEnumerator InstantiateObjectCoroutine()
    {
        // enableCamera needs an EnableDisableObjects component on this same object.
        if (enableCamera)
            GetComponent<EnableDisableObjects>().HandleObjects();

        while (count <= _props.childCount)
        {
            InstantiateObject();
            yield return new WaitForSeconds(delay);
        }

        

    }

    [SerializeField]
    bool destroyBuilder;
    [SerializeField]
    bool destroyProps;
    [SerializeField]
    bool completeLevelOnBuild;
    void InstantiateObject()
    {
        // Incrementing count here is what ends the coroutine loop; the finishing actions run only
        // once.
        if(count>= _props.childCount)
        {
            if (nextObjective)
                nextObjective.SetActive(true);

            if (completeLevelOnBuild)
            {
                EventManager.Instance.LevelCompleteEvent();
            }

            if (destroyBuilder)
            {
                print("Destroy me");
                Destroy(gameObject, destroyWait);
            }

            if (destroyProps)
                Destroy(parent, destroyWait);
            count++;
            return;
        }

        // Falls back to this object's transform and keeps it for later spawns.
        if (_prefabPosition == null)
            _prefabPosition = transform;

            GameObject temp = Instantiate(_prefab, _prefabPosition.position, _prefabPosition.rotation);
            temp.GetComponent<AnimateObject>().destination = _props.GetChild(count);

            temp.transform.SetParent(parent.transform);
        count++;
    }

    /// <summary>
    /// The collider is switched off here, so a matching entry starts building only once; the first
    /// child, if any, is hidden first.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        print("name of tr: " + other.gameObject.tag);
        if (other.gameObject.tag == interactableTag)
        {
            if (transform.childCount > 0)
                transform.GetChild(0).gameObject.SetActive(false);

            GetComponent<BoxCollider>().enabled =false;
            BuilderProp.picked = false;

            if (destroyInteractable)
                Destroy(other.gameObject);
            StartBuilding();
        }
    }
}
