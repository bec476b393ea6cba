/*
 * Decides what ad to show at the end of a run and then hands control back to GameManager, which
 * either retries or returns to the menu. A rewarded Unity Ads video is used once
 * secondsToShowTimedAd have passed since the last one. Otherwise a Google Mobile Ads interstitial
 * is shown; it is preloaded each time the game enters InGame. Nothing is shown if the no-ads
 * purchase flag is set or the run started less than secondsToShowIntertitial ago. The no-ads flag
 * and the clicked-ad cooldown are kept in PlayerPrefs, and wall-clock time carries the cooldown
 * across app restarts.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;
using GoogleMobileAds.Api;
public class AdsManager : MonoBehaviour 
{
	static AdsManager instance = null;
	public static AdsManager Instance{ get{return instance;}}

	string zoneId = "rewardedVideo";
	string skipableVideoByTime = "video";
	float lastClickedAdTimeStamp;
	float lastAdTimeStamp;
	[SerializeField][Tooltip("Seconds to show automatic Ad")]private int secondsToShowTimedAd = 600;
	[SerializeField]private int secondsToShowIntertitial = 240;
	[SerializeField]private int secondsToAllowClickedAd = 600;
	public int SecondsToAllowClickedAd {get{return secondsToAllowClickedAd;}}
	/// <summary>
	/// Clamped to the range 0 to secondsToAllowClickedAd. With 600 and the last click 150 s ago,
	/// this gives 600-150 = 450. Any click older than 600 s gives 0.
	/// </summary>
	public int RemainingSecondsToAllowClickedAd {get{return Mathf.Clamp(secondsToAllowClickedAd-Mathf.FloorToInt(Time.time-lastClickedAdTimeStamp),0,secondsToAllowClickedAd);}}
	bool readyToShowTimedAd= false;
	bool noAdsPurchased = false;
	public bool NoAdsPurchased{get{return noAdsPurchased;}}
	InterstitialAd interstitial;
	/// <summary>
	/// Picks where ShowAD continues: true retries the game and false goes to the main menu.
	/// ShowADThenRetry and ShowADThenMenu set it just before calling ShowAD.
	/// </summary>
	bool retryGame = false;
	

	public void Awake()
	{
		SaveManager.Instance.onLoadRequest.AddListener(LoadData);
		GameManager.Instance.onStateChanged.AddListener(GameStateChanged);
			instance = this;
		LoadData();
	}
	
	public void Start()
	{
		UpdateTimedAdCounter(0.5f);
		// Negative infinity makes Time.time - lastAdTimeStamp infinite, so the first ShowAD that
		// passes the run-length check plays the rewarded video.
		lastAdTimeStamp = float.NegativeInfinity;
	}

	public void LoadData()
	{
		// Once the flag is true in memory it is not reloaded, so a purchase made in this session
		// stays in effect.
		if(!noAdsPurchased && PlayerPrefs.HasKey("NoAdsPurchased"))
		{
			noAdsPurchased = PlayerPrefs.GetInt("NoAdsPurchased")==1?true:false;
		}
		if(PlayerPrefs.HasKey("RemainingSecondsToAllowClickedAd"))
		{
			// Rebuilds the timestamp so that RemainingSecondsToAllowClickedAd at Time.time 0
			// returns the saved value. It then subtracts the real seconds spent outside the app.
			// With 600 allowed, 200 saved and 120 s away, this gives -400-120 = -520, so 80 s
			// remain.
			lastClickedAdTimeStamp = -(secondsToAllowClickedAd-PlayerPrefs.GetInt("RemainingSecondsToAllowClickedAd"));
			System.DateTime sysTimeOnExit = System.DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString("SysTimeOnExit")));
			lastClickedAdTimeStamp -=  (float)System.DateTime.Now.Subtract(sysTimeOnExit).TotalSeconds;
		}
		else
		{
			// With no saved value, the last click is placed a full cooldown in the past, so a
			// clicked ad is allowed at once.
			lastClickedAdTimeStamp = -(secondsToAllowClickedAd);
		}
		// Writes straight back so the stored remaining time and exit time match the state just
		// loaded.
		SaveData();
	}

	void SaveData()
	{
		PlayerPrefs.SetInt("RemainingSecondsToAllowClickedAd",RemainingSecondsToAllowClickedAd);
		PlayerPrefs.SetString("SysTimeOnExit",System.DateTime.Now.ToBinary().ToString());
		PlayerPrefs.SetInt("NoAdsPurchased",noAdsPurchased?1:0);
	}

	public void OnApplicationQuit()
	{
		SaveData();
	}

	void PutOnReadyToShowTimedAd()
	{
		readyToShowTimedAd = true;
	}

	/// <summary>
	/// Restarts the timer that sets readyToShowTimedAd after secondsToShowTimedAd scaled by value;
	/// 600 × 0.5 waits 300 s. Cancelling first leaves only one pending invoke.
	/// </summary>
	void UpdateTimedAdCounter(float value = 1)
	{
		CancelInvoke("PutOnReadyToShowTimedAd");
		readyToShowTimedAd = false;
		Invoke("PutOnReadyToShowTimedAd",secondsToShowTimedAd*value);
	}


	public void GameStateChanged(GameState gameState)
	{
		switch(gameState)
		{
		case GameState.InGame:
			RequestInterstitial();
			break;
		}
	}


	public void ShowTimedAd() {
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleTimedShowResult;
		if (Advertisement.IsReady(skipableVideoByTime)) {
			Advertisement.Show(skipableVideoByTime, options);
		}
	}

	void HandleTimedShowResult(ShowResult result) {
		switch (result){
		case ShowResult.Finished:
			Debug.Log("Timed Video completed.");
			UpdateTimedAdCounter();
			break;
		case ShowResult.Skipped:
			Debug.LogWarning("Timed Video was skipped.");
			// Skipped and failed plays wait a shorter fraction of the full delay before the next
			// timed ad.
			UpdateTimedAdCounter(0.8f);
			break;
		case ShowResult.Failed:
			UpdateTimedAdCounter(0.5f);
			Debug.LogError("Timed Video failed to show.");
			break;
		}
	}
	
	public void ShowWithReward() {
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Analytics.CustomEvent("UnityAdTry");
		if (Advertisement.IsReady(zoneId)) {
			Advertisement.Show(zoneId, options);
			Analytics.CustomEvent("UnityAdShown");
		}
		else {
			// With no video ready, the failed result still runs the continuation, so the retry or
			// menu step follows either way.
			HandleShowResult(ShowResult.Failed);
		}
	}
	
	/// <summary>
	/// The result value is ignored; every outcome continues to retry or the menu based on
	/// retryGame.
	/// </summary>
	void HandleShowResult(ShowResult result) {
		if(retryGame)
		{
			GameManager.Instance.RetryGame();
		}
		else{
			GameManager.Instance.GoToMainMenu();
		}
	}

	
	
	public void RequestBanner()
	{
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

		BannerView bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder()
			.AddTestDevice(SystemInfo.deviceUniqueIdentifier)  // My test device.
			.Build();
		bannerView.LoadAd(request);
	}
	public void RequestInterstitial()
	{
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		
		// Initialize an InterstitialAd.
		if(interstitial == null || !interstitial.IsLoaded())
		{
			interstitial = new InterstitialAd(adUnitId);
			// Create an empty ad request.
			AdRequest request = new AdRequest.Builder()
				.Build();
			// Load the interstitial with the request.
			interstitial.LoadAd(request);
		}
		
	}
	public void ShowInterstitial()
	{
		Analytics.CustomEvent("InterstitialTry");
		if (interstitial != null && interstitial.IsLoaded()) {
			interstitial.Show();
			Analytics.CustomEvent("InterstitialShown");
		}
	}

	public void ShowAD()
	{
		// Ads only play after the run has lasted more than secondsToShowIntertitial (240 s by
		// default) and no-ads was not bought. Shorter runs go straight to the continuation.
		if(!noAdsPurchased &&Time.time-GameManager.Instance.timeOnBeginningGame>secondsToShowIntertitial)
		{
			if(Time.time-lastAdTimeStamp>=secondsToShowTimedAd)
			{
				// The continuation happens in HandleShowResult, also when no video is ready to be
				// shown.
				ShowWithReward();
				// Set right after ShowWithReward, whether or not a video was ready.
				lastAdTimeStamp = Time.time;
			}
			else{
				// The interstitial is not awaited; the retry or menu step runs right after Show is
				// called.
				ShowInterstitial();
				if(retryGame)
				{
					GameManager.Instance.RetryGame();
				}
				else{
					GameManager.Instance.GoToMainMenu();
				}
			}
		}
		else{
			if(retryGame)
			{
				GameManager.Instance.RetryGame();
			}
			else{
				GameManager.Instance.GoToMainMenu();
			}
		}
	}

	public void ShowADThenMenu()
	{
		retryGame = false;
		ShowAD();
	}

	public void ShowADThenRetry()
	{
		retryGame = true;
		ShowAD();
	}

	public void PurchasedAdsDeactivation()
	{
		noAdsPurchased = true;
		SaveData();
	}


}
