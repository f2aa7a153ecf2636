/*
 * Runs one play session. Start restores time scale, sets two audio volumes from the saved "sound"
 * level, spawns the car picked in the menu and starts two self-timed coroutines: one scores points
 * and one hides a hint text. When the player car collides it starts LosePanel, which swaps the
 * main panel for the lose panel and adds coins plus a quarter of the score to the saved "money"
 * total. About two seconds later it freezes time and shows three buttons. DoubleMoney adds the
 * same reward once more.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ManagerGame : MonoBehaviour {

    [Header("Массив Машин Игрока")]
    public GameObject[] car;

    [Header("Монетки")]
    public GameObject coins;

    [Header("Текст Очков")]
    public Text Score;

    [Header("Текст Кол-ва Монеток")]
    public Text CoinsCount;

    [Header("Terrain")]
    public GameObject InitBlock;

    [Header("Explose")]
    public GameObject explose;

    [Header("Explose car")]
    public GameObject explose_car;

    [Header("Panel_Lose")]
    public GameObject lose_Panel;

    [Header("Panel_Main")]
    public GameObject main_Panel;

    [Header("Score")]
    public Text text_score;

    [Header("Money")]
    public Text text_money;

    public AudioSource AS;
    public AudioSource AS2;
    public AudioClip AC;

    [Header("DelayBtn")]
    public Button btn1;
    public Button btn2;
    public Button btn3;

    private int _score;
    private int _coins;

    public Text text;

    void Start()
    {
        Time.timeScale = 1;
        // AS plays at two thirds of the saved level, while the AudioSource on its parent plays at
        // the full level.
        AS.volume = PlayerPrefs.GetFloat("sound") / 1.5f;
        AS.transform.parent.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("sound");
        // "curr_car" is written by MenuManager.Game; if the key is absent, GetInt returns 0 and
        // the first car is spawned.
        Instantiate(car[PlayerPrefs.GetInt("curr_car")]);
        Destroy(InitBlock, 5f);
        // Both coroutines are started by name so they can restart themselves with the same string.
        StartCoroutine("Scorer");
        StartCoroutine("Text");
    }

    public void Display()
    {
        Score.text = _score.ToString();
        CoinsCount.text = _coins.ToString();
    }

    public void AddCoins()
    {
        _coins++;
    }

    /// <summary>
    /// Each pass waits half a second of scaled time, adds a point and starts a new pass, so the
    /// score grows by two per second. While timeScale is 0 the wait never ends, so pausing stops
    /// scoring.
    /// </summary>
    IEnumerator Scorer()
    {
        yield return new WaitForSeconds(0.5f);
        _score++;
        Display();
        StartCoroutine("Scorer");
    }

    public IEnumerator LosePanel()
    {
        yield return new WaitForSeconds(1f);
        StartCoroutine("DelayBtn");
        FindObjectOfType<LANRIDORFlurry>().pSetEventStr("User Lose");
        main_Panel.SetActive(false);
        lose_Panel.SetActive(true);
        text_score.text = _score.ToString();
        // The reward uses integer division: 7 coins and a score of 30 give 7 + 30/4 = 7 + 7 = 14.
        text_money.text = (_coins + _score/4).ToString();
        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + (_coins + _score/4));
    }

    public void DoubleMoney()
    {
        FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Tap Double Money");
        // Adds the reward a second time, so the bank gets twice the amount shown here.
        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + (_coins + _score / 4));
        text_score.text = _score.ToString();
        text_money.text = ((_coins + _score / 4)*2).ToString();
    }

    public void Pause(bool b)
    {
        if (b == true)
            Time.timeScale = 0;
        else
            Time.timeScale = 1;
    }

    public void Restart(int i)
    {
        FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Tap Restart Game");
        Application.LoadLevel(i);
    }

    IEnumerator DelayBtn()
    {
        yield return new WaitForSeconds(2);
        // The two-second wait runs in scaled time, so it finishes before this line stops time.
        Time.timeScale = 0;
        btn1.gameObject.SetActive(true);
        btn2.gameObject.SetActive(true);
        btn3.gameObject.SetActive(true);

    }

    IEnumerator Text()
    {
        yield return new WaitForSeconds(3);
        text.gameObject.SetActive(false);

    }


}
