// The host: does the engine's part. It registers scene 0, loads it, then reads commands, one a
// line, and after each prints what the jobs change.
using System;
using System.Globalization;
using Reign;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Building the scene runs each script's Awake as AddComponent adds it; the first frame
        // then runs every active script's Start, then Update, before the first status line.
        Engine.AddScene(0, Scene.Build);
        Application.LoadLevel(0);
        Engine.Frame();
        Console.WriteLine(Status());
        // ReadLine gives null when the input ends, which ends the loop.
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Run(line) ?? Status());
    }

    // Carries out one command: null when it ran, else what was wrong with it.
    public static string Run(string command)
    {
        string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float x = 0, y = 0;
        // numbers holds when the second word parses and, with three or more words, the third does
        // too, always with a dot for decimals: "wait 0.5" sets x to 0.5 and leaves y at 0, and
        // "tap 540 abc" is an unknown command.
        bool numbers = w.Length > 1 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            && (w.Length < 3 || float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y));
        if (w.Length == 3 && w[0] == "send")
        {
            // Find passes over hidden and removed objects.
            GameObject o = GameObject.Find(w[1]);
            if (o == null) return "no object named " + w[1];
            // No frame runs here, so what the message leaves to Update shows only after a later
            // tap or wait.
            o.SendMessage(w[2]);
        }
        else if (w.Length == 3 && w[0] == "tap" && numbers)
        {
            // The press frame sees GetMouseButtonDown and the release frame sees GetMouseButtonUp,
            // because Frame clears both flags when it ends. x and y are pixels on the 1080 by 1920
            // screen, with y counting up from the bottom as Camera's screen conversions take it.
            Engine.Mouse(true, x, y);
            Engine.Frame();
            Engine.Mouse(false, x, y);
            Engine.Frame();
        }
        else if (w.Length == 2 && w[0] == "wait" && numbers)
        {
            // "wait 0.25" runs 15 frames. Each frame adds timeScale/60 to Time.time, so at
            // timeScale 0 game time stands still.
            for (int i = 0; i < Math.Round(x * 60); i++)
                Engine.Frame();
        }
        else return "unknown command: " + command;
        return null;
    }

    static string Status()
    {
        UICamera ui = UICamera.uicam;
        Camera cam = cameraScript.camscript.cam;
        GameObject ball = GameObject.Find("ball"), plane = GameObject.Find("plane");
        Quaternion turn = plane == null ? Quaternion.identity : plane.transform.localRotation;
        // The plane's angle is 2 × atan2(y, w) in degrees, which is its turn about the y axis when
        // it turns only about that axis: Euler(0, 90, 0) has y and w both about 0.707, atan2 gives
        // π/4, and times 360/π that is 90.0°.
        return "score " + ui.scoreTxt.text + " | ball " + (ball == null ? "gone" : ball.transform.position.ToString())
            + " | camera " + cam.transform.position + " size " + cam.orthographicSize.ToString("F2")
            + " | timeScale " + Time.timeScale + " | music " + AudioScript.musicSource.volume.ToString("F2") + " button " + ui.musicBtn.color
            + " | banner " + (UICamera.ad == null ? "none" : UICamera.ad.Visible ? "shown" : "hidden") + ", ads " + (Global.isShowBan ? "on" : "off")
            + " | plane " + (Math.Atan2(turn.y, turn.w) * 360 / Math.PI).ToString("F1") + "°";
    }
}

