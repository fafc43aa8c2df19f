// Stands in for the game's wrapper of the ad service (reached as Singleton<AdsFyber>.Instance).
// The ad service is not rebuilt: no video, interstitial or offer wall is ever available, the
// requests report that, and every show call answers false.
using System;

public class AdsFyber
{
	private Action<bool> onVideoAvailable;
	private Action<bool> onOfferReward;

	public void Init(Action<bool> onVideoAvailable, Action<bool> onOfferReward)
	{
		this.onVideoAvailable = onVideoAvailable;
		this.onOfferReward = onOfferReward;
	}

	public void OnEnable()
	{
	}

	public void OnDisable()
	{
	}

	public void RequestVideo()
	{
		if (onVideoAvailable != null)
		{
			onVideoAvailable(false);
		}
	}

	public bool IsVideoAvaiable()
	{
		return false;
	}

	// Generic because the end-error type is the game's own (AdsManager.AdsVideoEndError).
	public bool PlayRewardVideo<T>(Action<T> onEnd)
	{
		return false;
	}

	public bool IsInterstitialAvaiable()
	{
		return false;
	}

	public bool ShowInterstitial()
	{
		return false;
	}

	public bool IsOfferWallAvaiable()
	{
		return false;
	}

	public bool ShowOfferWall(Action<int> onReward)
	{
		return false;
	}
}
