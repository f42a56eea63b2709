// The engine's part that scene files hold in the editor: the game's three scenes, built in code in
// build order, with every field the scripts use set. Art is a blank Sprite named for its role.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>An arm button that is held down and let go (the engine's pointer events).</summary>
public class HoldButton : MonoBehaviour
{
    /// <summary>
    /// Scenes.Hold calls one of these; Arm sets them, and the button's onClick stays empty.
    /// </summary>
    public Action down, up;
}

public static class Scenes
{
    /// <summary>One section of track: it drops 94.8 and runs 748 along -z, as SpawnSections moves.</summary>
    public static readonly Vector3 Section = new Vector3(0, -94.8f, -748f);
    /// <summary>
    /// Units a second along the track; the car's starting velocity is Section scaled to this
    /// length.
    /// </summary>
    public const float Speed = 40f;

    /// <summary>A fresh start: forgets all state, registers the scenes and loads one on the next frame.</summary>
    public static void Start(int scene = 0)
    {
        // Reset empties the scene list, so the three AddScene calls get build indexes 0, 1 and 2;
        // a second Start without it would append after the old entries.
        Host.Reset();
        Host.AddScene("Menu", Menu);
        Host.AddScene("ConeRace", Run);
        Host.AddScene("Shop", Shop);
        // This only marks the scene as pending; nothing is built until the next Host.Frame.
        SceneManager.LoadScene(scene);
    }

    /// <summary>Holds or lets go the named arm button; false when it is hidden.</summary>
    public static bool Hold(string name, bool down)
    {
        // Find looks only at live objects, so an arm button under an inactive panel gives null and
        // false.
        var button = GameObject.Find(name)?.GetComponent<HoldButton>();
        if (button == null) return false;
        (down ? button.down : button.up)();
        return true;
    }

    static void Menu()
    {
        // The Menu scene is one PressPlay script with its best-score label and a Play button wired
        // to PressPlayButton.
        var menu = new GameObject("Menu").AddComponent<PressPlay>();
        menu.BestScore = Label("BestScore");
        Btn("Play", null, menu.PressPlayButton);
    }

