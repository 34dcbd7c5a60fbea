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
    readonly StringWriter output = new StringWriter();
    static UICamera ui => UICamera.uicam;
    static GameObject ball => cameraScript.camscrpit.ball;
    // The game's statics as a new process has them, with nothing saved.
    static readonly (FieldInfo field, object value)[] statics = Statics();

    static (FieldInfo, object)[] Statics()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        return typeof(UICamera).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral).Select(f => (f, f.GetValue(null))).ToArray();
    }

    public GameTests()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        InAppPurchaseManager.MainInAppAPI = new InAppPurchaseManager();
        Console.SetOut(output);
        Launch();
    }

    static void Launch()
    {
        foreach ((FieldInfo field, object value) in statics)
            field.SetValue(null, value);
        Engine.objects.Clear();
        Time.timeScale = 1;
        Engine.AddScene(0, Scene.Build);
        Application.LoadLevel(0);
        Engine.Frame();
    }

    static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Assert.Null(Program.Run(command));
    }

    // Starts a run: the start button, the transition, then the tap that begins it.
    static void Play() => Do("send UICamera startClick", "wait 2.2", "tap 540 900");

    static int Count(string name) => Engine.objects.Count(o => o.name == name);

    static bool Saved(string tag) => ES2.Load<bool>("Global.png?tag=" + tag + IndexGreatUUID.jiamistr);

    static float Rise => ((Vector3)typeof(charcter).GetField("moveDirection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ball.GetComponent<charcter>())).y;

    [Fact]
    public void LaunchShowsTheTitleScreen()
    {
        Assert.Equal((Color)AudioScript.nowColor.startColor1, cameraScript.camscrpit.light.color);
        Assert.Equal((Color)AudioScript.nowColor.startColor2, cameraScript.camscrpit.light1.color);
        Assert.Equal((Color)AudioScript.nowColor.bgColor, cameraScript.camscrpit.bg.backgroundColor);
        Assert.Equal(10, ui.thiscam.WorldToScreenPoint(ui.zhantingBtn.transform.position).x, 2);
        Assert.Equal(Screen.width - 10, ui.thiscam.WorldToScreenPoint(ui.scoreTxt.transform.position).x, 2);
        Assert.Contains("success = False", output.ToString());
        Assert.False(UICamera.ad.Visible);
        Assert.Equal(new Color(1, 1, 1, 1), ui.musicBtn.color);
    }
}
