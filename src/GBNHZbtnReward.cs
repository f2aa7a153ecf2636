using UnityEngine;

/// <summary>
/// The rewarded-ad button. A click shows the loading mark and creates a GBNHZshowReward for this
/// button's reward type; that calls EndLoading when the ad shows or the load times out.
/// </summary>
public class GBNHZbtnReward : MonoBehaviour
{
	public int rewardType;

	public GameObject loading;

	public void Click()
	{
		this.loading.SetActive(true);
		GBNHZshowReward reward = new GameObject("Reward").AddComponent<GBNHZshowReward>();
		reward.btn = gameObject;
		reward.rewardType = this.rewardType;
	}

	public void EndLoading()
	{
		this.loading.SetActive(false);
	}
}