    static void Run()
    {
        // The three game scripts share one GameManager object; every object they refer to is made
        // below and set into their fields.
        var manager = new GameObject("GameManager");
        var game = manager.AddComponent<FailyManager>();
        var cams = manager.AddComponent<CarController>();
        var back = manager.AddComponent<BackKey>();
        // The panel starts inactive, so its "Loading..." label is not live and Show does not print
        // it.
        back.LoadingPanel = Obj("LoadingPanel", active: false);
        Label("Loading", back.LoadingPanel, "Loading...");
        game.score = Label("Score");
        game.coinCountText = Label("Coins");
        game.startPoint = Obj("StartPoint", null, Along(0));
        game.controlsPanel = Obj("Controls");
        // The three buttons after it are children of the inactive PausePanel, so none is live or
        // clickable until the panel is active.
        game.PausePanel = Obj("PausePanel", active: false);
        Btn("Pause", game.PausePanel, game.PauseButton);
        Btn("Resume", game.PausePanel, game.UnPauseButton);
        Btn("Shop", game.PausePanel, game.ShopButton);
        // The final and best score labels under it are likewise hidden until the panel is set
        // active.
        game.gameOverPanel = Obj("GameOverPanel", active: false);
        game.finalScore = Label("FinalScore", game.gameOverPanel);
        game.bestScore = Label("Best", game.gameOverPanel);

        var car = Obj("Car", null, Along(0));
        car.tag = "TheCar";
        // Section's length is about 754, so scaling by 40/754 gives a velocity of about (0, -5.03,
        // -39.68), and the car runs one section in about 18.85 seconds.
        car.AddComponent<Rigidbody>().velocity = Section * (Speed / Section.magnitude);
        // Colliders are spheres: the car meets a tree (radius 3) when the centres are under 4.5
        // apart, so with trees at x ±8 it must drift more than 3.5 sideways; a coin (radius 1) is
        // hit within 2.5.
        car.AddComponent<Collider>().radius = 1.5f;
        car.AddComponent<RCCCarControllerV2>();
        // MakePrefab takes Hippy out of the scene, so it is never live and only its copies take
        // part.
        car.AddComponent<CheckForCones>().Hippy = Host.MakePrefab(Obj("Hippy"));
        var crash = car.AddComponent<CarScript>();
        // Children keep their offset from the car, so as the car's body moves it, the driver,
        // cameras and points move with it.
        crash.hippyDriver = Obj("HippyDriver", car);
        crash.anim = crash.hippyDriver.AddComponent<Animator>();
        // Both fields refer to the same NormalCam object.
        crash.mainCamera = game.NormalCam = Obj("NormalCam", car, new Vector3(0, 3, 8));
        cams.MainCam = game.NormalCam.AddComponent<Camera>();
        var inside = Obj("InsideCam", car, new Vector3(0, 1, 0));
        inside.tag = "InsideCam";
        inside.AddComponent<Camera>();
        // With BumperCam disabled and CrashCam inactive, the race starts with NormalCam and
        // InsideCam listed as cameras.
        cams.BumperCam = Obj("BumperCam", car, new Vector3(0, 0.5f, -2)).AddComponent<Camera>();
        cams.BumperCam.enabled = false;
        crash.hippyCam = Obj("CrashCam", car, new Vector3(0, 6, 12), false);
        crash.hippyCam.AddComponent<Camera>();
        // The track runs toward -z, so points at z -2 lie just ahead of the car, while NormalCam
        // at +8 trails it.
        crash.spawnPoint = Obj("SpawnPoint", car, new Vector3(0, 1, -2)).transform;
        crash.explodePoint = Obj("ExplodePoint", car, new Vector3(0, 1.5f, -2)).transform;
        var spark = Obj("CoinParticle");
        // The timer is set on the prefab, so every copy of it carries destroyTime 1.
        spark.AddComponent<DestroyTimed>().destroyTime = 1;
        crash.coinParticlePrefab = Host.MakePrefab(spark);

        Btn("CameraSwitch", game.controlsPanel, game.CameraSwitch);
        Btn("CamButton", game.controlsPanel, cams.CamButton);
        // The arm buttons live under the controls panel and are driven only by hold and let, not
        // by click.
        Arm("Left", game.controlsPanel, game.LeftButtonDown, game.LeftButtonUp);
        Arm("Right", game.controlsPanel, game.RightButtonDown, game.RightButtonUp);

        // The dummy sits at x 1000, far from anything on the track, so its pieces touch nothing
        // there; each piece has a Rigidbody of its own.
        var dummy = Obj("HippyCrashDummy", null, new Vector3(1000, 0, 0));
        foreach (var (part, height) in new[] { ("Head", 1.6f), ("Body", 1f), ("Legs", 0.4f) })
        {
            var body = Piece(part, dummy, new Vector3(0, height, 0), 0.3f, "CharacterRagdoll", false);
            body.AddComponent<Rigidbody>();
        }

        // The first section is built in the scene at variant 0; the spawner stands at its far end,
        // one Section down.
        Track(Obj("Section"), 0);
        var spawner = Obj("Spawner", null, Section).AddComponent<SpawnSections>();
        spawner.Sections = new[] { Host.MakePrefab(Track(Obj("SectionA"), 1)), Host.MakePrefab(Track(Obj("SectionB"), 2)) };
        spawner.NoOfSections = 2;

        // The crossing trigger (radius 5) meets the car when their centres are under 6.5 apart, at
        // 0.45 of the first section; the train waits 60 to the side at 0.55.
        var crossing = Piece("TrainCrossing", null, Along(0.45f), 5f, "Untagged", true).AddComponent<TrainStartCollider>();
        var train = Obj("Train", null, Along(0.55f) + new Vector3(-60, 0, 0));
        // A turn of 90 about y maps forward (0, 0, 1) to +x, pointing from x -60 toward the track.
        train.transform.rotation = Quaternion.Euler(0, 90, 0);
        var move = train.AddComponent<MoveTrain>();
        move.Where = "forward";
        move.speed = 20;
        crossing.vehicleToStart = new[] { train };
    }

    // Trees line both sides every twentieth of a section, nearer the middle in higher variants, and
    // coins run down the middle every fortieth. The spawn checker lies a third of the way down.
    static GameObject Track(GameObject section, int variant)
    {
        // i runs 1 to 39: coins on every step (every fortieth), trees on even steps; variant 0
        // puts trees at x ±8, 1 at ±7, 2 at ±6.
        for (int i = 1; i < 40; i++)
        {
            if (i % 2 == 0)
                foreach (var side in new[] { 8 - variant, variant - 8 })
                    Piece("Tree", section, Along(i / 40f) + new Vector3(side, 0, 0), 3f, "Tree", false);
            Piece("Coin", section, Along(i / 40f), 1f, "Coin", true).AddComponent<Coin>();
        }
        // A trigger of radius 5 on the middle line, so the car passes through it.
        Piece("SpawnChecker", section, Along(0.3f), 5f, "Untagged", true).AddComponent<SpawnChecker>();
        return section;
    }

