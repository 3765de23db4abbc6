/*
 * Drives the game through Program's commands and checks what the scene and the game's statics
 * hold, one behaviour per test. The constructor restores every writable static to the value it had
 * when the class first loaded, then runs Program.Start on a new temporary folder, which Dispose
 * deletes. Tests run one at a time because the engine, input and game state all live in statics.
 * Most tests wait 420 frames for the splash to reach the menu, and StartRun adds a butterfly there
 * so Play leads into a run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test launches the game as the start does, with a fresh save folder and every static as at launch.
public class GameTests : IDisposable
{
    /// <summary>
    /// Captured once, before any test runs, from the assemblies of dataManager, Engine and Program;
    /// readonly and constant fields are skipped because SetValue cannot write them, and open
    /// generic types because their fields can't be read.
    /// </summary>
    static readonly (FieldInfo field, object value)[] launch = new[] { typeof(dataManager), typeof(Engine), typeof(Program) }
        .SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsInitOnly && !f.IsLiteral).Select(f => (f, f.GetValue(null))).ToArray();
    /// <summary>
    /// xUnit builds a new instance per test, so each test gets its own empty folder.
    /// </summary>
    readonly string save = Directory.CreateTempSubdirectory().FullName;

    public GameTests() => Launch();
    public void Dispose() => Directory.Delete(save, true);

    void Launch()
    {
        // Resets Engine.frame, so Time.time restarts at 0, along with Engine.next,
        // Application.quit and Program.shown; readonly lists such as Engine.scene are emptied by
        // the first scene change instead, and Start rewrites the builders.
        foreach (var (field, value) in launch) field.SetValue(null, value);
        Program.Start(save);
    }

    static void Do(params string[] commands)
    {
        foreach (var c in commands) Program.Command(c);
    }

    static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    static string Shown(string name) => Get<Text>(name).text;
    static Transform Player => GameObject.Find("Butterfly").transform;

    /// <summary>
    /// The tests show cekButt 1 adding a butterfly of the kind in collisionButterfly and cekButt 2
    /// removing one; the frame lets the scene see the flags.
    /// </summary>
    static void Catch(int kind)
    {
        dataManager.collisionButterfly = kind;
        dataManager.cekButt = 1;
        Do("frames 1");
    }

    // A save holding one butterfly of kind 1, made by dataManager; then the Menu's Play.
    static void StartRun()
    {
        // 420 frames carry the splash into the menu; the menu is then reloaded so butterflyText
        // reads the new count.
        Do("frames 420");
        Catch(1);
        SceneManager.LoadScene("Menu");
        Do("frames 1");
        Assert.Equal("1", Shown("butterflyText"));
        Do("click btnPlay");
        Assert.Equal("Play", SceneManager.current);
    }

    void Write(object data)
    {
        // Writes the save into the folder Launch hands to Start; the test then relaunches so the
        // new scene reads it.
        using var file = File.Create(Path.Combine(save, "dataManage3.dat"));
        new BinaryFormatter().Serialize(file, data);
    }

    [Fact]
    public void LaunchFillsTheBarGrantsAmmoAndOpensTheMenu()
    {
        Do("frames 200");
        Assert.Equal(0.49, Get<Image>("loadingBar").fillAmount, 0.01);
        Do("frames 220");
        Assert.Equal("Menu", SceneManager.current);
        Assert.Equal("50", Shown("peluruText"));
        Assert.Equal("ON", Shown("txtSound"));
        Assert.True(Get<AudioSource>("MainCamera").isPlaying);
        // The relaunch keeps the save folder, so the ammo shown grows from 50 to 60.
        Launch();
        Do("frames 420");
        Assert.Equal("60", Shown("peluruText"));
    }

    [Fact]
    public void MenuLocksPlayWithoutButterfliesAndSavesItsSettings()
    {
        // Without a butterfly, Play and Catch leave the scene as it is, and the locked Collection
        // button is only reported.
        Do("frames 420", "click btnPlay", "click btnCollection", "click btnCatch");
        Assert.Equal("Menu", SceneManager.current);
        Assert.Equal("0", Shown("butterflyText"));
        Assert.False(Get<Button>("btnCollection").interactable);
        Assert.True(Get<AudioSource>("buttonAct").isPlaying);
        Do("click Setting", "click Tilt", "click Close", "click btnSound", "click btnMusic");
        Assert.Null(GameObject.Find("panelSetting"));
        Assert.False(Get<AudioSource>("MainCamera").isPlaying);
        Launch();
        // Setting is opened first, since txtTouch is a child of panelSetting and Find sees only
        // active objects.
        Do("frames 420", "click Setting");
        Assert.Equal("OFF", Shown("txtSound"));
        Assert.Equal("OFF", Shown("txtMusic"));
        Assert.Equal(Color.grey, Get<Text>("txtTouch").color);
        Assert.False(Get<AudioSource>("MainCamera").isPlaying);
    }

    [Fact]
    public void BackShowsTheExitNoticeAndASecondBackQuits()
    {
        // The notice is still there 70 frames after Escape and gone by 75; with it gone, one
        // Escape does not quit and a second one does.
        Do("frames 420", "key Escape", "frames 70");
        Assert.NotNull(GameObject.Find("notifExit"));
        Do("frames 5");
        Assert.Null(GameObject.Find("notifExit"));
        Do("key Escape", "frames 1");
        Assert.False(Application.quit);
        Do("key Escape", "frames 1");
        Assert.True(Application.quit);
    }

    [Fact]
    public void SaveFileIsGuardedAndShortListsArePadded()
    {
        // Short lists come back padded to three: butterflies with 0, speed as 11, 13, 15, the
        // empty handling list as 4, 6, 8; the 7 saved rounds come back as 17.
        Write(new Info { butterflyList2 = new List<int> { 2 }, speedList2 = new List<int> { 11, 13 }, handlingList2 = new List<int>(), turboList2 = new List<int> { 1, 2, 3 }, pelurus = 7 });
        Launch();
        Do("frames 1");
        var data = Get<dataManager>("dataManager");
        Assert.Equal(new[] { 2, 0, 0 }, data.butterflyList);
        Assert.Equal(new[] { 11, 13, 15 }, data.speedList);
        Assert.Equal(new[] { 4, 6, 8 }, data.handlingList);
        Assert.Equal(new[] { 1, 2, 3 }, data.turboList);
        Assert.Equal(2, dataManager.countButt);
        Assert.Equal(17, dataManager.peluru);
        // A file holding another type counts as no save: no butterflies and the starting 50
        // rounds.
        Write(new List<string> { "x" });
        Launch();
        Do("frames 1");
        Assert.Equal(new[] { 0, 0, 0 }, Get<dataManager>("dataManager").butterflyList);
        Assert.Equal(50, dataManager.peluru);
    }

    [Fact]
    public void ButterfliesAreAddedAndRemovedAndTheSelectionMoves()
    {
        Do("frames 420");
        Catch(2);
        Catch(1);
        Assert.Equal(2, dataManager.butterflySelect);
        // After two catches the selection is 2; each removal moves it down by one.
        dataManager.cekButt = 2;
        Do("frames 1");
        Assert.Equal(new[] { 0, 1, 0 }, Get<dataManager>("dataManager").butterflyList);
        Assert.Equal(1, dataManager.butterflySelect);
        dataManager.cekButt = 2;
        Do("frames 1");
        Assert.Equal(0, dataManager.butterflySelect);
    }

    [Fact]
    public void TheRunFliesInThenSteersAndTilesSpawnAhead()
    {
        StartRun();
        var tiles = Engine.scene.Where(o => o.name.StartsWith("tile") && o.name.EndsWith("(Clone)")).Select(o => o.name).ToArray();
        // Twenty tile clones: the first four plain, then no two neighbours alike.
        Assert.Equal(20, tiles.Length);
        Assert.All(tiles.Take(4), n => Assert.Equal("tile0(Clone)", n));
        Assert.All(tiles.Skip(4).Zip(tiles.Skip(5)), p => Assert.NotEqual(p.First, p.Second));
        // For 299 frames of axis 1 the player stays at x 0; 30 frames later it is in the lane at x
        // 3.
        Do("axis 1", "frames 299");
        Assert.Equal(0, Player.position.x);
        Do("frames 30");
        Assert.Equal(3, Player.position.x, 0.01);
        // A touch at x 100, in the left part of the 1080-wide screen, brings the player back to 0;
        // after Dizzy the same touch ends at 3.
        Do("axis 0", "touch 100", "frames 30");
        Assert.Equal(0, Player.position.x, 0.01);
        Get<scoreDanPeluru>("Data").Dizzy();
        Do("frames 30");
        Assert.Equal(3, Player.position.x, 0.01);
        Assert.Equal(0, Player.position.y);
        Assert.Equal(-10, GameObject.Find("MainCamera").transform.position.z - Player.position.z, 0.01);
        // Tiles keep reaching more than 380 units ahead while the clone count stays 20.
        Assert.True(Engine.scene.Where(o => o.name.StartsWith("tile")).Max(o => o.transform.position.z) > Player.position.z + 380);
        Assert.Equal(20, Engine.scene.Count(o => o.name.StartsWith("tile") && o.name.EndsWith("(Clone)")));
    }

    [Fact]
    public void HittingABoardEndsTheRunAndSaves()
    {
        StartRun();
        Do("frames 900", "hit ObsPapan");
        string score = ((int)scoreDanPeluru.score).ToString();
        Assert.NotEqual("0", score);
        Assert.Equal(score, Shown("endScore"));
        Assert.Equal("50", Shown("endPeluru"));
        // Escape and two frames on the end screen lead back to the menu, where the spent butterfly
        // is gone and the run's score is the high score.
        Do("key Escape", "frames 2");
        Assert.Equal("Menu", SceneManager.current);
        Assert.Equal("0", Shown("butterflyText"));
        Assert.Equal(score, Shown("highScoreText"));
        Assert.Equal("50", Shown("peluruText"));
    }

    [Fact]
    public void AQuestionPausesTheRunUntilItIsAnsweredAndANewRunStartsAfresh()
    {
        StartRun();
        Do("frames 1600");
        Assert.True(scoreDanPeluru.pause);
        float score = scoreDanPeluru.score, speed = Get<playerMotor>("Butterfly").speed;
        // Neither a non-number nor a wrong sum ends the pause; only the wrong sum costs the 5
        // shown in scoreMin.
        Do("type x", "key Return", "frames 40");
        Assert.Equal(score, scoreDanPeluru.score);
        Do($"type {int.Parse(Shown("angka1")) + int.Parse(Shown("angka2")) + 1}", "key Return", "frames 40");
        Assert.Equal(score - 5, scoreDanPeluru.score);
        Assert.True(scoreDanPeluru.pause);
        // The right sum, sent by the Answer button, ends the pause and removes the form, leaving
        // the score within 0.2 of 3 below its value at the pause.
        Do($"type {int.Parse(Shown("angka1")) + int.Parse(Shown("angka2"))}", "click Answer", "frames 40");
        Assert.False(scoreDanPeluru.pause);
        Assert.Null(GameObject.Find("pertanyaan"));
        Assert.Equal(score - 3, scoreDanPeluru.score, 0.2);
        Assert.Equal(speed, Get<playerMotor>("Butterfly").speed);
        // The next question comes 1420 frames later, with the speed raised by 2.
        Do("frames 1420");
        Assert.True(scoreDanPeluru.pause);
        Assert.Equal(speed + 2, Get<playerMotor>("Butterfly").speed);
        Get<scoreDanPeluru>("Data").Dizzy();
        // Ends this run while dizzy and in turbo; the next run starts afresh: touch steers
        // plainly, Turbo works again and the question returns after about the same frames.
        Do("click Turbo", "hit ObsPapan", "key Escape", "frames 2");
        StartRun();
        Do("touch 1000", "frames 329");
        Assert.Equal(3, Player.position.x, 0.01);
        Do("touch off", "click Turbo");
        Assert.True(playerMotor.turboBtn);
        Do("frames 1270");
        Assert.True(scoreDanPeluru.pause);
    }

    [Fact]
    public void TurboAddsTheButterflysTurboWhileTheBarDrains()
    {
        StartRun();
        var motor = Get<playerMotor>("Butterfly");
        float speed = motor.speed;
        // Two clicks count once: speed rises by 6 for 100 frames, then falls back with the bar
        // nearly empty.
        Do("click Turbo", "click Turbo", "frames 100");
        Assert.Equal(speed + 6, motor.speed);
        Do("frames 100");
        Assert.Equal(speed, motor.speed);
        Assert.InRange(Get<Image>("barTurbo").fillAmount, 0.001f, 0.01f);
    }

    [Fact]
    public void ShieldAndDizzyMetersLast500Frames()
    {
        StartRun();
        // Named as a shield clone; the test expects it destroyed when the shield meter ends.
        new GameObject("Perisai(Clone)");
        Get<scoreDanPeluru>("Data").Shield();
        Get<scoreDanPeluru>("Data").Dizzy();
        Do("frames 490");
        Assert.NotNull(GameObject.Find("shieldMeter"));
        Assert.NotNull(GameObject.Find("dizzyMeter"));
        Do("frames 20");
        Assert.Null(GameObject.Find("shieldMeter"));
        Assert.Null(GameObject.Find("dizzyMeter"));
        Assert.Null(GameObject.Find("Perisai(Clone)"));
        Assert.False(scoreDanPeluru.dizzy);
    }

    [Fact]
    public void PlanesComeByScoreInLanesAndFallWhenHit()
    {
        StartRun();
        // A high scoreToNextLevel keeps questions away while planes come.
        playerMotor.scoreToNextLevel = 10000;
        Do("frames 2290");
        var plane = GameObject.Find("plane(Clone)").transform;
        Assert.Contains(MathF.Round(plane.position.x), new[] { -3f, 0f, 3f });
        Assert.True(plane.position.z > Player.position.z + 50);
        Assert.Single(Engine.scene, o => o.name.StartsWith("tanda2"));
        float z = plane.position.z;
        Do("frames 60");
        // Over 60 frames the plane closes by the player's speed less 0.5.
        Assert.Equal(Get<playerMotor>("Butterfly").speed - 0.5f, Math.Abs(plane.position.z - z), 0.01);
        Do("frames 70");
        Assert.DoesNotContain(Engine.scene, o => o.name.StartsWith("tanda2"));
        // Hit by the player, the plane falls and makes the player dizzy; below, hit by a shield's
        // collider, it falls without dizziness.
        Do("hit Destroy");
        Assert.True(scoreDanPeluru.dizzy);
        Assert.True(plane.GetComponent<Rigidbody>().useGravity);

        Do("frames 530");
        var second = Engine.scene.Last(o => o.name == "plane(Clone)");
        second.SendMessage("OnTriggerEnter", new GameObject("Perisai(Clone)").AddComponent<Collider>());
        Assert.True(second.GetComponent<Rigidbody>().useGravity);
        Assert.False(scoreDanPeluru.dizzy);

        // A score of 101 brings the missile and the other obstacle, one clone each.
        scoreDanPeluru.score = 101;
        Do("frames 1980");
        Assert.Single(Engine.scene, o => o.name == "missile(Clone)");
        Assert.Single(Engine.scene, o => o.name == "obstacle(Clone)");
    }
}
