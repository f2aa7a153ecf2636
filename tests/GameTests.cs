/*
 * Drives the game through text commands and checks the status line each returns, the objects in
 * the scene, saved prefs and logged output. Begin resets the shared static state, loads a scene
 * and returns the status after a zero-length wait. Do sends later commands, while Host.Frame steps
 * single frames where a test needs finer timing. PlayerPrefs, Time.timeScale, Input and the ad
 * fill flag are static and shared by every test, so tests must run one at a time.
 */
using System.IO;
using System.Linq;
using Heyzap;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A test for each thing the program does, through the scenes of example/ and its commands.</summary>
public class GameTests
{
    /// <summary>
    /// Collects console output so tests can check logged lines such as "Tap Play Game"; xUnit makes
    /// a new instance, and so a new writer, for each test.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// A fresh temporary prefs file starts each test with no saved money or settings; fill is set
    /// so that ad requests succeed unless a test turns it off.
    /// </summary>
    string Begin(int scene)
    {
        PlayerPrefs.path = Path.GetTempFileName();
        HZIncentivizedAd.fill = true;
        System.Console.SetOut(output);
        Program.Load(scene);
        return Do("wait 0");
    }

    static string Do(string command) => Program.Do(command);

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    [Fact]
    public void ShopSellsCarsAtThePriceOfTheNumberOwnedAndPlaysTheShownCar()
    {
        // The first car is owned from the start, so Play is shown at once, and sound and
        // sensitivity are saved at 0.5.
        Assert.Equal("menu: money 0, car 1 of 3; shown: next, Play", Begin(0));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("sound"));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("sensitivity"));
        Assert.Equal("menu: money 0, car 2 of 3 (locked); shown: prev, next, Buy 50", Do("next"));
        // Buying with too little money leaves money, car and buttons unchanged.
        Assert.Equal("menu: money 0, car 2 of 3 (locked); shown: prev, next, Buy 50", Do("buy"));
        Assert.Equal("menu: money 0, car 1 of 3; shown: next, Play", Do("prev"));
        // The reload reads 60 back from the prefs; the price tracks the cars owned: 50 with one
        // car, then 95 after car 3 is bought, leaving 60 - 50 = 10.
        PlayerPrefs.SetInt("money", 60);
        Program.Load(0);
        Do("next");
        Assert.Equal("menu: money 60, car 3 of 3 (locked); shown: prev, Buy 50", Do("next"));
        Assert.Equal("menu: money 10, car 3 of 3; shown: prev, Play", Do("buy"));
        Assert.Equal("menu: money 10, car 2 of 3 (locked); shown: prev, next, Buy 95", Do("prev"));
        Do("next");
        // Play starts the game with the car shown in the menu, here the third.
        Assert.StartsWith("game: car at x 0.0, z 2.0", Do("play"));
        Assert.Equal("Car 3", GameObject.FindGameObjectWithTag("Player").name);
        Assert.Contains("Tap Play Game", output.ToString());
    }

    [Fact]
    public void SlidersSetTheMusicAtOnceAndAreReadBackAtTheNextStart()
    {
        Begin(0);
        // The sound slider changes the menu music volume at once; the reload then checks that both
        // sliders are restored from the prefs.
        Do("sound 0.2");
        Assert.Equal(0.2f, Find<MenuManager>().sound.volume);
        Do("sensitivity 0.9");
        Program.Load(0);
        Do("wait 0");
        Assert.Equal(0.2f, Find<MenuManager>().slider.value);
        Assert.Equal(0.9f, Find<MenuManager>().slider2.value);
    }

    [Fact]
    public void RewardedAdPausesWhileShownAndPaysTwentyOrTimesOutUnpaid()
    {
        Begin(0);
        Assert.EndsWith("Play, loading", Do("ad"));
        // The loop is capped at 100 frames, so an ad that never pauses fails at the next assertion
        // instead of hanging.
        for (int frame = 0; frame < 100 && Time.timeScale > 0; frame++)
        {
            Host.Frame();
        }
        Assert.Equal((0f, 0f), (Time.timeScale, AudioListener.volume));
        // Once the ad has been shown, 20 money is paid and time runs again.
        Assert.Equal("menu: money 20, car 1 of 3; shown: next, Play", Do("wait 0"));
        Assert.Equal(1f, Time.timeScale);
        // With no fill, the ad stays loading for more than 3.4 seconds and times out before 3.5,
        // returning to the menu with money still at 20.
        HZIncentivizedAd.fill = false;
        Do("ad");
        Assert.EndsWith("loading", Do("wait 3.4"));
        Assert.Equal("menu: money 20, car 1 of 3; shown: next, Play", Do("wait 0.1"));
    }

    [Fact]
    public void YoutubeOpensTheChannelAndQuitEndsTheProgram()
    {
        Begin(0);
        Do("youtube");
        Assert.Contains("Opening https://www.youtube.com/channel/", output.ToString());
        Do("quit");
        Assert.True(Host.quit);
    }

    [Fact]
    public void GameStartsScoresAndChainsBlocksWithCoins()
    {
        Begin(0);
        Do("sound 0.3");
        // The sound slider value of 0.3 reaches the parent audio source, while game.AS plays at
        // 0.2.
        Assert.EndsWith("heading 0; shown: score 0, coins 0, hint", Do("play"));
        ManagerGame game = Find<ManagerGame>();
        Assert.Equal(0.2f, game.AS.volume, 4);
        Assert.Equal(0.3f, game.AS.transform.parent.GetComponent<AudioSource>().volume);
        BlockTrigger[] blocks = Object.FindObjectsOfType<BlockTrigger>();
        Assert.Equal(2, blocks.Length);
        // The second block sits at the first block's exit child, its first child.
        Assert.Equal(blocks[0].transform.GetChild(0).position, blocks[1].transform.position);
        Coins[] coins = Object.FindObjectsOfType<Coins>().Where(c => c.transform.parent == blocks[0].CoinsPivot).ToArray();
        Assert.InRange(coins.Length, 5, 11);
        // Coins are spaced 3 units apart along local z, in the order they are found.
        Assert.All(coins, c => Assert.Equal(3f * System.Array.IndexOf(coins, c), c.transform.localPosition.z));

        // In the first frame the car takes coins[0], plays its clip at the camera position and
        // spawns a third block.
        Do("wait 0");
        Assert.DoesNotContain(coins[0], Object.FindObjectsOfType<Coins>());
        AudioSource sound = GameObject.Find("One shot audio").GetComponent<AudioSource>();
        Assert.Equal((coins[0].ac, Find<CameraController>().transform.position), (sound.clip, sound.transform.position));
        Assert.Equal(3, Object.FindObjectsOfType<BlockTrigger>().Length);

        // The hint lasts three seconds. By five seconds the terrain is gone and the score is 10,
        // two points a second.
        Assert.EndsWith("hint", Do("wait 2.9"));
        Assert.DoesNotContain("hint", Do("wait 0.1"));
        Assert.NotNull(GameObject.Find("Terrain"));
        Assert.Matches("shown: score 10, coins [1-9]", Do("wait 2"));
        Assert.Null(GameObject.Find("Terrain"));
        // The first block survives until 9.9 seconds of game time and is gone at 10.
        Do("wait 4.9");
        Assert.Contains(blocks[0], Object.FindObjectsOfType<BlockTrigger>());
        Do("wait 0.1");
        Assert.DoesNotContain(blocks[0], Object.FindObjectsOfType<BlockTrigger>());
    }

    [Fact]
    public void SwipeSteersAndHoldsTheHeadingWhileTheCarDriftsAndTheCameraSways()
    {
        Begin(0);
        Do("play");
        Do("wait 1");
        PLayerController car = Find<PLayerController>();
        Transform camera = Find<CameraController>().transform;
        Quaternion wheel = car.wheel[0].localRotation;
        // Maps an Euler yaw from 0..360 onto -180..180, so 330 reads as -30.
        float Yaw(Transform part) => (part.localRotation.eulerAngles.y + 180) % 360 - 180;

        // 10 physics steps at dx = 540 / 1080 turn the car by 10 x dx x (5 + 2 x 0.5) degrees.
        Assert.Contains("heading 330", Do("swipe 540 0.2"));
        // While swiping, the camera rides on the car, the body leans -60, the front wheel turns 21
        // and the camera shifts -10. Drift particles emit, the skid sound plays at full volume and
        // the last of 35 traces points along the velocity.
        Assert.Equal(car.transform, camera.parent);
        Assert.Equal(-60, Yaw(car.BodyMesh), 1);
        Assert.Equal(21, Yaw(car.Forwardwheel[1]), 1);
        Assert.Equal(-10, camera.localPosition.x, 2);
        Assert.All(Object.FindObjectsOfType<ParticleSystem>(), p => Assert.True(p.enableEmission));
        Assert.Equal(1f, Find<ManagerGame>().AS2.volume);
        Vector3 velocity = car.GetComponent<Rigidbody>().velocity;
        TraceLifeTime[] traces = Object.FindObjectsOfType<TraceLifeTime>();
        Assert.Equal(35, traces.Length);
        Assert.Equal(Mathf.Atan2(velocity.x, velocity.z) * Mathf.Rad2Deg, Yaw(traces.Last().transform), 3);

        // After release the heading holds at 330, while the body, wheel and camera settle back
        // near zero within 0.7 seconds and the drift effects stop.
        Assert.Contains("heading 330", Do("wait 0.7"));
        Assert.InRange(Yaw(car.BodyMesh), -3, 3);
        Assert.InRange(Yaw(car.Forwardwheel[1]), -2, 2);
        Assert.InRange(camera.localPosition.x, -0.4f, 0.4f);
        Assert.False(Find<ParticleSystem>().enableEmission);
        Assert.Equal(0f, Find<ManagerGame>().AS2.volume);
        Assert.NotEqual(wheel, car.wheel[0].localRotation);
    }

    [Fact]
    public void CrashPaysCoinsPlusAQuarterOfTheScoreWhichTheAdPaysAgain()
    {
        Begin(0);
        Do("play");
        ManagerGame game = Find<ManagerGame>();
        Do("wait 3");
        // A full-second swipe at 300 steers the car off the road; frames run until the
        // Player-tagged object is gone.
        Do("swipe 300 1");
        while (GameObject.FindGameObjectWithTag("Player") != null)
        {
            Host.Frame();
        }
        // The crash plays AC at 0.5 and detaches the camera, and both explosions appear.
        Assert.Equal((game.AC, true, 0.5f), (game.AS.clip, game.AS.isPlaying, game.AS.volume));
        Assert.Null(Find<CameraController>().transform.parent);
        Assert.NotNull(GameObject.Find("Explosion"));
        Assert.NotNull(GameObject.Find("Car explosion"));
        // The lose panel is hidden through 0.98 seconds and shown on the next zero-length wait.
        Assert.DoesNotContain("lose panel", Do("wait 0.98"));
        string line = Do("wait 0");
        Assert.EndsWith("lose panel: score " + game.text_score.text + ", money " + game.text_money.text, line);
        // Integer division example: 7 coins and a score of 10 pay 7 + 10 / 4 = 9.
        int payout = int.Parse(game.CoinsCount.text) + int.Parse(game.text_score.text) / 4;
        Assert.Equal(payout.ToString(), game.text_money.text);
        Assert.Equal(payout, PlayerPrefs.GetInt("money"));
        Assert.Contains("User Lose", output.ToString());
        // The restart and menu buttons come about two seconds after the panel, with time stopped.
        Assert.DoesNotContain("restart", Do("wait 1.98"));
        Assert.EndsWith("time stopped; shown: lose panel: score " + game.text_score.text + ", money " + payout + ", double, restart, menu", Do("wait 0"));

        // Doubling shows twice the recomputed payout but saves only one more payout, so 9 shows as
        // 18 and the stored total becomes 18.
        Do("double");
        Do("wait 2");
        int again = int.Parse(game.CoinsCount.text) + int.Parse(game.text_score.text) / 4;
        Assert.Equal((again * 2).ToString(), game.text_money.text);
        Assert.Equal(payout + again, PlayerPrefs.GetInt("money"));
        Assert.StartsWith("menu: money " + (payout + again), Do("menu"));
        Assert.Contains("Tap Restart Game", output.ToString());
    }

    [Fact]
    public void PauseStopsTimeUntilResume()
    {
        Begin(0);
        Do("play");
        Do("pause");
        // While paused the car stays at z 2.0 with score 0; one second after resuming the score is
        // 2.
        Assert.EndsWith("z 2.0, heading 0, time stopped; shown: score 0, coins 0, hint", Do("wait 1"));
        Do("resume");
        Assert.Matches("heading 0; shown: score 2, coins [1-9], hint", Do("wait 1"));
    }

    [Fact]
    public void EachBlockTakesThePositionAndRotationOfThePreviousExit()
    {
        Begin(1);
        MapGenerator map = Find<MapGenerator>();
        foreach (GameObject block in map.block)
        {
            // With each exit child turned 30 degrees, every spawned block yaws 30 more than the
            // one before it. The assertions take the result array to be in spawn order, so
            // blocks[4], the fifth block, reaches 60.
            block.transform.GetChild(0).localRotation = Quaternion.Euler(0, 30, 0);
        }
        map.Spawn();
        map.Spawn();
        map.Spawn();
        BlockTrigger[] blocks = Object.FindObjectsOfType<BlockTrigger>();
        Transform exit = blocks[3].transform.GetChild(0);
        Assert.Equal(exit.position.x, blocks[4].transform.position.x, 3);
        Assert.Equal(exit.position.z, blocks[4].transform.position.z, 3);
        Assert.Equal(60, blocks[4].transform.eulerAngles.y, 3);
    }

    [Fact]
    public void SwipesReadThePointerUntilRelease()
    {
        Begin(1);
        SimpleSwipe simple = new GameObject("SimpleSwipe").AddComponent<SimpleSwipe>();
        Input.mousePosition = new Vector3(540, 500, 0);
        Input.mouseDown = true;
        Host.Frame();
        // A move of 108 pixels right and 20 up gives Swipe.dx = 108 / 1080 = 0.1. SimpleSwipe
        // gives 108 × 0.02 = 2.16 and 20 × 0.02 = 0.4.
        Input.mousePosition = new Vector3(648, 520, 0);
        Host.Frame();
        Assert.Equal(0.1f, Swipe.dx);
        Assert.Equal(2.16, simple.dx, 4);
        Assert.Equal(0.4, simple.dy, 4);
        // With time stopped, unscaled timing still counts the 10-pixel move as 10 × 0.02 = 0.2.
        Time.timeScale = 0;
        simple.isUnscaledDeltaTime = true;
        Input.mousePosition = new Vector3(658, 520, 0);
        Host.Frame();
        Assert.Equal(0.2f, simple.dx, 4);
        // Release zeroes both readings.
        Input.mouseUp = true;
        Host.Frame();
        Assert.Equal((0f, 0f), (Swipe.dx, simple.dx));
    }
}
