/*
 * Drives the game from text: Main builds the menu scene, runs one frame and then hands each input
 * line to Do until Host.quit is set or input ends. Do picks an action from the current scene and
 * the first word, clicks it only when its button is active, and runs frames of simulated time. It
 * then returns Show's one-line summary. All state sits in the static Host, Input and Time, so the
 * scenes must be registered before any frame loads one.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The start: registers the two scenes, loads the menu and plays typed commands, one a line; after
/// each it prints one line of what the screen shows.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Load(0);
        // Run plays at least one frame, so this frame runs the menu's Start methods before the
        // first line is printed.
        Console.WriteLine(Do("wait 0"));
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Do(line));
        }
    }

    public static void Load(int scene)
    {
        // The array index is the scene number that Host.Load and Application.LoadLevel take, so
        // the order must stay menu, then game.
        Host.scenes = new Action[] { Scenes.Menu, Scenes.Game };
        Host.Load(scene);
    }

    /// <summary>
    /// Runs one command and at least one frame. A command clicks its button only where that button
    /// is shown.
    /// </summary>
    public static string Do(string command)
    {
        // The padding makes words[1] and words[2] always exist: 'swipe 200' gives value 200 and
        // hold 0, since the empty word fails to parse.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries).Concat(new[] { "", "", "" }).ToArray();
        float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
        float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float hold);
        MenuManager menu = Object.FindObjectOfType<MenuManager>();
        ManagerGame game = Object.FindObjectOfType<ManagerGame>();
        GBNHZbtnReward reward = menu != null ? Object.FindObjectOfType<GBNHZbtnReward>() : game.btn1.GetComponent<GBNHZbtnReward>();
        MonoBehaviour scene = Scene();
        // Only wait sets seconds, so other commands run one frame. The switch key carries the
        // scene, so a command of the other scene, such as 'next' in the game, falls to the default
        // and is unknown.
        float seconds = 0;
        (GameObject button, Action click) step = ((menu != null ? "menu " : "game ") + words[0]) switch
        {
            "menu wait" or "game wait" => (null, () => seconds = value),
            "menu next" => (menu.NextArrow, () => menu.CarSwitcher(1)),
            "menu prev" => (menu.PrevArrow, () => menu.CarSwitcher(0)),
            "menu buy" => (menu.btn_Buy, menu.BuyACar),
            "menu play" => (menu.btn_Play, menu.Game),
            "menu ad" or "game double" => (reward.gameObject, reward.Click),
            "menu sound" => (null, () => { menu.slider.value = value; menu.Slider(); menu.SliderSave(); }),
            "menu sensitivity" => (null, () => { menu.slider2.value = value; menu.SliderSave(); }),
            "menu youtube" => (null, menu.Click_YoutubeButton),
            "menu quit" => (null, menu.Close),
            "game swipe" => (null, () => Swipe(value, hold)),
            "game pause" => (game.main_Panel, () => game.Pause(true)),
            "game resume" => (game.main_Panel, () => game.Pause(false)),
            "game restart" => (game.btn2.gameObject, () => game.Restart(1)),
            "game menu" => (game.btn3.gameObject, () => game.Restart(0)),
            _ => (null, null),
        };
        if (step.click == null)
        {
            return "unknown command: " + command;
        }
        // A command without a button always acts; one whose button is hidden does nothing, yet
        // time still passes and the screen is reported.
        if (step.button == null || step.button.activeSelf)
        {
            step.click();
        }
        Run(seconds);
        // Host.Frame builds a pending scene at the end of a frame, so after Run the new scene
        // exists but none of its behaviours have started.
        if (Scene() != scene)
        {
            // A newly loaded scene is shown once its Start has run.
            Host.Frame();
        }
        return Show();
    }

    static MonoBehaviour Scene()
    {
        return (MonoBehaviour)Object.FindObjectOfType<MenuManager>() ?? Object.FindObjectOfType<ManagerGame>();
    }

    /// <summary>Press, move by pixels, hold for seconds; the release comes with the next frame.</summary>
    static void Swipe(float pixels, float seconds)
    {
        Input.mousePosition = new Vector3(Screen.width / 2, 500, 0);
        Input.mouseDown = true;
        Host.Frame();
        Input.mousePosition = Input.mousePosition + new Vector3(pixels, 0, 0);
        Run(seconds);
        // No frame runs here; the frame that Do's Run plays next sees the release. So 'swipe 200
        // 1' runs one press frame, 50 hold frames and one release frame.
        Input.mouseUp = true;
    }

    static void Run(float seconds)
    {
        // Frames are round(seconds / 0.02), at least 1: 'wait 1' gives 50, 'wait 0.005' gives 1.
        // The unscaled step keeps the count the same while time is stopped.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Time.unscaledDeltaTime)); i++)
        {
            Host.Frame();
        }
    }

    /// <summary>One line of what the screen shows: texts, panels, the buttons shown, the car's place.</summary>
    static string Show()
    {
        MenuManager menu = Object.FindObjectOfType<MenuManager>();
        if (menu != null)
        {
            int car = Array.FindIndex(menu.cars_icones, icon => icon.activeSelf);
            // Child 0 of each icon is the Lock object that Scenes.Menu adds, active at the start
            // for cars 2 and 3.
            string locked = menu.cars_icones[car].transform.GetChild(0).gameObject.activeSelf ? " (locked)" : "";
            return $"menu: money {menu.text_Money.text}, car {car + 1} of {menu.cars_icones.Length}{locked}; shown: "
                + Shown((menu.PrevArrow, "prev"), (menu.NextArrow, "next"), (menu.btn_Play, "Play"),
                    (menu.btn_Buy, "Buy " + menu.btn_Buy.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text),
                    (Object.FindObjectOfType<GBNHZbtnReward>().loading, "loading"));
        }
        ManagerGame game = Object.FindObjectOfType<ManagerGame>();
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        string place = player == null ? "no car" : FormattableString.Invariant(
            $"car at x {player.transform.position.x:F1}, z {player.transform.position.z:F1}, heading {player.transform.eulerAngles.y:F0}");
        return $"game: {place}{(Time.timeScale == 0 ? ", time stopped" : "")}; shown: "
            + Shown((game.main_Panel, $"score {game.Score.text}, coins {game.CoinsCount.text}"), (game.text.gameObject, "hint"),
                (game.lose_Panel, $"lose panel: score {game.text_score.text}, money {game.text_money.text}"),
                (game.btn1.GetComponent<GBNHZbtnReward>().loading, "loading"), (game.btn1.gameObject, "double"),
                (game.btn2.gameObject, "restart"), (game.btn3.gameObject, "menu"));
    }

    static string Shown(params (GameObject item, string label)[] items)
    {
        // Only each item's own activeSelf counts, not its parents', and labels keep the given
        // order; with nothing shown the result is empty.
        return string.Join(", ", items.Where(i => i.item.activeSelf).Select(i => i.label));
    }
}