// Scene 0 as the editor lays it out: the objects that the scripts' fields name, wired to each
// other, and a small track.
public static class Scene
{
    /// <summary>
    /// The parent is set first, so the position is local to it.
    /// </summary>
    static GameObject Add(string name, Vector3 position, Transform parent = null)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent;
        o.transform.localPosition = position;
        return o;
    }

    static tk2dSprite Sprite(string name, Vector3 position, Transform parent) => Add(name, position, parent).AddComponent<tk2dSprite>();

    /// <summary>
    /// A collider here is a box as large as its object's scale, so the scale goes on the object,
    /// and children inherit it.
    /// </summary>
    static T Box<T>(GameObject o, Vector3 scale, bool isTrigger) where T : Collider, new()
    {
        o.transform.localScale = scale;
        T box = o.AddComponent<T>();
        box.isTrigger = isTrigger;
        return box;
    }

    // A floor piece, a unit cube whose top is at y 0; a trigger, when named, stands on it.
    static void Piece(float x, float z, string trigger = null, float dx = 0, float dz = 0, cubeTpye type = cubeTpye.Normal, bool isleft = false)
    {
        GameObject piece = Add("cube", new Vector3(x, -0.5f, z));
        Box<Collider>(piece, Vector3.one, false);
        CubeBase cube = piece.AddComponent<CubeBase>();
        cube.cbTpye = type;
        cube.isleft = isleft;
        // The trigger sits at world y 0.2 (−0.5 + 0.7) with a half-height of 0.2, and a unit-sized
        // ball enters it when its centre comes within 0.55 in x and z and within 0.7 in y.
        if (trigger != null) Box<Collider>(Add(trigger, new Vector3(dx, 0.7f, dz), piece.transform), new Vector3(0.1f, 0.4f, 0.1f), true);
    }

    public static void Build()
    {
        GameObject audio = Add("Audio", Vector3.zero);
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioScript>();

        // At y 0.2 the unit ball's bottom is below the floor top at 0; the first downward Move
        // lifts it onto the floor at y 0.5.
        GameObject ball = Add("ball", new Vector3(0, 0.2f, 0));
        Box<CharacterController>(ball, Vector3.one, false);
        charcter runner = ball.AddComponent<charcter>();
        runner.boom = Add("boom", Vector3.zero);
        runner.gameoverObj = Add("gameover", Vector3.zero);
        runner.endUI = Add("endUI", Vector3.zero);

        // Looks down at the ball from where cameraScript.Start puts the camera.
        GameObject main = Add("Main Camera", Vector3.zero);
        main.transform.localRotation = Quaternion.Euler(new Vector3(61.2f, 2f, 0));
        main.AddComponent<Camera>();
        cameraScript follow = main.AddComponent<cameraScript>();
        follow.ball = ball;
        follow.light = Add("Light", Vector3.zero).AddComponent<Light>();
        follow.light1 = Add("Light1", Vector3.zero).AddComponent<Light>();
        follow.bg = Add("Background Camera", Vector3.zero).AddComponent<Camera>();

        // The UI sprites sit at local z 10, which is world z 0. At the default orthographicSize of
        // 5 this camera maps 192 pixels to a unit about screen (540, 960), so start at (0, -1)
        // appears at screen (540, 768).
        GameObject uiObject = Add("UICamera", new Vector3(0, 0, -10));
        Transform t = uiObject.transform;
        uiObject.AddComponent<Camera>();
        UICamera ui = uiObject.AddComponent<UICamera>();
        ui.adsource = uiObject.AddComponent<AudioSource>();
        ui.camScript = follow;
        ui.startBtn = Sprite("start", new Vector3(0, -1, 10), t);
        ui.musicBtn = Sprite("music", new Vector3(-2, -3.5f, 10), t);
        ui.restoreBtn = Sprite("restore", new Vector3(-1.2f, -3.5f, 10), t);
        ui.paihangBtn = Sprite("leaderboard", new Vector3(-0.4f, -3.5f, 10), t);
        ui.noAdsBtn = Sprite("noAds", new Vector3(0.4f, -3.5f, 10), t);
        ui.shareBtn = Sprite("share", new Vector3(1.2f, -3.5f, 10), t);
        ui.moreBtn = Sprite("more", new Vector3(2, -3.5f, 10), t);
        ui.yuan = Sprite("ring", new Vector3(0, -1, 10), t);
        ui.chuyuan = Sprite("tapRing", new Vector3(0, -1, 10), t);
        ui.goonBtn = Sprite("continue", new Vector3(0, 0, 10), t);
        ui.goonBtn.gameObject.SetActive(false);
        ui.topui = Add("topui", Vector3.zero, t);
        ui.zhantingBtn = Sprite("pause", new Vector3(-2, 4.5f, 10), ui.topui.transform);
        ui.scoreTxt = Add("score", new Vector3(2, 4.5f, 10), ui.topui.transform).AddComponent<tk2dTextMesh>();
        ui.loading = Add("loading", new Vector3(0, 0, 10), t).AddComponent<Image>();
        ui.logotext = Add("logo", new Vector3(0, 2.5f, 10), t);
        ui.logotext1 = Add("logo1", new Vector3(0, 3.3f, 10), t);
        ui.gotgem = new AudioClip { name = "gotgem" };
        ui.gameoverSD = new AudioClip { name = "gameover" };

        Add("plane", Vector3.zero).AddComponent<tk2dDemoButtonController>();
        Add("reload", Vector3.zero).AddComponent<tk2dDemoReloadController>();

        // Right to a left corner at (4, 4), left to a right corner at (2, 6), right over a
        // DeathArea at (4, 8) to the EndCube at (6, 10). A corner turns the ball at its centre.
        for (int i = 0; i < 4; i++) Piece(i, i);
        // Its trigger is at (4.25, 0.2, 4.25); the next corner's is at (1.75, 0.2, 6.25).
        Piece(4, 4, "ConerCube", 0.25f, 0.25f, cubeTpye.Corner, true);
        Piece(3, 5);
        Piece(2, 6, "ConerCube", -0.25f, 0.25f, cubeTpye.Corner, false);
        Piece(3, 7);
        Piece(4, 8, "DeathArea");
        Piece(5, 9);
        Piece(6, 10, "EndCube");
        // Gems are triggers 0.3 across. Move sends OnTriggerEnter to the ball's scripts, not the
        // gem's, with the gem's collider as the argument.
        foreach (Vector3 at in new[] { new Vector3(1.5f, 0.2f, 1.5f), new Vector3(3, 0.2f, 5) })
            Box<Collider>(Add("gem", at), new Vector3(0.3f, 0.3f, 0.3f), true).gameObject.AddComponent<gemScript>();
    }
}
