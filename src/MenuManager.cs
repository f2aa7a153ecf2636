/*
 * Runs the main menu. Start loads saved sound, sensitivity and money, or writes defaults for them,
 * and reads car ownership from the "BoughtCar" plus index keys. The player pages through car
 * icons, buys the shown car or starts the game with it. A price is looked up by how many cars are
 * already owned, not by which car is shown. CarSwitcher keeps the arrows, the buy and play buttons
 * and the price label matched to curr_car, and Game saves curr_car for ManagerGame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {

    [Header("Menu Shop")]
    public GameObject[] cars_icones;
    public GameObject PrevArrow;
    public GameObject NextArrow;
    public GameObject btn_Play;
    public GameObject btn_Buy;
    public Text text_Money;
    public Slider slider;
    public Slider slider2;
    public AudioSource sound;

    private int curr_car = 0;
    private int count_car = 0;
    private int money;
    /// <summary>
    /// One flag per car index: 1 means owned and 0 means not owned.
    /// </summary>
    private int[] BoughtCar = new int[15];
    /// <summary>
    /// Indexed by count_car: with only car 0 owned the next purchase costs 50, and with two cars
    /// owned it costs 95.
    /// </summary>
    private int[] carCost = new int[] { 0, 50, 95, 155, 230, 320, 425, 545, 680, 830, 995, 1175, 1370, 1580, 1805, 2045, 2300, 2570, 2855, 3155, 3470 };

    public void Click_YoutubeButton()
    {
        Application.OpenURL("https://www.youtube.com/channel/CHANNEL_ID?sub_confirmation=1");
    }

    void Start () {

        // On first launch both settings default to 0.5 and the sliders are set to match.
        if (!PlayerPrefs.HasKey("sound"))
        {
            PlayerPrefs.SetFloat("sound", 0.5f);
            slider.value = 0.5f;
        }
        else
        {
            slider.value = PlayerPrefs.GetFloat("sound");
        }

        if (!PlayerPrefs.HasKey("sensitivity"))
        {
            PlayerPrefs.SetFloat("sensitivity", 0.5f);
            slider2.value = 0.5f;
        }
        else
        {
            slider2.value = PlayerPrefs.GetFloat("sensitivity");
        }


        Time.timeScale = 1f;
        sound.volume = slider.value;

        if(!PlayerPrefs.HasKey("money"))
        {
            PlayerPrefs.SetInt("money", 0);
        }
        money = PlayerPrefs.GetInt("money");
        // Car 0 is marked owned on every start, so it always counts toward count_car.
        BoughtCar[0] = 1;
        PlayerPrefs.SetInt( "BoughtCar" + 0, 1);
        // Counts the owned flags into count_car and creates a 0 flag for any car that has no key
        // yet.
        for(int i = 0; i < cars_icones.Length; i++)
        {
            if (!PlayerPrefs.HasKey("BoughtCar" + i))
            {
                PlayerPrefs.SetInt("BoughtCar" + i, 0);
                BoughtCar[i] = 0;
            }
            else
            {
                BoughtCar[i] = PlayerPrefs.GetInt("BoughtCar" + i);

            }
            if (PlayerPrefs.GetInt("BoughtCar" + i) == 1)
            {
                count_car++;
            }


        }
        // The menu opens on car 0, so there is no previous car to step to.
        PrevArrow.SetActive(false);
        Display();
    }

    public void BuyACar()
    {
        // The stored money is reduced first and then read back, so the field and the saved value
        // match.
        if(carCost[count_car] <= money)
        {
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - carCost[count_car]);
            money = PlayerPrefs.GetInt("money");
            BoughtCar[curr_car] = 1;
            PlayerPrefs.SetInt("BoughtCar" + curr_car, 1);
            count_car++;
            // Hides the icon's first child, as CarSwitcher does for every owned car.
            cars_icones[curr_car].transform.GetChild(0).gameObject.SetActive(false);
            btn_Buy.SetActive(false);
            btn_Play.SetActive(true);
            Display();
        }
    }

    public void Display()
    {
        money = PlayerPrefs.GetInt("money");
        text_Money.text = money.ToString();
    }

    public void CarSwitcher(int i)
    {
        // An argument of 1 steps forward and 0 steps back, and each step is bounds-checked so
        // curr_car stays within the icon array. Any other value only refreshes the buttons.
        if (i == 1 && curr_car != cars_icones.Length - 1)
        {
            curr_car += 1;
            cars_icones[curr_car].SetActive(true);
            cars_icones[curr_car - 1].SetActive(false);
        }
        else if (i == 0 && curr_car != 0)
        {
            curr_car -= 1;
            cars_icones[curr_car].SetActive(true);
            cars_icones[curr_car + 1].SetActive(false);
        }

        if (curr_car == 0)
        {
            PrevArrow.SetActive(false);
        }
        else
        {
            PrevArrow.SetActive(true);
        }

        if (curr_car == cars_icones.Length - 1)
        {
            NextArrow.SetActive(false);
        }
        else
        {
            NextArrow.SetActive(true);
        }

        if (BoughtCar[curr_car] == 1)
        {
            cars_icones[curr_car].transform.GetChild(0).gameObject.SetActive(false);
            btn_Buy.SetActive(false);
            btn_Play.SetActive(true);
        }
        else
        {
            btn_Buy.SetActive(true);
            btn_Play.SetActive(false);
            // The label shows the next price step, carCost[count_car], whichever unowned car is
            // selected.
            btn_Buy.transform.GetChild(0).GetComponent<Text>().text = carCost[count_car].ToString();
        }
        Display();
    }

    public void Close()
    {
        Application.Quit();
    }

    public void Game()
    {
        // Saved before scene 1 loads, because ManagerGame.Start reads this key to choose the car.
        PlayerPrefs.SetInt("curr_car", curr_car);
        Application.LoadLevel(1);
        FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Tap Play Game");
    }

    /// <summary>
    /// Changes the volume live as the slider moves, and SliderSave writes both sliders to storage.
    /// </summary>
    public void Slider()
    {
        sound.volume = slider.value;
    }

    public void SliderSave()
    {
        PlayerPrefs.SetFloat("sound", slider.value);
        PlayerPrefs.SetFloat("sensitivity", slider2.value);
    }
}
