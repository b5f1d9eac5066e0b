/*
 * Builds in code every object the game's scripts need: the camera, the GameController with its
 * scripts, the UI labels and buttons, unit templates, turret mounts, enemy templates, the Player
 * and the helicopter. Build starts with Engine.Reset, so calling it again throws away the previous
 * scene, which the tests rely on. Fields the scripts read are set on the components AddComponent
 * returns. Objects the scripts look up by name or tag get exactly those names and tags here.
 * Templates are marked prefab, so they stay out of every scene search until Instantiate copies
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds what the game's Unity scene would hold: every object and field that the scripts look up or
/// read. Art and sound are blank placeholders. Enemies stand on a circle of radius 3 around the Player,
/// within reach of the aim (MainController.radius 3) and in the camera's view.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Every object is made here. The prefab flag keeps the object and its children out of Find,
    /// FindGameObjectsWithTag and FindObjectsOfType.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool prefab = false)
    {
        GameObject g = new GameObject(name) { tag = tag, prefab = prefab };
        if (parent) g.transform.SetParent(parent.transform);
        return g;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject UiButton(string name, GameObject parent = null, string label = null)
    {
        GameObject button = Make(name, parent);
        button.AddComponent<Button>();
        // With a null label the button gets no Text child. An empty string still makes one, as for
        // buttonWin, whose text is filled in later.
        if (label != null) Label(name + "Text", button, label);
        return button;
    }

    /// <summary>
    /// Units default to prefab templates, so they are only in play once instantiated. Each carries
    /// a PlayerLife with its life, price and the shared CrashFire template.
    /// </summary>
    static GameObject Unit(string name, string tag, float maxLife, int price, GameObject crashFire, bool prefab = true)
    {
        GameObject unit = Make(name, null, tag, prefab);
        PlayerLife life = unit.AddComponent<PlayerLife>();
        life.maxLife = maxLife;
        life.price = price;
        life.CrashFire = crashFire;
        return unit;
    }

    public static MainController Build()
    {
        Engine.Reset();
        // The MainCamera tag is what Camera.main finds. The camera sits 10 units above the origin
        // looking down, so the ground at y 0 is at depth 10.
        GameObject camera = Make("Main Camera", null, "MainCamera");
        camera.transform.position = new Vector3(0, 10, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<NoiseAndGrain>();

        GameObject controller = Make("GameController");
        controller.AddComponent<AudioSource>();
        // AddComponent calls Awake at once, before any field below is set. The scripts only see
        // these fields from Start, which runs at the first Engine.Frame.
        MainController main = controller.AddComponent<MainController>();
        SpawnEnemyController spawn = controller.AddComponent<SpawnEnemyController>();
        controller.AddComponent<FPSAction>();
        GameObject crashFire = Make("CrashFire", null, "Untagged", true);

        main.CameraController = camera;
        UiButton("ButtonRestart");
        UiButton("ButtonExit");
        // The empty label still gives buttonWin a Text, where the game writes the result of the
        // match.
        main.buttonWin = UiButton("buttonWin", null, "");
        main.panelBattle = Make("panelBattle");
        main.TextCredits = Label("TextCredits", main.panelBattle);
        main.ScienticsCountText = Label("ScienticsCountText", main.panelBattle);
        spawn.powerzonetext = Label("powerzonetext", main.panelBattle);
        main.button_outScientist = UiButton("button_outScientist", main.panelBattle);
        // The label starts at count 0, the state in which no tower is under manual control.
        main.ButtonFollower = UiButton("ButtonFollower", main.panelBattle, "Помощь вышки 0");
        main.guiArtController = Make("guiArtController");
        randartefact art = main.guiArtController.AddComponent<randartefact>();
        art.artefactText = Label("artefactText", main.guiArtController);
        // Names and prices pair by index. viewArtifact uses one random index for both arrays, so
        // they must have the same length.
        art.artefactNames = new[] { "Кристалл", "Медуза", "Вспышка" };
        art.artefactPrices = new[] { 10, 20, 30 };

        // This template carries the Target tag. Once a copy is in the scene, CannonController
        // reads its position as the aim point.
        main.preftarget = Make("Target", null, "Target", true);
        main.artpositionPrefab = Make("ArtPosition", null, "Untagged", true);
        main.OutScientist = Unit("Scientist", "Scientist", 3, 0, crashFire);
        main.chtotutunas = new AudioClip { name = "chtotutunas" };
        main.prefturret = Unit("Turret", "FPlayer", 10, 0, crashFire);
        main.prefturret.AddComponent<CannonController>();
        main.pointturret = Make("pointturret");
        for (int i = 0; i < 3; i++)
            Make("mount" + i, main.pointturret).transform.position = new Vector3(2 * i - 2, 0, -2);
        // Only mount0 gets a turret here, placed at its position. Renaming the copy from
        // "Turret(Clone)" to "Turret" tells it apart from the turrets the game adds to the empty
        // mounts.
        GameObject ownTurret = Object.Instantiate(main.prefturret, new Vector3(-2, 0, -2), Quaternion.identity);
        ownTurret.name = "Turret";
        ownTurret.transform.SetParent(GameObject.Find("mount0").transform);

        spawn.enemys = new GameObject[3];
        for (int i = 0; i < 3; i++)
            spawn.enemys[i] = Unit("Enemy" + (i + 1), "Untagged", i + 1, i + 1, crashFire);
        spawn.maxUnitsEnemys = 3;
        // The spawner places enemies at this distance from the origin, which is inside the aim
        // radius of 3 and inside the camera's view.
        spawn.DiametrPerimetr = 3;
        spawn.zonestatesound = new AudioClip { name = "zonestatesound" };

        // Unlike the other units, the Player is placed straight into the scene, tagged Player, at
        // the origin.
        GameObject player = Unit("Player", "Player", 10, 0, crashFire, false);
        PlayerLife playerLife = player.GetComponent<PlayerLife>();
        playerLife.HealthBarGreen = Make("HealthBarGreen", player);
        playerLife.HealthBarRed = Make("HealthBarRed", player);
        // Both bars start at width 2. With a maxLife of 10, losing 5 life brings the green bar to
        // width 1.
        playerLife.HealthBarGreen.transform.localScale = playerLife.HealthBarRed.transform.localScale = new Vector3(2, 0.2f, 0.2f);
        // Manual control makes the Player's cannon fire at the aim point while the left button is
        // held.
        player.AddComponent<CannonController>().manualControll = true;

        // The BackPoint at z = -1 is where a scientist sent out is placed.
        Make("BackPoint", null, "BackPoint").transform.position = new Vector3(0, 0, -1);
        Make("BunkerHeliZone").transform.position = new Vector3(0, 5, 0);
        GameObject heli = Make("Helicopter");
        // The helicopter starts far off at (30, 5, 30), at the same height as the BunkerHeliZone,
        // which it flies towards.
        heli.transform.position = new Vector3(30, 5, 30);
        heli.AddComponent<HeliToBunker>();
        heli.AddComponent<RotateHeli>();
        return main;
    }
}
