using UnityEngine;
using BraroLia;
using Spore2D.GUI;

/// <summary>
/// Spawned to show one rewarded ad. Awake pre-fetches the ad, and Update polls for it in real time.
/// The object shows the ad and destroys itself once the ad is available, or gives up after loadtime
/// seconds.
/// </summary>
public class GBNHZshowReward : MonoBehaviour 
{
			public GameObject btn;
			public int rewardType=0; // 0 - coins, 1 - weapon

			/// <summary>
			/// Set when the game was already paused before the ad, so PauseOff leaves it paused.
			/// </summary>
			bool isPause;

			 float t;
			 float loadtime=3.5f;
			 float updatetime=10000f;


	void Awake()
	{
		loadtime=3.5f;
		updatetime=10000f;
		ShowReward();
	}

	/// <summary>
	/// rewardType 0 adds 5 coins, and 1 unlocks weapon 0 and selects it. Any other value grants
	/// nothing, but onShow still fires.
	/// </summary>
	void GetReward()
	{
		btn.GetComponent<GBNHZbtnReward>().onShow.Invoke ();

		if(rewardType==0)
		{
			PlayerPrefs.SetInt("%MONEY%",PlayerPrefs.GetInt("%MONEY%",0)+5);
			LANRIDOREventManager.TriggerEvent(LANRIDOREvent.UPDATE_GUI);
			
			ShopController shopScript = UnityEngine.Object.FindObjectOfType<ShopController>();
			if(shopScript != null)
			{
				shopScript.Refresh();
			}
		}
		else
			if(rewardType==1)
			{
				// The key is "PurchasedItem_", then the ItemType.Weapon name, then "0".
				PlayerPrefs.SetInt("PurchasedItem_" + ItemType.Weapon + "0",1);
				PlayerPrefs.SetInt("currentAbilityId", 0);

				ShopController shopScript = UnityEngine.Object.FindObjectOfType<ShopController>();
				if(shopScript != null)
				{
					shopScript.Refresh();
				}
			}
	}
	
	void Start()
	{


		Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
			
				// Called when an ad is shown,
				// *** PAUSE GAME STATE AND DISABLE SOUND HERE ***
				if ( adState.Equals("show") ) {PauseOn();}
				
				// Called when an ad is hidden (closed),
				// *** UNPAUSE GAME STATE AND ENABLE SOUND HERE ***
				if ( adState.Equals("hide") ) {
						PauseOff();
				}

				// Called when the video was watched to the end: reward the user. A video
				// closed or skipped before its end sends "incentivized_result_incomplete".
				if ( adState.Equals("incentivized_result_complete") ) {GetReward();}

				// These methods are called less often than the more important ad events above...
				if ( adState.Equals("click") ) {}
				
				if ( adState.Equals("failed") ) {}
				if ( adState.Equals("available") ) {}
				if ( adState.Equals("fetch_failed") ) {}
				if ( adState.Equals("audio_starting") ) {}
				if ( adState.Equals("audio_finished") ) {}
		
			};

			Heyzap.HZIncentivizedAd.SetDisplayListener(listener);
		
	}

	void PauseOn()
	{
		// An existing pause is remembered before it is overwritten.
		if(Time.timeScale==0.0f)isPause=true;
		
		Time.timeScale = 0.0f;
		AudioListener.volume = 0.0f;
	}
	void PauseOff()
	{
		Time.timeScale = 1.0f;
		if(isPause)
		{
			Time.timeScale = 0.0f;
			isPause=false;
		}
		AudioListener.volume = 1.0f;
	}


		public void ShowReward()
	{

		t=loadtime;
		
		// PRE-FETCHING
		//  This isn't required but does help the ad load faster.
		Heyzap.HZIncentivizedAd.Fetch();
		


	}

	void Update()
	{
		// Unscaled time keeps the countdown running even when timeScale is already 0.
		t-=Time.unscaledDeltaTime;

		// No availability check runs in the first 1.5 s. With loadtime 3.5, polling starts below t
		// = 2.0 and times out below 0, so the total wait is 3.5 s.
		if(t<(loadtime-1.5f))
		{
		if(t<0)
		{
			btn.GetComponent<GBNHZbtnReward>().EndLoading();
			Destroy(this.gameObject);

		}

		if (Heyzap.HZIncentivizedAd.IsAvailable())
		{
				// Destroy only takes effect at the end of the frame, so t is pushed far out to
				// keep later frames from polling again.
				t=updatetime;
				Heyzap.HZIncentivizedAd.Show();
				btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy(this.gameObject);

				return;
		}
		}




	}

}
