/*
 * xUnit tests that play the game through the engine's frame loop. The constructor rebuilds the
 * scene and runs one frame. Each test then calls MainController's button methods, raises game
 * events or sets Input, advances time with Engine.Frame or Engine.Run, and checks labels, tags and
 * component fields. Engine, Time and Input are static, so every test shares one world and relies
 * on Scene.Build resetting it. xUnit runs the tests of one class one after another, which this
 * shared state needs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Each test plays in a fresh copy of the example's scene, after its first frame.</summary>
public class GameTests
{
    readonly MainController main;
    readonly SpawnEnemyController spawn;

    public GameTests()
    {
        main = Scene.Build();
        spawn = main.GetComponent<SpawnEnemyController>();
        Engine.Frame();
    }

    /// <summary>
    /// A hidden object gives null rather than its text. An assert for null therefore means "not
    /// shown", not "empty".
    /// </summary>
    static string Shown(GameObject g) => g.activeInHierarchy ? g.GetComponentInChildren<Text>().text : null;
    /// <summary>
    /// Enemies are the children of listenerUnitsPlace, which includes units that have not started
    /// yet and still have life 0.
    /// </summary>
    static PlayerLife[] Enemies(SpawnEnemyController s) =>
        s.listenerUnitsPlace.transform.Cast<Transform>().Select(t => t.GetComponent<PlayerLife>()).ToArray();

    void Aim(Vector3 world)
    {
        // The world point is turned into screen pixels through the camera, so the mouse lands over
        // it. The button stays held until a test sets it back to false.
        Input.mousePosition = Camera.main.WorldToScreenPoint(world);
        Input.mouseButtons[0] = true;
    }

    // Restarts and lets exactly one enemy spawn, then stops the spawner.
    PlayerLife OneEnemy()
    {
        main.ButtonRestart();
        Engine.Frame();
        // Disabling the spawner after one frame of spawning stops any further enemy. Single then
        // throws unless exactly one enemy exists.
        spawn.enabled = false;
        Engine.Frame();
        return Enemies(spawn).Single();
    }

    [Fact]
    public void RestartStartsAFreshGameAfterALoss()
    {
        main.ButtonRestart();
        GameEventManager.TriggerGameOverLose();
        // Half a second at 60 frames a second is 30 frames, enough for the slowdown after the loss
        // to start.
        Engine.Run(0.5f);
        Assert.True(Time.timeScale < 1);
        main.ButtonRestart();
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("ученые: 3", main.ScienticsCountText.text);
        Assert.Equal("ДЕНЬГИ: 0", main.TextCredits.text);
        Assert.True(main.panelBattle.activeSelf);
        Assert.Null(Shown(main.buttonWin));
        Assert.Equal("состояние зоны: беспокойство", spawn.powerzonetext.text);
        Assert.Single(Enemies(spawn));
        // After a scene reload only the new scene's scripts take the restart.
        MainController reloaded = Scene.Build();
        Engine.Frame();
        reloaded.ButtonRestart();
        Engine.Frame();
        // Enemies reads only the new spawner's children, since Scene.Build destroyed the old
        // scene.
        Assert.Single(Enemies(reloaded.GetComponent<SpawnEnemyController>()));
    }

    [Fact]
    public void AimIsClampedToRadiusAndCameraFollows()
    {
        main.ButtonRestart();
        // x = 7 lies past the aim radius of 3, so the aim point is expected to be pulled back onto
        // x = radius with z still 0.
        Aim(new Vector3(7, 0, 0));
        Engine.Frame();
        Vector3 aim = GameObject.FindGameObjectWithTag("Target").transform.position;
        Assert.Equal(main.radius, aim.x, 3);
        Assert.Equal(0, aim.z, 3);
        Assert.True(main.letsFire);
        Assert.True(main.CameraController.transform.position.x > 0);
        Input.mouseButtons[0] = false;
        Engine.Frame();
        Assert.False(main.letsFire);
    }

    [Fact]
    public void AfterAWaveTheZoneStateRisesAndTheCapGrows()
    {
        main.ButtonRestart();
        // Every living enemy is killed each frame, up to 100 frames, until the zone level moves
        // past 0.
        for (int i = 0; i < 100 && spawn.levelOfField == 0; i++)
        {
            foreach (PlayerLife enemy in Enemies(spawn).Where(e => e.life > 0)) enemy.ShotEnemy(100);
            Engine.Frame();
        }
        Assert.Equal("состояние зоны: напоминание", spawn.powerzonetext.text);
        // The cap starts at the 3 set by Scene.Build and grows by maxUpUnitsEnemys once.
        Assert.Equal(3 + spawn.maxUpUnitsEnemys, spawn.maxUnitsEnemys);
        Engine.Frame();
        foreach (PlayerLife enemy in Enemies(spawn))
            Assert.Equal(spawn.DiametrPerimetr, Vector3.Distance(enemy.transform.position, Vector3.zero), 3);
    }

    [Fact]
    public void PlayerKilledLosesAndTimeSlowsDown()
    {
        main.ButtonRestart();
        // The Player has a maxLife of 10, so 10 damage kills it in one shot.
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerLife>().ShotEnemy(10);
        Engine.Run(0.5f);
        Assert.NotNull(GameObject.Find("CrashFire(Clone)"));
        Assert.Null(GameObject.FindGameObjectWithTag("Player"));
        Assert.Equal("ПОРАЖЕНИЕ", Shown(main.buttonWin));
        Assert.False(spawn.enabled);
        Assert.True(Time.timeScale < 1);
    }

    [Fact]
    public void ArtifactCycleAndScientistGoingOut()
    {
        main.ButtonRestart();
        Button outScientist = main.button_outScientist.GetComponent<Button>();
        // The loop runs for up to 20 seconds at 60 frames a second, until the scientist button
        // becomes pressable.
        for (int i = 0; i < 20 * 60 && !outScientist.interactable; i++) Engine.Frame();
        Assert.NotNull(GameObject.Find("ArtPosition(Clone)"));
        main.tap_button_outScientist();
        Assert.False(outScientist.interactable);
        // A scientist sent out is placed at the BackPoint, which Scene.Build puts at z = -1.
        Assert.Equal(-1, GameObject.FindGameObjectWithTag("Scientist").transform.position.z);
        // The loop waits up to 30 seconds for the artifact spot to be removed.
        for (int i = 0; i < 30 * 60 && GameObject.Find("ArtPosition(Clone)"); i++) Engine.Frame();
        Assert.Null(GameObject.Find("ArtPosition(Clone)"));
    }

    [Fact]
    public void TheThirdScientistLostLoses()
    {
        main.ButtonRestart();
        for (int lost = 1; lost <= 3; lost++)
        {
            main.tap_button_outScientist();
            Engine.Frame();
            // A scientist has a maxLife of 3, so 3 damage kills it. The next frame lets the count
            // and the result update.
            GameObject.FindGameObjectWithTag("Scientist").GetComponent<PlayerLife>().ShotEnemy(3);
            Engine.Frame();
            Assert.Equal("ученые: " + (3 - lost), main.ScienticsCountText.text);
            Assert.Equal(lost == 3 ? "ПОРАЖЕНИЕ" : null, Shown(main.buttonWin));
        }
    }

    [Fact]
    public void AHitShrinksTheGreenBarAndShowsTheRed()
    {
        PlayerLife player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerLife>();
        player.ShotEnemy(5);
        // Half of the maxLife of 10 is left, so the green bar goes from width 2 to 2 * 5 / 10 = 1.
        Assert.Equal(1, player.HealthBarGreen.transform.localScale.x, 3);
        Assert.True(player.HealthBarRed.activeSelf);
    }

    [Fact]
    public void EmptyMountsGetATurretAndTheFilledKeepsItsOwn()
    {
        Transform[] mounts = main.pointturret.transform.Cast<Transform>().ToArray();
        // Each of the three mounts holds exactly one turret: mount0 keeps the one Scene.Build
        // placed.
        Assert.All(mounts, m => Assert.Equal(1, m.childCount));
        Assert.Equal(new[] { "Turret", "Turret(Clone)", "Turret(Clone)" },
            mounts.Select(m => m.Cast<Transform>().Single().gameObject.name));
    }

    [Fact]
    public void AHitTurretIsRepairedByARestart()
    {
        PlayerLife turret = GameObject.FindGameObjectWithTag("FPlayer").GetComponent<PlayerLife>();
        turret.ShotEnemy(3);
        main.ButtonRestart();
        Assert.Equal(turret.maxLife, turret.life);
    }

    [Fact]
    public void HelicopterFliesToTheBunkerWithItsRotorTurning()
    {
        Transform heli = GameObject.Find("Helicopter").transform;
        float before = Vector3.Distance(heli.position, GameObject.Find("BunkerHeliZone").transform.position);
        Engine.Run(1);
        Assert.True(Vector3.Distance(heli.position, GameObject.Find("BunkerHeliZone").transform.position) < before);
        Assert.NotEqual(0, heli.rotation.eulerAngles.z);
    }

    [Fact]
    public void FpsActionSetsTheFrameRate()
    {
        // A prefab object is not in the scene, so its FPSAction only acts once the copy is
        // instantiated. With 30 set, deltaTime becomes 1/30.
        GameObject prefab = new GameObject { prefab = true };
        prefab.AddComponent<FPSAction>().fps = 30;
        Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        Engine.Frame();
        Assert.Equal(1f / 30, Time.deltaTime, 5);
    }

    [Fact]
    public void ExampleTakesCommandsAndExitEndsIt()
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        // "scientist" comes before any restart and is refused. "wait 0.5" runs 30 frames, and
        // "exit" stops the loop before "wait 1" is read. With the first frame, that gives 31
        // frames in all.
        Console.SetIn(new StringReader("scientist\nrestart\nwait 0.5\nexit\nwait 1\n"));
        Program.Main();
        Console.SetOut(console);
        Assert.Contains("button_outScientist can't be pressed now", output.ToString());
        Assert.Contains("ДЕНЬГИ: 0", output.ToString());
        Assert.Contains("Enemy1(Clone) at", output.ToString());
        Assert.False(Engine.running);
        Assert.Equal(31, Time.frameCount);
    }

    [Fact]
    public void PlayersCannonKillsTheEnemyUnderTheAimAndPaysItsPrice()
    {
        PlayerLife enemy = OneEnemy();
        main.tapbutton(); // a tower fires in the same frame: the kill is paid once
        Aim(enemy.transform.position);
        Engine.Run(1);
        Assert.False(enemy);
        Assert.Equal("ДЕНЬГИ: " + enemy.price, main.TextCredits.text);
    }

    [Fact]
    public void TowerHelpCyclesAndTheChosenTowerFires()
    {
        // With the Player's cannon off, only a tower can hit the enemy.
        GameObject.FindGameObjectWithTag("Player").GetComponent<CannonController>().manualControll = false;
        CannonController[] towers = GameObject.FindGameObjectsWithTag("FPlayer").Select(t => t.GetComponent<CannonController>()).ToArray();
        PlayerLife enemy = OneEnemy();
        Aim(enemy.transform.position);
        Engine.Run(1);
        // No cannon is under manual control yet, so the enemy under the aim is still alive.
        Assert.True(enemy);
        main.tapbutton();
        Assert.Equal("Помощь вышки 1", Shown(main.ButtonFollower));
        // The first press hands manual control to the first tower alone.
        Assert.Equal(new[] { true, false, false }, towers.Select(t => t.manualControll));
        Engine.Run(1);
        Assert.False(enemy);
        main.tapbutton();
        main.tapbutton();
        Assert.Equal("Помощь вышки 3", Shown(main.ButtonFollower));
        main.tapbutton();
        Assert.Equal("Помощь вышки 0", Shown(main.ButtonFollower));
        Assert.All(towers, t => Assert.False(t.manualControll));
    }

    [Fact]
    public void AimingAtEachEnemyShownClearsEveryWaveAndWins()
    {
        main.ButtonRestart();
        // Each round aims at the first enemy listed and runs 0.3 seconds (18 frames), for up to
        // 400 rounds, until the result button appears.
        for (int i = 0; i < 400 && !main.buttonWin.activeSelf; i++)
        {
            PlayerLife enemy = Enemies(spawn).FirstOrDefault();
            if (enemy) Aim(enemy.transform.position);
            Engine.Run(0.3f);
        }
        Assert.Equal(spawn.maxleveloffield, spawn.levelOfField);
        Assert.Equal("ПОБЕДА", Shown(main.buttonWin));
    }

    [Fact]
    public void ATakenArtifactIsShownAndPaid()
    {
        main.ButtonRestart();
        randartefact panel = main.guiArtController.GetComponent<randartefact>();
        GameEventManager.TriggerGameTakeArt();
        // The shown name is looked up in the names array, which gives the index of its price in
        // the paired array.
        int shown = Array.IndexOf(panel.artefactNames, panel.artefactText.text);
        Assert.Equal("ДЕНЬГИ: " + panel.artefactPrices[shown], main.TextCredits.text);
    }
}
