/*
 * Drives the game in-process through scene 0 and checks the results on engine objects, statics,
 * console output and saved settings. Class load snapshots every settable static field in the
 * game's assembly, and each test's constructor first restores that snapshot and then gives the
 * test a fresh settings folder, a fresh purchase manager and captured console output before
 * loading the scene. A test then feeds host command strings to Program.Run, and any non-null
 * result fails it. Some tests reach private members through reflection. One test launches the host
 * as a separate process to check that a setting outlives the process. Parallel runs are disabled
 * because every test shares the same statics.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Reign;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test launches scene 0 as the host does, with the engine, the store and the game's statics
// as a new process has them and an empty settings folder, then drives it with the host's commands.
public class GameTests
{
    /// <summary>
    /// Each test gets its own writer because xUnit builds a new instance per test. Tests search it
    /// for text the game prints, such as "death!" or "success = False".
    /// </summary>
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// This reads the static on every use, so after Launch or a reload it gives the newly built
    /// UICamera and not a stale one.
    /// </summary>
    static UICamera ui => UICamera.uicam;
    /// <summary>
    /// The ball is looked up through the camera script each time, because Launch rebuilds the scene
    /// and replaces the ball.
    /// </summary>
    static GameObject ball => cameraScript.camscript.ball;
    // The game's statics as a new process has them, with nothing saved.
    static readonly (FieldInfo field, object value)[] statics = Statics();

    /// <summary>
    /// Reading a static field through reflection runs its type's static initialiser. The path is
    /// therefore set to an empty folder first, so any initialiser that reads saved settings finds
    /// none.
    /// </summary>
    static (FieldInfo, object)[] Statics()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // Constant fields are skipped because reflection cannot set them, and Launch writes back
        // every field captured here.
        return typeof(UICamera).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral).Select(f => (f, f.GetValue(null))).ToArray();
    }

    /// <summary>
    /// The order matters here. A new folder and a new purchase manager keep saved settings and
    /// owned products from leaking between tests. The console is redirected before Launch so that
    /// launch output, such as "success = False", is captured.
    /// </summary>
    public GameTests()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        InAppPurchaseManager.MainInAppAPI = new InAppPurchaseManager();
        Console.SetOut(output);
        Launch();
    }

    /// <summary>
    /// This restores the snapshot first, so every test starts from the same statics. isShowBan is
    /// set afterwards, which lets a caller override the restored value. The timescale goes back to
    /// 1 because pause sets it to 0 and death sets it to 0.001. Launch keeps the current settings
    /// folder, so a relaunch inside a test reads what that test saved.
    /// </summary>
    static void Launch(bool showBan = true)
    {
        foreach ((FieldInfo field, object value) in statics)
            field.SetValue(null, value);
        Global.isShowBan = showBan;
        Engine.objects.Clear();
        Time.timeScale = 1;
        Engine.AddScene(0, Scene.Build);
        Application.LoadLevel(0);
        // One frame runs the newly loaded scene, so the title screen is in place before the test
        // continues.
        Engine.Frame();
    }

    /// <summary>
    /// Commands run in order, and the first one that returns non-null stops the test there.
    /// </summary>
    static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Assert.Null(Program.Run(command));
    }

    // Starts a run: the start button, the transition, then the tap that begins it.
    static void Play() => Do("send UICamera startClick", "wait 2.2", "tap 540 900");

    /// <summary>
    /// This matches exact names, so spawned copies must be counted as "boom(Clone)" and not as
    /// "boom".
    /// </summary>
    static int Count(string name) => Engine.objects.Count(o => o.name == name);

    /// <summary>
    /// The ES2 key is built from the "Global.png?tag=" prefix, the tag and IndexGreatUUID.jiamistr,
    /// in that order.
    /// </summary>
    static bool Saved(string tag) => ES2.Load<bool>("Global.png?tag=" + tag + IndexGreatUUID.jiamistr);

    /// <summary>
    /// This reads the private moveDirection of the ball's charcter component. A positive y means
    /// the ball is rising and a negative y means it is falling.
    /// </summary>
    static float Rise => ((Vector3)typeof(charcter).GetField("moveDirection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ball.GetComponent<charcter>())).y;

    [Fact]
    public void LaunchShowsTheTitleScreen()
    {
        Assert.Equal((Color)AudioScript.nowColor.startColor1, cameraScript.camscript.light.color);
        Assert.Equal((Color)AudioScript.nowColor.startColor2, cameraScript.camscript.light1.color);
        Assert.Equal((Color)AudioScript.nowColor.bgColor, cameraScript.camscript.bg.backgroundColor);
        // The pause button is pinned 10 pixels from the left edge and the score 10 pixels from the
        // right, both to two decimal places.
        Assert.Equal(10, ui.thiscam.WorldToScreenPoint(ui.zhantingBtn.transform.position).x, 2);
        Assert.Equal(Screen.width - 10, ui.thiscam.WorldToScreenPoint(ui.scoreTxt.transform.position).x, 2);
        Assert.Contains("success = False", output.ToString());
        Assert.False(UICamera.ad.Visible);
        Assert.Equal(new Color(1, 1, 1, 1), ui.musicBtn.color);
    }

    [Fact]
    public void StartButtonPlaysTheTransition()
    {
        Do("send UICamera startClick", "send UICamera startClick", "wait 2.8");
        Assert.False(ui.musicBtn.gameObject.activeSelf);
        Assert.False(ui.moreBtn.gameObject.activeSelf);
        Assert.Equal(7.4f, cameraScript.camscript.cam.orthographicSize, 3);
        Assert.True(UICamera.readyFlag);
        Assert.True(UICamera.ad.Visible);
        // The second click, during the transition, started nothing more.
        Assert.Equal(1, Count("tapRing(Clone)"));
        // Split gives one more piece than there are matches, so this checks that "dfs" was printed
        // exactly once.
        Assert.Equal(1, output.ToString().Split("dfs").Length - 1);
    }

    [Fact]
    public void TapBeginsTheRun()
    {
        // Scores starts at 5 so that the reset to 0 on the first tap is visible.
        Global.Scores = 5;
        Play();
        Assert.Equal(0, Global.Scores);
        Assert.Equal(Global.jiami("0"), Global.ScoresS);
        Assert.True(ui.topui.activeSelf);
        Do("wait 0.5");
        // After half a second, x is 0.7, matching the 1.4 after one second that ReloadAndPlay
        // checks.
        Assert.Equal(0.7f, ball.transform.position.x, 1);
        Assert.Equal(0.7f, ball.transform.position.z, 1);
    }

    [Fact]
    public void BallLandsAndJumps()
    {
        Play();
        Do("wait 0.5");
        Assert.Equal(0.2f, ball.transform.position.y, 2);
        // A tap at 540, 1800 leaves the ball falling, unlike the taps at 540, 900 that follow.
        Do("tap 540 1800");
        Assert.True(Rise < 0);
        Do("tap 540 900");
        // The first jump gives 8 - 2 × 20 / 60 = 8 - 0.667 = 7.333.
        Assert.Equal(8 - 2 * 20 / 60f, Rise, 3);
        Do("wait 0.1", "tap 540 900");
        // A second jump in the air starts from 0.9 of the first: 7.2 - 0.667 = 6.533.
        Assert.Equal(8 * 0.9f - 2 * 20 / 60f, Rise, 3);
        Assert.True(ball.transform.position.y > 0.5f);
        float rise = Rise;
        Do("tap 540 900");
        // A third tap adds no jump, because Rise only loses the same 0.667.
        Assert.Equal(rise - 2 * 20 / 60f, Rise, 3);
    }

    [Fact]
    public void CornersTurnTheBall()
    {
        Play();
        Do("wait 3.3");
        Vector3 before = ball.transform.position;
        Do("wait 0.2");
        // The first corner turns the ball so that x falls while z grows. The second corner,
        // checked below, turns it back so that both grow.
        Assert.True(ball.transform.position.x < before.x && ball.transform.position.z > before.z);
        Do("wait 1.5");
        before = ball.transform.position;
        Do("wait 0.2");
        Assert.True(ball.transform.position.x > before.x && ball.transform.position.z > before.z);
    }

    [Fact]
    public void PlainPieceDoesNotTurnTheBall()
    {
        // This changes the first left-turning piece to Normal before the run starts, so the ball
        // goes straight past x = 4.5.
        Engine.objects.Select(o => o.GetComponent<CubeBase>()).First(c => c != null && c.isleft).cbTpye = cubeTpye.Normal;
        Play();
        Do("wait 3.5");
        Assert.True(ball.transform.position.x > 4.5f);
        // Off the edge after rolling, the ball falls from rest and can still jump.
        Do("tap 540 900");
        Assert.True(Rise > 0);
    }

    [Fact]
    public void GemsScore()
    {
        Play();
        Do("wait 1.2");
        // After 1.2 seconds, one gem has been scored and removed, leaving one of the scene's two
        // gems.
        Assert.Equal(1, Global.Scores);
        Assert.Equal(Global.jiami("1"), Global.ScoresS);
        Assert.Equal("1", ui.scoreTxt.text);
        Assert.Equal(1, Count("gem"));
    }

    [Fact]
    public void GemWithParentDoesNotCount()
    {
        // The gem is moved under the cube and onto the ball's path. The score stays 0 and both
        // gems remain.
        Transform gem = GameObject.Find("gem").transform;
        gem.parent = GameObject.Find("cube").transform;
        gem.position = new Vector3(1.5f, 0.2f, 1.5f);
        Play();
        Do("wait 1.2");
        Assert.Equal(0, Global.Scores);
        Assert.Equal(2, Count("gem"));
    }

    /// <summary>
    /// Death shows up in several places: the printed message, exactly one explosion, exactly one
    /// game-over screen, a timescale of 0.001 and the ball removed.
    /// </summary>
    void AssertDead()
    {
        Assert.Contains("death!", output.ToString());
        Assert.Equal(1, Count("boom(Clone)"));
        Assert.Equal(1, Count("gameover(Clone)"));
        Assert.Equal(0.001f, Time.timeScale);
        Assert.Equal(0, Count("ball"));
    }

    [Fact]
    public void DeathAreaKills()
    {
        Play();
        Do("wait 6.5");
        AssertDead();
    }

    [Fact]
    public void FallingKills()
    {
        Play();
        // A jump over the left corner misses its trigger, so the ball runs off the track.
        Do("wait 2.6", "tap 540 900", "wait 0.87");
        Assert.True(ball.transform.position.y < -0.5f);
        float rise = Rise;
        Do("tap 540 900");
        // Off the track after a jump, a tap gives no new jump, so Rise keeps falling. By contrast,
        // PlainPieceDoesNotTurnTheBall shows a jump is still possible after rolling off an edge.
        Assert.True(Rise < rise);
        Do("wait 1");
        AssertDead();
    }

    // Jumps over the DeathArea and reaches the EndCube.
    static void RunToTheEnd() => Do("wait 5.33", "tap 540 900", "wait 2");

    [Fact]
    public void EndCubeEndsTheRun()
    {
        Play();
        RunToTheEnd();
        Assert.True(cameraScript.isend);
        // The stub Vector3 overrides no Equals, so this compares the fields exactly. Any small
        // change in the run's steps would therefore fail it.
        Assert.Equal(new Vector3(6, 0.2100052f, 10), ball.transform.position);
        Assert.Equal(1, Count("endUI(Clone)"));
        Assert.True(cameraScript.cango);
        // cango is still true when the end is reached and has turned false four seconds later.
        Do("wait 4");
        Assert.False(cameraScript.cango);
    }

    [Fact]
    public void CameraFollowsOnceTheBallClimbs()
    {
        Play();
        Camera cam = cameraScript.camscript.cam;
        // The loop steps 0.02 seconds at a time until the camera starts following, and the ball's
        // screen y must stay at or below the truncated 66% line. For a 1920-pixel-high screen,
        // (int)1267.2 gives a line at 1267.
        while (!cameraScript.go)
        {
            Assert.True(cam.WorldToScreenPoint(ball.transform.position).y <= (int)(0.66f * Screen.height));
            Do("wait 0.02");
        }
        Assert.True(cam.WorldToScreenPoint(ball.transform.position).y > (int)(0.66f * Screen.height));
        Vector3 start = cam.transform.position;
        Do("wait 0.5");
        // In half a second the camera moves 0.7 along its forward direction. Only the y parts are
        // compared, to two decimal places.
        Assert.Equal((cam.transform.rotation * Vector3.forward * 0.7f).y, (cam.transform.position - start).y, 2);
        // Calling setColor brings back the start colours and the background.
        cameraScript.camscript.setColor();
        Assert.Equal((Color)AudioScript.nowColor.startColor1, cameraScript.camscript.light.color);
        Assert.Equal((Color)AudioScript.nowColor.bgColor, cameraScript.camscript.bg.backgroundColor);
    }

    // Runs the host as a new process in that folder, with those commands.
    static string Host(string folder, string commands)
    {
        // The host runs through dotnet with the given folder as its working directory. Its input
        // is written in full and then closed so that it sees the end of the commands. ReadToEnd
        // returns only once its output closes.
        var start = new System.Diagnostics.ProcessStartInfo("dotnet", typeof(Program).Assembly.Location)
        { WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true };
        using var host = System.Diagnostics.Process.Start(start);
        host.StandardInput.Write(commands);
        host.StandardInput.Close();
        return host.StandardOutput.ReadToEnd();
    }

    [Fact]
    public void MusicButtonTurnsSoundOffAndOn()
    {
        Do("send UICamera musicClick", "wait 1.1");
        Assert.Equal(new Color(0, 0, 0, 1), ui.musicBtn.color);
        Assert.Equal(0, AudioScript.musicSource.volume);
        Assert.False(Global.isSound);
        Assert.False(Saved("isSound"));
        Do("send UICamera musicClick", "wait 1.1");
        Assert.Equal(1, AudioScript.musicSource.volume);
        Assert.True(Saved("isSound"));
        string folder = Directory.CreateTempSubdirectory().FullName;
        // The first process turns the music off. The second, given no commands, must report volume
        // 0 and a black button on its second output line, read back from the same folder.
        Host(folder, "send UICamera musicClick\n");
        Assert.Contains("music 0.00 button (0.00, 0.00, 0.00, 1.00)", Host(folder, "").Split('\n')[1]);
    }

    [Fact]
    public void PauseAndContinue()
    {
        Play();
        // The position is recorded half a second after pausing. One more second must leave the
        // ball exactly where it was.
        Do("wait 0.5", "send UICamera dozhanting", "wait 0.5");
        Vector3 at = ball.transform.position;
        Do("wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.True(ui.goonBtn.gameObject.activeSelf);
        Assert.Equal(1, ui.goonBtn.color.a, 3);
        Assert.Equal(at, ball.transform.position);
        Do("send UICamera dogoon", "wait 0.5");
        Assert.Equal(1, Time.timeScale);
        // After continuing, half a second at normal speed adds 0.7 to x.
        Assert.Equal(at.x + 0.7f, ball.transform.position.x, 1);
    }

    [Fact]
    public void RemoveAdsNeedsAPurchase()
    {
        // Without a purchase, the remove-ads click leaves ads on and saves no isShowBan entry at
        // all.
        Do("send UICamera noAdsClick", "send UICamera startClick", "wait 2.2");
        Assert.True(Global.isShowBan);
        Assert.True(UICamera.ad.Visible);
        Assert.False(ES2.Exists("Global.png?tag=isShowBan" + IndexGreatUUID.jiamistr));
        // The purchase is marked as owned in this test's own purchase manager, which the
        // constructor created.
        InAppPurchaseManager.MainInAppAPI.Own("noads");
        Do("send UICamera noAdsClick");
        Assert.False(Global.isShowBan);
        Assert.False(UICamera.ad.Visible);
        Assert.False(Saved("isShowBan"));
        // With ads off, a later launch makes no banner.
        Launch(false);
        Assert.Null(UICamera.ad);
    }

    [Fact]
    public void PurchaseCountsOnlyWithReceiptAndListedProduct()
    {
        // buyAppCallback is private, so it is called through reflection. A purchase with an empty
        // receipt, an unlisted product, or a restore that finds only that product all leave ads
        // on. Only "noads" with a receipt turns them off.
        MethodInfo bought = typeof(UICamera).GetMethod("buyAppCallback", BindingFlags.NonPublic | BindingFlags.Instance);
        bought.Invoke(ui, new object[] { "noads", "", true });
        bought.Invoke(ui, new object[] { "other", "receipt", true });
        InAppPurchaseManager.MainInAppAPI.Own("other");
        Do("send UICamera restoreClick");
        Assert.True(Global.isShowBan);
        bought.Invoke(ui, new object[] { "noads", "receipt", true });
        Assert.False(Global.isShowBan);
    }

    [Fact]
    public void RestorePurchases()
    {
        // Restoring with nothing owned keeps ads on. Once "noads" is owned, a restore turns ads
        // off, hides the banner and saves the change.
        Do("send UICamera restoreClick");
        Assert.True(Global.isShowBan);
        InAppPurchaseManager.MainInAppAPI.Own("noads");
        Do("send UICamera restoreClick");
        Assert.False(Global.isShowBan);
        Assert.False(UICamera.ad.Visible);
        Assert.False(Saved("isShowBan"));
    }

    [Fact]
    public void LeaderboardShareAndMoreGames()
    {
        // A score of 7 must show up in the share text.
        Global.Scores = 7;
        Do("send UICamera paihangClick", "send UICamera shareClick", "send UICamera moreClick");
        Assert.Contains("the leaderboard would show", output.ToString());
        Assert.Contains("OMG! I just scored 7 on #ORBS!", output.ToString());
        Assert.Contains("the more-games page would show", output.ToString());
    }

    /// <summary>
    /// For a turn of θ about y alone, y = sin(θ/2) and w = cos(θ/2). So atan2 gives θ/2 in radians,
    /// and 360 / π turns that into θ in degrees. For example, 4° gives atan2(sin 2°, cos 2°) =
    /// 0.0349, and 0.0349 × 360 / π = 4.
    /// </summary>
    static double Turn => Math.Atan2(GameObject.Find("plane").transform.localRotation.y, GameObject.Find("plane").transform.localRotation.w) * 360 / Math.PI;

    [Fact]
    public void PlaneSpins()
    {
        Do("send plane SpinLeft", "wait 1");
        Assert.Equal(4, Turn, 1);
        Do("send plane SpinRight", "wait 2");
        // The plane spins at 4° a second either way, so two seconds to the right takes it from 4°
        // to -4°.
        Assert.Equal(-4, Turn, 1);
        Do("send plane StopSpinning", "wait 1");
        Assert.Equal(-4, Turn, 1);
    }

    // Reloads, then plays a run that moves at normal speed with the camera still.
    void ReloadAndPlay()
    {
        // After a reload, there must still be exactly one ball and one Audio object, so the kept
        // music object is not duplicated.
        Do("send reload Reload", "wait 0.1");
        Assert.Equal(1.1f, cameraScript.camscript.cam.orthographicSize);
        Assert.Equal(1, Count("ball"));
        Assert.Equal(1, Count("Audio"));
        Play();
        Do("wait 1");
        Assert.Equal(1.4f, ball.transform.position.x, 1);
        Assert.False(cameraScript.go);
        // The camera stays put at z = -52.6 because it has not started following.
        Assert.Equal(-52.6f, cameraScript.camscript.transform.position.z, 2);
    }

    [Fact]
    public void ReloadAfterDeathAndEnd()
    {
        Play();
        RunToTheEnd();
        Do("wait 1");
        ReloadAndPlay();
        // After reloading from the end screen, 5.5 more seconds bring death, shown by the 0.001
        // timescale.
        Do("wait 5.5");
        Assert.Equal(0.001f, Time.timeScale);
        ReloadAndPlay();
        // The music button still reaches the music object that was kept.
        Do("send UICamera musicClick", "wait 1.1");
        // Turning the music off after two reloads must still silence musicSource.
        Assert.Equal(0, AudioScript.musicSource.volume);
    }
}
