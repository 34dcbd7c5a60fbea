/*
 * Runs the title screen and the in-run overlay. Start lays out the UI against the screen edges,
 * fades out a black cover, flies the logos in and sets up social login, the banner ad and the
 * music state. A start tap runs doStartBtn, which clears the menu and zooms the scene camera out,
 * then start2, which spawns the tap-to-start ring, starts the shanyuan pulse and sets readyFlag.
 * Update turns the next tap release into a run by setting cameraScript.cango, which cameraScript
 * and charcter both read. The other handlers cover sound, purchases, sharing, pause and resume,
 * and their tweens ignore time scale where the game may be frozen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using Reign;

public class UICamera : MonoBehaviour
{
    public cameraScript camScript;
    public tk2dSprite startBtn;
    public tk2dSprite musicBtn;
    public tk2dSprite restoreBtn;
    public tk2dSprite paihangBtn;
    public tk2dSprite noAdsBtn;
    public tk2dSprite shareBtn;
    public tk2dSprite moreBtn;
    public tk2dSprite yuan;
    public tk2dSprite chuyuan;
    public tk2dSprite zhantingBtn;
    /// <summary>
    /// Static and reset in Start. start2 sets it once the intro has finished, and the first tap
    /// release in Update clears it, so each intro starts exactly one run.
    /// </summary>
    public static bool readyFlag = false;
    public Camera thiscam;
    public tk2dTextMesh scoreTxt;
    public Image loading;
    public static UICamera uicam;
    /// <summary>
    /// Static, so every later scene load shares one banner. The static created flag lets Start
    /// build it at most once per process. It stays null if banners were off at that first Start,
    /// which is why the purchase callbacks check it before hiding it.
    /// </summary>
    public static Ad ad;
    private static bool created = false;
    public GameObject logotext;
    public GameObject logotext1;
    public GameObject topui;
    public AudioClip gotgem;
    public AudioClip gameoverSD;
    public AudioSource adsource;
    public tk2dSprite goonBtn;
    /// <summary>
    /// Latest ring spawned by start2. chuyuanBrightness whitens it during the intro, and
    /// chuyuanAlpha fades it out when Update starts a run.
    /// </summary>
    private tk2dSprite cyuantep;
    /// <summary>
    /// Blocks a second doStartBtn while the intro runs. start2 clears it as its last step, about
    /// two seconds after the click.
    /// </summary>
    bool startClicked = false;
    /// <summary>
    /// Only the newest pulse ring. Each shanyuan pass replaces it, and both fades of a pass end
    /// before the next pass starts, so no tween ever writes to a ring that has already been
    /// replaced.
    /// </summary>
    private tk2dSprite shanyuantep;


    void Start()
    {
        thiscam = GetComponent<Camera>();
        readyFlag = false;
        // A death leaves the time scale at 0.001; each new title screen runs at normal speed.
        Time.timeScale = 1;
        // Only x of each converted point is kept. This pins the pause button 10 pixels in from the
        // left edge and the score 10 pixels in from the right edge, so on a 1080-pixel-wide screen
        // the score sits at pixel 1070. The y and z values stay as placed in the scene.
        Vector2 zhantingpos = thiscam.ScreenToWorldPoint(new Vector3(10, 0));
        zhantingBtn.transform.position = new Vector3(zhantingpos.x, zhantingBtn.transform.position.y, zhantingBtn.transform.position.z);
        Vector2 scorepos = thiscam.ScreenToWorldPoint(new Vector3(Screen.width - 10, 0));
        scoreTxt.transform.position = new Vector3(scorepos.x, scoreTxt.transform.position.y, scoreTxt.transform.position.z);
        // The cover starts fully opaque, and turnoff below fades it to clear over half a second.
        loading.color = new Color(0, 0, 0, 1);
        uicam = this;
        uicam.turnoff();
        // MoveFrom puts each logo at the given local offset and tweens it back over 2 s to where
        // it was placed in the scene.
        iTween.MoveFrom(logotext, iTween.Hash("x", -125, "y", 240, "z", 1000, "time", 2, "islocal", true));
        iTween.MoveFrom(logotext1, iTween.Hash("x", 187, "y", 316, "z", 1000, "time", 2, "islocal", true));
        Social.localUser.Authenticate(HandleAuthenticated);
        topui.SetActive(false);
        // created is static, so a scene reload does not build a second banner. Visible starts
        // false and is turned on in start2.
        if (!created)
        {
            if (Global.isShowBan)
            {
                created = true;
                AdDesc adDesc = new AdDesc();
                adDesc.Testing = false;
                adDesc.Visible = false;
                adDesc.EventCallback = new AdEventCallbackMethod(eventCallback);    // This is optional.
                adDesc.UseClassicGUI = false;
                adDesc.GUIOverrideEnabled = false;      // set up for default.
                adDesc.UnityUI_SortIndex = 1000;

                // EDITOR ADVERTISING VALUES
                adDesc.Editor_AdAPI = AdAPIs.Banner;
                adDesc.Editor_AdGravity = AdGravity.BottomCenter;
                adDesc.Editor_AdScale = 2;
                adDesc.Editor_MillennialMediaAdvertising_APID = "";
                adDesc.Editor_MillennialMediaAdvertising_AdGravity = AdGravity.BottomCenter;

                // iOS ADVERTISING VALUES

                // AdMob
                adDesc.iOS_AdAPI = AdAPIs.AdMob;
                adDesc.iOS_iAd_AdGravity = AdGravity.BottomCenter;
                adDesc.iOS_AdMob_AdGravity = AdGravity.BottomCenter;
                adDesc.iOS_AdMob_UnitID = "YOUR_IOS_ADMOB_UNIT_ID";
                adDesc.iOS_AdMob_AdSize = iOS_AdMob_AdSize.SmartBanner;

                // ANDROID ADVERTISING VALUES

                // AdMod
                adDesc.Android_AdAPI = AdAPIs.AdMob;
                adDesc.Android_AdMob_UnitID = "YOUR_ANDROID_ADMOB_UNIT_ID";
                adDesc.Android_AdMob_AdGravity = AdGravity.BottomCenter;
                adDesc.Android_AdMob_AdSize = Android_AdMob_AdSize.Banner;

                // Amazon Ads           
                adDesc.Android_AmazonAds_ApplicationKey = "";
                adDesc.Android_AmazonAds_AdSize = Android_AmazonAds_AdSize.Banner_320x50;
                adDesc.Android_AmazonAds_AdGravity = AdGravity.BottomCenter;

                ad = AdManager.CreateAd(adDesc, adCreatedCallback);
            }
        }
        // Preloads the more-apps page that moreClick shows.
        ChartboostSDK.Chartboost.cacheMoreApps(ChartboostSDK.CBLocation.Default);
        // With sound on, the music fades to full volume over 1 s. With sound off, it is muted at
        // once. The button is white for on and black for off, the same colors musicClick uses.
        if (Global.isSound)
        {
            musicBtn.color = new Color(1, 1, 1, 1);
            iTween.AudioTo(AudioScript.musicSource.gameObject, 1, 1, 1);
        }
        else
        {
            musicBtn.color = new Color(0, 0, 0, 1);
            AudioScript.musicSource.volume = 0;
        }
    }
    private void adCreatedCallback(bool succeeded)
    {
    }
    private static void eventCallback(AdEvents adEvent, string eventMessage)
    {
        switch (adEvent)
        {
            case AdEvents.ClickedOpened:
                break;
            case AdEvents.ClosedClosed:
                break;
        }
    }
    /// <summary>
    /// Action taken when authentication has finished. If success==false, then there was an error during authentication.
    /// </summary>  
    void HandleAuthenticated(bool success)
    {
        Debug.Log("*** HandleAuthenticated: success = " + success);
        if (success)
        {
        }
    }
    //开始
    public void startClick()
    {
        Debug.Log("start");
        if (!startClicked)
        {
            startClicked = true;
            StartCoroutine("doStartBtn");
        }
    }
    /// <summary>
    /// Plays the intro in timed stages. First the six menu buttons shrink into one point for 0.3 s
    /// and are then deactivated. Next the start button shrinks for 0.4 s. After 0.3 s more, start2
    /// takes over, while the 2-second camera, light and ball tweens keep running. Adding start2's
    /// own 1 s of waits, readyFlag is set about 2 s after the click.
    /// </summary>
    IEnumerator doStartBtn()
    {
        #region 
        iTween.MoveTo(logotext, iTween.Hash("x", -723, "y", -178, "z", 1000, "time", 1, "islocal", true, "easetype", "easeInCubic"));
        iTween.MoveTo(logotext1, iTween.Hash("x", 646, "y", 638, "z", 1000, "time", 1, "islocal", true, "easetype", "easeInCubic"));
        LeanTween.rotate(camScript.light.gameObject, new Vector3(53.79764f, 310.375f, 7.120743f), 2f).setEase(LeanTweenType.easeSpring);
        Vector3 topos = new Vector3(0.02f, -2.94f, 2f);
        LeanTween.moveLocal(musicBtn.gameObject, topos, 0.3f).setEase(LeanTweenType.easeInBack);
        LeanTween.moveLocal(restoreBtn.gameObject, topos, 0.3f).setEase(LeanTweenType.easeInBack);
        LeanTween.moveLocal(paihangBtn.gameObject, topos, 0.3f).setEase(LeanTweenType.easeInBack);
        LeanTween.moveLocal(noAdsBtn.gameObject, topos, 0.3f).setEase(LeanTweenType.easeInBack);
        LeanTween.moveLocal(shareBtn.gameObject, topos, 0.3f).setEase(LeanTweenType.easeInBack);
        LeanTween.moveLocal(moreBtn.gameObject, topos, 0.3f).setEase(LeanTweenType.easeInBack);
        yield return new WaitForSeconds(0.3f);
        musicBtn.gameObject.SetActive(false);
        restoreBtn.gameObject.SetActive(false);
        paihangBtn.gameObject.SetActive(false);
        noAdsBtn.gameObject.SetActive(false);
        shareBtn.gameObject.SetActive(false);
        moreBtn.gameObject.SetActive(false);
        LeanTween.value(this.gameObject, colorlight1, camScript.light1.color, AudioScript.nowColor.Color2, 2f);
        LeanTween.scale(startBtn.gameObject, Vector3.zero, 0.4f).setEase(LeanTweenType.easeInBack);
        yield return new WaitForSeconds(0.4f);
        // A black copy of the yuan ring appears where the start button was, at 1.2 scale, and
        // shrinks to nothing in 0.3 s.
        GameObject yq = Object.Instantiate(yuan.gameObject);
        yq.transform.position = startBtn.transform.position;
        yq.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        yq.GetComponent<tk2dSprite>().color = new Color32(0, 0, 0, 255);
        LeanTween.scale(yq, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack);
        LeanTween.move(camScript.gameObject, new Vector3(0, 100, -52.6f), 2f).setEase(LeanTweenType.easeSpring);
        // camsize writes each tweened value to the scene camera. This widens its orthographic size
        // from 1.1, the value cameraScript.Start sets, to 7.4 over 2 s.
        LeanTween.value(this.gameObject, camsize, 1.1f, 7.4f, 2f);
        // The ball shrinks from the 0.66 scale set in cameraScript.Start to 0.4 over the same 2 s.
        LeanTween.scale(camScript.ball.gameObject, new Vector3(0.4f, 0.4f, 0.4f), 2f).setEase(LeanTweenType.linear);
        LeanTween.value(this.gameObject, colorlight, camScript.light.color, AudioScript.nowColor.Color1, 2f);
        yield return new WaitForSeconds(0.3f);
        startdd();
        #endregion
    }
    public void startdd()
    {
        StartCoroutine("start2");
    }
    /// <summary>
    /// Spawns the black tap-to-start ring and fades it to white with chuyuanBrightness. It then
    /// starts the pulsing ring and marks play ready. It needs cyuantep to be set before the tweens
    /// run.
    /// </summary>
    public IEnumerator start2()
    {
        GameObject cyuan = Object.Instantiate(chuyuan.gameObject);
        cyuan.transform.position = startBtn.transform.position;
        cyuan.GetComponent<tk2dSprite>().color = new Color32(0, 0, 0, 255);
        cyuan.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        cyuantep = cyuan.GetComponent<tk2dSprite>();
        yield return new WaitForSeconds(0.8f);
        Debug.Log("dfs");
        // The value runs from 0 to 255, and chuyuanBrightness writes it to all three color
        // channels, so the ring goes from black through grey to white in 0.6 s.
        LeanTween.value(this.gameObject, chuyuanBrightness, 0, 255, 0.6f);
        yield return new WaitForSeconds(0.2f);
        LeanTween.scale(cyuan, new Vector3(0.6f, 0.6f, 0.6f), 0.5f).setEase(LeanTweenType.easeInBack);
        StartCoroutine("shanyuan");

        // Set only after the ring is in place, so Update ignores every tap during the intro.
        readyFlag = true;
        if (Global.isShowBan)
        {
            // The banner was created hidden and is shown from here on while banners are still
            // enabled.
            ad.Visible = true;
        }
        startClicked = false;
    }
    /// <summary>
    /// colorlight, colorlight1 and camsize are setter callbacks for LeanTween.value. Each tween
    /// frame passes them the current color or size, so the lights and camera follow the tween.
    /// </summary>
    void colorlight(Color cl)
    {
        camScript.light.color = cl;
    }
    void colorlight1(Color cl)
    {
        camScript.light1.color = cl;
    }
    void camsize(float val)
    {
        camScript.cam.orthographicSize = val;
    }
    /// <summary>
    /// Pulse loop for the waiting screen. Each pass spawns a clear copy of yuan at the start button
    /// and fades it in over 1 s while it grows from 0.6 to 0.9 over 2.5 s. It fades out from 1.5 s
    /// to 2.5 s, and the next pass starts at 2.7 s. Copies are destroyed 5 s after spawning, so at
    /// most two exist at once. cango is checked only when a pass begins, so at most one more pass
    /// plays after a run starts.
    /// </summary>
    public IEnumerator shanyuan()
    {
        if (!cameraScript.cango)
        {
            GameObject yq = Object.Instantiate(yuan.gameObject);
            Destroy(yq, 5f);
            yq.transform.position = startBtn.transform.position;
            yq.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            yq.GetComponent<tk2dSprite>().color = new Color32(255, 255, 255, 0);
            shanyuantep = yq.GetComponent<tk2dSprite>();
            LeanTween.value(this.gameObject, shanyuancg, 0f, 255f, 1f);
            LeanTween.scale(yq, new Vector3(0.9f, 0.9f, 0.9f), 2.5f).setEase(LeanTweenType.easeInBack);
            yield return new WaitForSeconds(1.5f);
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 255, "to", 0, "time", 1f, "onupdate", "shanyuancg"));
            yield return new WaitForSeconds(1.2f);
            StartCoroutine("shanyuan");
        }
    }
    /// <summary>
    /// Both tweens feed values between 0 and 255, which fit the byte cast used for alpha.
    /// </summary>
    void shanyuancg(float val)
    {
        shanyuantep.color = new Color32(255, 255, 255, (byte)val);
    }
    void chuyuanBrightness(float val)
    {
        cyuantep.color = new Color32((byte)val, (byte)val, (byte)val, 255);
    }
    //音效按钮
    public void musicClick()
    {
        if (Global.isSound)
        {
            Global.isSound = false;
            musicBtn.color = new Color(0, 0, 0, 1);
            iTween.AudioTo(AudioScript.musicSource.gameObject, 0, 1, 1);
        }
        else
        {
            Global.isSound = true;
            musicBtn.color = new Color(1, 1, 1, 1);
            iTween.AudioTo(AudioScript.musicSource.gameObject, 1, 1, 1);
        }
        ES2.Save(Global.isSound, "Global.png" + "?tag=isSound" + IndexGreatUUID.jiamistr);
        iTween.PunchScale(musicBtn.gameObject, new Vector3(0.6f, 0.6f, 0.6f), 0.6f);
    }
    //购买历史
    public void restoreClick()
    {
        Debug.Log("restore");
        InAppPurchaseManager.MainInAppAPI.Restore(restoreAppsCallback);
        iTween.PunchScale(restoreBtn.gameObject, new Vector3(0.6f, 0.6f, 0.6f), 0.6f);
    }
    //排行
    public void paihangClick()
    {
        Debug.Log("paihang");
        Social.ShowLeaderboardUI();
        iTween.PunchScale(paihangBtn.gameObject, new Vector3(0.6f, 0.6f, 0.6f), 0.6f);
    }
    //去广告
    public void noAdsClick()
    {
        Debug.Log("noAds");
        // Buys the noads item, and the outcome arrives in buyAppCallback.
        InAppPurchaseManager.MainInAppAPI.Buy("noads", buyAppCallback);
        iTween.PunchScale(noAdsBtn.gameObject, new Vector3(0.6f, 0.6f, 0.6f), 0.6f);
    }
    /// <summary>
    /// Any successful ID that the purchase manager knows (index not -1) turns banners off for good:
    /// the flag is saved and the live banner, if one exists, is hidden. Failures and unknown IDs
    /// change nothing.
    /// </summary>
    private void restoreAppsCallback(string inAppID, bool succeeded)
    {
        int purchaseAppIndex = InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID(inAppID);
        if (succeeded && purchaseAppIndex != -1)
        {
            Global.isShowBan = false;
            ES2.Save(Global.isShowBan, "Global.png" + "?tag=isShowBan" + IndexGreatUUID.jiamistr);
            if (ad != null)
            {
                ad.Visible = false;
            }
        }
        else
        {

        }
    }
    /// <summary>
    /// Has the same effect as a restore, but a purchase counts only when it succeeds and carries a
    /// non-empty receipt. An unknown ID, a failure or an empty receipt leaves banners on.
    /// </summary>
    private void buyAppCallback(string inAppID, string receipt, bool succeeded)
    {
        int purchaseAppIndex = InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID(inAppID);
        if (purchaseAppIndex != -1)
        {
            if (succeeded && string.IsNullOrEmpty(receipt) == false)
            {
                Global.isShowBan = false;
                ES2.Save(Global.isShowBan, "Global.png" + "?tag=isShowBan" + IndexGreatUUID.jiamistr);
                if (ad != null)
                {
                    ad.Visible = false;
                }
            }
        }
        else
        {
        }
    }
    //分享
    public void shareClick()
    {
        Debug.Log("share");
        ReignServices.CaptureScreenShot(captureScreenShotCallback);
        iTween.PunchScale(shareBtn.gameObject, new Vector3(0.6f, 0.6f, 0.6f), 0.6f);
    }
    /// <summary>
    /// Receives the captured screenshot bytes and shares them with a message that includes the
    /// current Global.Scores.
    /// </summary>
    private void captureScreenShotCallback(byte[] data)
    {
        SocialManager.Share(data, "ORBS! Dodging Action", "OMG! I just scored " + Global.Scores + " on #ORBS! https://itunes.apple.com/app/idYOUR_APP_ID");
    }
    //更多
    public void moreClick()
    {
        ChartboostSDK.Chartboost.showMoreApps(ChartboostSDK.CBLocation.Default);

        iTween.PunchScale(moreBtn.gameObject, new Vector3(0.6f, 0.6f, 0.6f), 0.6f);
    }
    //关闭全局遮盖
    public void turnoff()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.5f, "onupdate", "loadingAlpha", "ignoretimescale", true));
    }
    //显示全局遮盖
    public void turnon()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.5f, "onupdate", "loadingAlpha", "ignoretimescale", true));
    }
    void loadingAlpha(float val)
    {
        loading.color = new Color(0, 0, 0, val);
    }
    /// <summary>
    /// Pause. Its tweens ignore time scale because the time scale drops to 0 right after they start
    /// and would otherwise halt them. The scale is reset to 2 because dogoon leaves the button at
    /// 3. ScaleFrom then shrinks it from 3 to 2 in 0.3 s while it fades in.
    /// </summary>
    public void dozhanting()
    {
        iTween.PunchScale(zhantingBtn.gameObject, new Vector3(0.6f, 0.6f, 0.6f), 0.6f);
        goonBtn.gameObject.SetActive(true);
        goonBtn.transform.localScale = new Vector3(2f, 2f, 1f);
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "onupdate", "loadinggoon", "ignoretimescale", true));
        iTween.ScaleFrom(goonBtn.gameObject, iTween.Hash("x", 3, "y", 3, "time", 0.3f, "ignoretimescale", true));
        Time.timeScale = 0;
    }
    //继续游戏
    public void dogoon()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.3f, "onupdate", "loadinggoon", "ignoretimescale", true));
        iTween.ScaleTo(goonBtn.gameObject, iTween.Hash("x", 3, "y", 3, "time", 0.3f, "ignoretimescale", true));
        Time.timeScale = 1;
    }
    void loadinggoon(float val)
    {
        goonBtn.color = new Color(1, 1, 1, val);
    }
    /// <summary>
    /// Reacts to the first tap release after readyFlag is set. Clearing readyFlag makes the start
    /// happen once per intro. The score text is refreshed every frame, including on the title
    /// screen.
    /// </summary>
    void Update()
    {
        if (readyFlag && Input.GetMouseButtonUp(0))
        {
            cameraScript.cango = true;
            readyFlag = false;
            LeanTween.value(this.gameObject, chuyuanAlpha, 255f, 0f, 1);
            // Both scores are reset before play: Global.ScoresS is rebuilt from the zeroed score
            // through Global.jiami.
            Global.Scores = 0;
            Global.ScoresS = Global.jiami(Global.Scores.ToString());
            topui.SetActive(true);
        }
        scoreTxt.text = Global.Scores.ToString();
    }
    /// <summary>
    /// The tween runs from 255 to 0, but Color takes alpha from 0 to 1, hence the divide. At 127.5
    /// the ring is half transparent and keeps its color.
    /// </summary>
    void chuyuanAlpha(float val)
    {
        cyuantep.color = new Color(cyuantep.color.r, cyuantep.color.g, cyuantep.color.b, val / 255);
    }
}