    static void Shop()
    {
        var cars = new GameObject("CarShop");
        // Each shop script shares its object with an AudioSource.
        cars.AddComponent<AudioSource>();
        var front = cars.AddComponent<ShopFrontManager>();
        Shelf(front, "Car");
        var people = new GameObject("CharacterShop");
        people.AddComponent<AudioSource>();
        Shelf(people.AddComponent<ShopPeopleManager>(), "Char");
        Btn("Home", null, front.HomeButton);

        var store = new GameObject("IAPListener").AddComponent<MyIAPManager>();
        store.ProductID = new[] { "coins100", "coins500", "coins1000", "coins2500", "coins5000" };
        var prices = new GameObject("ShopManager").AddComponent<ShopManager>();
        prices.IAPListener = store.gameObject;
        // Price labels are made in ProductID order, one per id, named "Price " plus the id.
        prices.ProductPrices = store.ProductID.Select(id => Label("Price " + id).gameObject).ToArray();
        foreach (var pack in new[] { 100, 500, 1000, 2500, 5000 })
            Btn($"Get{pack}Coins", null, Call(store, $"Get{pack}Coins"));

        var free = new GameObject("FreeCoins").AddComponent<FreeCoinsManager>();
        // The panel starts inactive, so its Close button is hidden until OpenFreeCoins activates
        // it.
        free.FreeCoinsPanel = Obj("FreeCoinsPanel", active: false);
        Label("FreeCoinsOffer", free.FreeCoinsPanel, "Free coins");
        Btn("OpenFreeCoins", null, free.OpenFreeCoinsPanel);
        Btn("CloseFreeCoins", free.FreeCoinsPanel, free.CloseFreeCoinsPanel);
        new GameObject("Cash").AddComponent<UpdateCashMoney>().CashMoney = Label("CashMoney");
    }

    // A shop's fields differ only by "Car" or "Char": six buttons wired to Buy<kind>1-6, price
    // labels for 2-6, its sprites and its coins text.
    static void Shelf(MonoBehaviour shop, string kind)
    {
        var type = shop.GetType();
        // Fields are set by name through reflection; a name the shop lacks makes GetField return
        // null and SetValue throw.
        void Set(string field, object value) => type.GetField(field).SetValue(shop, value);
        // For "Car" this sets BuyCar, SelectCar, SelectedCar and PurchasedCar to sprites of the
        // same names.
        foreach (var role in new[] { "Buy", "Select", "Selected", "Purchased" }) Set(role + kind, Art(role + kind));
        Set("TotalCoins", Label(kind + "Coins"));
        // prices[i - 1] gives item 2 100 coins and item 6 1000; prices[0] is never used, since
        // item 1 gets no price label.
        int[] prices = { 0, 100, 300, 400, 600, 1000 };
        for (int i = 1; i <= 6; i++)
        {
            // For Car3 this sets CarButton3 to a button named Car3, shown with the BuyCar sprite
            // and wired to BuyCar3.
            Set(kind + "Button" + i, Btn(kind + i, null, Call(shop, "Buy" + kind + i), Art("Buy" + kind)));
            if (i > 1) Set(kind + "Price" + i, Label(kind + "Price" + i, null, prices[i - 1] + " coins").gameObject);
        }
    }

    /// <summary>
    /// One unit above the track line: Along(0.5) is (0, -47.4, -374) + (0, 1, 0) = (0, -46.4,
    /// -374).
    /// </summary>
    static Vector3 Along(float part) => Section * part + new Vector3(0, 1, 0);
    static Sprite Art(string role) => new Sprite { name = role };
    static Action Call(object target, string method) => (Action)Delegate.CreateDelegate(typeof(Action), target, method);

    static GameObject Obj(string name, GameObject parent = null, Vector3 offset = default, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        // Setting the parent first keeps the new object at the origin, so this gives it a local
        // offset equal to offset.
        g.transform.position = (parent != null ? parent.transform.position : Vector3.zero) + offset;
        // An inactive object stays in the scene's object list but is not live, so Find, Click and
        // the frame loop skip it.
        g.SetActive(active);
        return g;
    }

    static GameObject Piece(string name, GameObject parent, Vector3 offset, float radius, string tag, bool trigger)
    {
        var g = Obj(name, parent, offset);
        g.tag = tag;
        var c = g.AddComponent<Collider>();
        c.radius = radius;
        c.isTrigger = trigger;
        return g;
    }

    static Text Label(string name, GameObject parent = null, string text = "")
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button Btn(string name, GameObject parent, Action click, Sprite art = null)
    {
        var g = Obj(name, parent);
        g.AddComponent<Image>().sprite = art ?? Art("Button");
        var b = g.AddComponent<Button>();
        // Arm passes no click, so its buttons have an empty onClick and clicking one runs nothing.
        if (click != null) b.onClick.AddListener(click);
        return b;
    }

    static void Arm(string name, GameObject panel, Action down, Action up)
    {
        var hold = Btn(name, panel, null).gameObject.AddComponent<HoldButton>();
        hold.down = down;
        hold.up = up;
    }
}
