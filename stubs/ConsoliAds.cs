// Stand-in for the ConsoliAds ad service. Not rebuilt: it shows no ads; it prints each call and
// keeps whether a banner shows. A rewarded video is always available and ends on a later frame.
using System;
using UnityEngine;

public class ConsoliAds : MonoBehaviour
{
    public static ConsoliAds Instance;
    public static bool AdCalled;
    public static event Action onRewardedVideoAdCompletedEvent;

    public bool bannerShowing;
    bool videoPlaying;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        if (!videoPlaying) return;
        videoPlaying = false;
        print("ConsoliAds: rewarded video completed");
        onRewardedVideoAdCompletedEvent?.Invoke();
    }

    public void ShowBanner(int id)
    {
        print("ConsoliAds: show banner " + id);
        bannerShowing = true;
    }

    public void HideBanner()
    {
        print("ConsoliAds: hide banner");
        bannerShowing = false;
    }

    public void ShowInterstitial(int id) => print("ConsoliAds: show interstitial " + id);

    public bool IsRewardedVideoAvailable(int id) => true;

    public void ShowRewardedVideo(int id)
    {
        print("ConsoliAds: show rewarded video " + id);
        videoPlaying = true;
    }
}
