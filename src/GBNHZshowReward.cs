/*
 * Fetches a Heyzap rewarded video when created, shows it if it becomes available in time, and
 * grants a reward when it closes. Update counts down on unscaled time, so the countdown keeps
 * running while Time.timeScale is zero. The display listener pauses time and audio while the ad
 * shows, then restores them. Depending on rewardType, it either adds 20 to the "money" PlayerPrefs
 * value or calls ManagerGame.DoubleMoney.
 */
using System;
using Heyzap;

using UnityEngine;

public class GBNHZshowReward : MonoBehaviour
{
	public GameObject btn;

	public int rewardType;

	private bool isPause;

	private float t;

	private bool showOnEnable = true;

	private float loadtime = 3.5f;

	private float updatetime = 10000f;

	private void Awake()
	{
		this.loadtime = 3.5f;
		this.updatetime = 10000f;
		this.ShowReward();
	}


	// Start is called before the first frame update
	void Start ()
    {
		HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{
			if (adState.Equals("show"))
			{
				// the ad was shown, pause the game
				this.PauseOn();
			}
			if (adState.Equals("hide"))
			{
				// the ad closed, resume the game
				this.PauseOff();

				if(rewardType == 0)
				{
					PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 20);
					GameObject.Find("MenuManager").GetComponent<MenuManager>().Display();
				}
				else if(rewardType == 1)
				{
                    FindObjectOfType<ManagerGame>().DoubleMoney();
                }
            }
		};
		// Sets a display listener to monitor whether ads are shown/hidden
		HZIncentivizedAd.SetDisplayListener(listener);
	}

	/// <summary>
	/// Records whether the game was already paused, so that PauseOff puts timeScale back to zero
	/// instead of resuming play.
	/// </summary>
	private void PauseOn()
    {
        if (Time.timeScale == 0)
        {
            isPause = true;
        }
        Time.timeScale = 0;
        AudioListener.volume = 0;
	}

	private void PauseOff()
    {
        Time.timeScale = 1;
        if (isPause == true)
        {
            Time.timeScale = 0;
            isPause = false;
        }
        AudioListener.volume = 1;
    }

	public void ShowReward()
	{
		this.t = this.loadtime;
		HZIncentivizedAd.Fetch();
	}

	// Update is called once per frame
	void Update ()
	{
        this.t -= Time.unscaledDeltaTime;
		// With loadtime at 3.5, polling starts after 1.5 seconds. Below zero, the button stops
		// loading and this object is destroyed.
		if (this.t < 2f)
		{
            if (this.t < 0f)
            {
                this.btn.GetComponent<GBNHZbtnReward>().EndLoading();
                Destroy(gameObject);
            }
            if (HZIncentivizedAd.IsAvailable())
			{
				this.t = this.updatetime;
				HZIncentivizedAd.Show();
				this.btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy(gameObject);
			}
		}
	}
}
