using UnityEngine;

/// <summary>
/// Shows interstitial ads. Awake sets Instance, which the game's scripts call.
/// </summary>
public class GBNHZshow : MonoBehaviour 
{
	public static GBNHZshow Instance;

	void Awake()
	{
		Instance=this;
	}

	public void Show(string placement)
	{
		Heyzap.HZInterstitialAd.Show(placement);
	}
}
