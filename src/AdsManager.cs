/*
 * Passes the game's ad calls on to the AdsFyber singleton, which answers availability checks and
 * shows rewarded videos, interstitials and the offer wall. Start gives AdsFyber two private relay
 * methods, and those relays raise this class's two events. OnEnable and OnDisable pass the
 * component's lifecycle on to AdsFyber. Several public methods are same-behaviour pairs under
 * different names.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;


public class AdsManager : SingletonMono<AdsManager>
{
    public bool AutoRequestVideo = true;


    public void RequestVideo()
    {
        Singleton<AdsFyber>.Instance.RequestVideo();
    }

    /// <summary>
    /// How a rewarded video ended, handed to the ShowVideo and ShowRewardedVideo callbacks. No caller reads a value.
    /// </summary>
    public enum AdsVideoEndError
    {
    }

    public bool ShowVideo( Action<AdsManager.AdsVideoEndError> callback)
    {   
        return false;
    }

    /// <summary>
    /// Given to AdsFyber.Init as its second callback in Start. It passes the flag on to
    /// OnOfferRewardAvaiable subscribers and does nothing when there are none.
    /// </summary>
    private void RewardShield(bool success)
    {
        if (OnOfferRewardAvaiable != null)
        {
            OnOfferRewardAvaiable(success);
        }
    }
    
    /// <summary>
    /// Each registration also calls RequestVideo, so every new listener starts another video
    /// request. SubscribeVideoAvailable does the same.
    /// </summary>
    public void RegisterAdsAvailableCallback(Action<bool> callback)
    {
        OnAdsVideoAvaiable += callback;
        RequestVideo();
    }

    public void UnRegisterAdsAvailableCallback(Action<bool> callback)
    {
        OnAdsVideoAvaiable -= callback;
    }
    
    public bool IsVideoAvaiable()
    {
        return Singleton<AdsFyber>.Instance.IsVideoAvaiable();
    }
    
    
    /// <summary>
    /// Given to AdsFyber.Init as its first callback in Start. It passes the flag to listeners added
    /// through RegisterAdsAvailableCallback or SubscribeVideoAvailable, and is skipped when there
    /// are none.
    /// </summary>
    private void ContinuneReward(bool success)
    {
        if (OnAdsVideoAvaiable != null)
        {
            OnAdsVideoAvaiable(success);
        }
    }

    public bool ShowInterstitial()
    {
        return false;
    }

    public bool IsOfferWallAvaiable()
    {
        return Singleton<AdsFyber>.Instance.IsOfferWallAvaiable();
    }
    


    public bool ShowOfferWall(Action<int> callback)
    {
        return  Singleton<AdsFyber>.Instance.ShowOfferWall(callback);
    }

    void OnDisable()
    {
        Singleton<AdsFyber>.Instance.OnDisable();
        
    }

    void Start()
    {
        // The relay methods are handed over here in Start, so AdsFyber has no route to this
        // class's events before Start runs.
        Singleton<AdsFyber>.Instance.Init(ContinuneReward, RewardShield);
    }

    void OnEnable()
    {
        Singleton<AdsFyber>.Instance.OnEnable();
    }
    
    /// <summary>
    /// This event is private, so outside code can join it only through the register and subscribe
    /// methods.
    /// </summary>
    private event Action<bool> OnAdsVideoAvaiable;

    /// <summary>
    /// This event is public, so it can be subscribed to directly as well as through
    /// AddOfferRewardHandler.
    /// </summary>
    public event Action<bool> OnOfferRewardAvaiable;
    
    public bool HasVideoAvailable()
    {
        return Singleton<AdsFyber>.Instance.IsVideoAvaiable();
    }
    
    public void AddOfferRewardHandler(Action<bool> value)
    {
        OnOfferRewardAvaiable += value;
    }
    
    public void RemoveOfferRewardHandler(Action<bool> value)
    {
        OnOfferRewardAvaiable -= value;
    }

    public void RequestVideoAd()
    {
        Singleton<AdsFyber>.Instance.RequestVideo();
    }

    public bool ShowRewardedVideo(Action<AdsManager.AdsVideoEndError> callback)
    {
        // The result is whatever AdsFyber.PlayRewardVideo returns.
        return Singleton<AdsFyber>.Instance.PlayRewardVideo(callback);
    }

    public bool IsInterstitialAvaiable()
    {
        return Singleton<AdsFyber>.Instance.IsInterstitialAvaiable();
    }
    
    public void SubscribeVideoAvailable(Action<bool> callback)
    {
        OnAdsVideoAvaiable += callback;
        RequestVideo();
    }

    public void UnsubscribeVideoAvailable(Action<bool> callback)
    {
        OnAdsVideoAvaiable -= callback;
    }
    
    public bool HasInterstitialReady()
    {
        return Singleton<AdsFyber>.Instance.IsInterstitialAvaiable();
    }

    public bool ShowInterstitialAd()
    {
        return Singleton<AdsFyber>.Instance.ShowInterstitial();
    }

    public bool HasOfferWallReady()
    {
        return Singleton<AdsFyber>.Instance.IsOfferWallAvaiable();
    }
    public bool ShowOfferWallAd(Action<int> callback)
    {
        return Singleton<AdsFyber>.Instance.ShowOfferWall(callback);
    }
}
