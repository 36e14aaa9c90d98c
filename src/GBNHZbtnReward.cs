using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A button or shop item that pays out through a rewarded video. onShow fires with the reward.
/// </summary>
public class GBNHZbtnReward : MonoBehaviour 
{
	public UnityEvent onShow;
	public int rewardType=0; // 0 - coins, 1 - weapon
	public GameObject loading;

	/// <summary>
	/// Shows the loading indicator and spawns the object that shows one ad for this button.
	/// </summary>
	public void ShowRewardedVideo()
	{
		loading.SetActive(true);
		GBNHZshowReward reward=new GameObject("GBNHZshowReward").AddComponent<GBNHZshowReward>();
		reward.btn=gameObject;
		reward.rewardType=rewardType;
	}

	public void EndLoading()
	{
		loading.SetActive(false);
	}
}
