using UnityEngine;
using UnityEngine.UI;
public class RockCollection : MonoBehaviour
{
    [SerializeField] private Text _countText;

    /// <summary>
    /// Static, so the count is shared by every instance and is not reset when a new one is created.
    /// </summary>
    private static int count=0;
    int totalPickables;

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag=="Rock")
        {
            if(totalPickables<=0)
            {
                totalPickables = other.transform.parent.childCount;
                _countText.transform.parent.gameObject.SetActive(true);
            }
           count++;
            _countText.text = (totalPickables-count).ToString();
            // Clearing the tag stops a rock that re-enters the trigger from being counted twice.
            other.gameObject.tag=string.Empty;
            if(count>=totalPickables)
            {
                EventManager.Instance.LevelCompleteEvent();
            }
        }
    }

   
}
