using UnityEngine;
using UnityEngine.UI;
public class RockCollection : MonoBehaviour
{
    [SerializeField] private Text _countText;

    /// <summary>
    /// Static, so the count is shared by every instance; GamePlayUIManager resets it when a level
    /// loads.
    /// </summary>
    internal static int count=0;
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
