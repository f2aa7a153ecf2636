/*
 * Builds the objects of each scene in code and wires them into the managers' fields. Every new
 * GameObject joins the loaded scene at once, so Host.Load runs these builders right after clearing
 * it. Hierarchies passed to Host.Prefab leave the scene again and act only as templates reached
 * through fields such as game.car, game.coins and the map's blocks. Child, Label, Reward and Block
 * are helpers that nest, label and assemble the parts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The objects that the engine's two scenes hold, built with the engine stand-in: scene 0 is the
/// menu with the car shop, scene 1 the game.
/// </summary>
public static class Scenes
{
    public static void Menu()
    {
        MenuManager menu = new GameObject("MenuManager").AddComponent<MenuManager>();
        // Only the first car icon is shown at the start; each icon's Lock is created first so it
        // is child 0, which Program.Show reads to print '(locked)'.
        menu.cars_icones = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            menu.cars_icones[i] = new GameObject("Car icon " + (i + 1));
            menu.cars_icones[i].SetActive(i == 0);
            Child("Lock", menu.cars_icones[i]).SetActive(i > 0);
        }
        menu.PrevArrow = new GameObject("Prev");
        menu.NextArrow = new GameObject("Next");
        menu.btn_Play = new GameObject("Play");
        menu.btn_Buy = new GameObject("Buy");
        // The Buy button starts hidden; its first child, the Price label, gives the text that
        // Program.Show prints after 'Buy'.
        menu.btn_Buy.SetActive(false);
        Label("Price", menu.btn_Buy);
        menu.text_Money = Label("Money", null);
        menu.slider = new GameObject("Sound").AddComponent<Slider>();
        menu.slider2 = new GameObject("Sensitivity").AddComponent<Slider>();
        menu.sound = new GameObject("Music").AddComponent<AudioSource>();
        Reward(0, null);
        new GameObject("Analytics").AddComponent<LANRIDORFlurry>();
    }

    public static void Game()
    {
        // ManagerGame comes first: its Start spawns the car that the others look up.
        ManagerGame game = new GameObject("ManagerGame").AddComponent<ManagerGame>();
        GameObject trace = new GameObject("Trace");
        trace.AddComponent<TraceLifeTime>();
        Host.Prefab(trace);
        game.car = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The Player tag is what Program.Show searches for; since the car templates leave the
            // scene, only a spawned car is found.
            GameObject car = new GameObject("Car " + (i + 1)) { tag = "Player" };
            car.transform.position = new Vector3(0, 0, 2);
            // Host's physics scales velocity each step by 1 − drag × 0.02, so a drag of 5 keeps
            // 0.9 of the speed per step.
            car.AddComponent<Rigidbody>().drag = 5;
            // A solid box, not a trigger, so meeting a wall's box gives OnCollisionEnter rather
            // than OnTriggerEnter.
            car.AddComponent<BoxCollider>().size = new Vector3(2, 2, 4);
            PLayerController controller = car.AddComponent<PLayerController>();
            controller.wheel = new Transform[4];
            for (int w = 0; w < 4; w++)
            {
                // SetParent keeps world positions, and the car was already moved to z 2, so each
                // part made here stays at the world origin with local z −2.
                controller.wheel[w] = Child("Wheel", car).transform;
            }
            controller.Forwardwheel = new[] { Child("Front wheel", car).transform, Child("Front wheel", car).transform };
            controller.BodyMesh = Child("Body", car).transform;
            GameObject particles = Child("Particles", car);
            particles.AddComponent<Particles>().trace = trace;
            particles.AddComponent<ParticleSystem>();
            game.car[i] = Host.Prefab(car);
        }
        GameObject coin = new GameObject("Coin");
        coin.AddComponent<BoxCollider>().isTrigger = true;
        coin.AddComponent<Coins>().ac = new AudioClip { name = "Coin sound" };
        game.coins = Host.Prefab(coin);
        game.main_Panel = new GameObject("Main panel");
        game.Score = Label("Score", game.main_Panel, "0");
        game.CoinsCount = Label("Coins", game.main_Panel, "0");
        game.InitBlock = new GameObject("Terrain");
        game.explose = Host.Prefab(new GameObject("Explosion"));
        game.explose_car = Host.Prefab(new GameObject("Car explosion"));
        game.lose_Panel = new GameObject("Lose panel");
        game.lose_Panel.SetActive(false);
        game.text_score = Label("Score", game.lose_Panel);
        game.text_money = Label("Money", game.lose_Panel);
        // btn1 is the type-1 reward button; hiding all three buttons matters even inside the
        // hidden panel, since Program.Shown checks each object's own flag.
        game.btn1 = Reward(1, game.lose_Panel).AddComponent<Button>();
        game.btn2 = Child("Restart", game.lose_Panel).AddComponent<Button>();
        game.btn3 = Child("Menu", game.lose_Panel).AddComponent<Button>();
        foreach (Button button in new[] { game.btn1, game.btn2, game.btn3 })
        {
            button.gameObject.SetActive(false);
        }
        GameObject music = new GameObject("Music");
        music.AddComponent<AudioSource>();
        game.AS = Child("Sound", music).AddComponent<AudioSource>();
        game.AS2 = new GameObject("Skid sound").AddComponent<AudioSource>();
        game.AC = new AudioClip { name = "Crash sound" };
        game.text = Label("Hint", null, "Swipe to steer");
        new GameObject("Main Camera").AddComponent<CameraController>();
        new GameObject("Swipe").AddComponent<Swipe>();
        // The map generator gets two block templates, 40 and 60 long.
        new GameObject("MapGenerator").AddComponent<MapGenerator>().block = new[] { Block("Road", 40), Block("Long road", 60) };
        new GameObject("Analytics").AddComponent<LANRIDORFlurry>();
    }

    /// <summary>A road block: the exit at the far end as child 0, the coins' pivot, a trigger box over
    /// the block and a solid wall on each side.</summary>
    static GameObject Block(string name, float length)
    {
        GameObject block = new GameObject(name);
        // Made first so it is child 0; for the 40-long Road it sits at z 40.
        Child("Exit", block).transform.localPosition = new Vector3(0, 0, length);
        GameObject pivot = Child("Coins", block);
        pivot.transform.localPosition = new Vector3(0, 0, 4);
        block.AddComponent<BlockTrigger>().CoinsPivot = pivot.transform;
        BoxCollider box = block.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // The trigger spans the block from z 0 to its length and from x −12 to 12: for Road,
        // centre z 20 and size 40.
        box.center = new Vector3(0, 0, length / 2);
        box.size = new Vector3(24, 4, length);
        // side takes −1 and 1, putting a 1-wide solid wall at x −12 and at x 12, each as long as
        // the block.
        for (int side = -1; side <= 1; side += 2)
        {
            GameObject wall = Child("Wall", block);
            wall.transform.localPosition = new Vector3(side * 12, 0, length / 2);
            wall.AddComponent<BoxCollider>().size = new Vector3(1, 4, length);
        }
        return Host.Prefab(block);
    }

    static GameObject Reward(int type, GameObject parent)
    {
        GBNHZbtnReward reward = Child("Reward button", parent).AddComponent<GBNHZbtnReward>();
        reward.rewardType = type;
        reward.loading = Child("Loading", reward.gameObject);
        reward.loading.SetActive(false);
        return reward.gameObject;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Child(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        // A null parent leaves the object at the top of the scene.
        child.transform.SetParent(parent?.transform);
        return child;
    }
}
