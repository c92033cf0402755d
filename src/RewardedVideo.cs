using UnityEngine;
using UnityEngine.UI;
#if UNITY_ADS
using UnityEngine.Advertisements;
#endif

public class RewardedVideo : MonoBehaviour
{
    public GameObject[] videoBtns;

private void OnEnable()
{
    ConsoliAds.onRewardedVideoAdCompletedEvent += UnlockLevel;
}

private void OnDisable()
{
    ConsoliAds.onRewardedVideoAdCompletedEvent -= UnlockLevel;
}
private void UnlockLevel()
{
    Debug.Log("unlocked level");
    PlayerPrefs.SetInt("LevelOpened",PlayerPrefs.GetInt("LevelOpened")+1);
    if(PlayerPrefs.GetInt("LevelOpened")>=10)
    {
        PlayerPrefs.SetInt("LevelOpened",10);

    }
rewardBtn.SetActive(false);
 rewardBtn.transform.parent.gameObject.SetActive(false);

 
 Debug.Log("Name: "+rewardBtn.transform.root.name);
 rewardBtn.transform.parent.parent.GetComponent<Button>().interactable=true;
}
public void ShowVideo(GameObject button)
{
    Debug.Log("show video");

    ConsoliAds.Instance.ShowRewardedVideo(5);

    rewardBtn = button;
}

    void Update()
    {
        if(ConsoliAds.Instance==null)
        return;
if(ConsoliAds.Instance.IsRewardedVideoAvailable(5))
{
        Debug.Log("show video");
        if(PlayerPrefs.GetInt("LevelOpened")<10)
        videoBtns[PlayerPrefs.GetInt("LevelOpened")-1].SetActive(true);
}
        
    }

  private GameObject rewardBtn;
      
}
