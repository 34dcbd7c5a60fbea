/*
 * Holds the scene camera, lights and ball, and shares run state through static flags: cango while
 * a run is live, isend once the end is reached, go once the camera follows. Start sets the close
 * title pose that UICamera's intro tweens away from. Update then moves the camera forward every
 * frame once the ball climbs past followHeight.
 */
using UnityEngine;

public class cameraScript : MonoBehaviour
{
    public Camera cam;
    public GameObject ball;
    private int followHeight;
    private float y;
    private float z;
    public static bool cango = false;
    public static bool isend = false; 
    public Light light;
    public Light light1;
    public Camera bg;
    public static cameraScript camscript;
    Vector3 ballScreenpos;
    public static Camera maincam = null;
    public static bool go = false;
    void Start()
    {
        cam = GetComponent<Camera>();
        // The statics outlive a scene load, so each new scene starts with no run begun, ended or
        // followed.
        cango = false;
        isend = false;
        go = false;
        // On a 1920-pixel-tall screen this gives 1267, since 0.66 × 1920 = 1267.2 and the cast
        // truncates it.
        followHeight = (int)(0.66f * Screen.height);
        y = transform.position.y;
        z = transform.position.z;
        transform.position = new Vector3(-1.9f, 100f, -54.77f);
        cam.orthographicSize = 1.1f;
        ball.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);
        light.transform.localRotation = Quaternion.Euler(new Vector3(46.61155f, 0.04598842f, 69.97462f));
        light.color = AudioScript.nowColor.startColor1;
        light1.color = AudioScript.nowColor.startColor2;
        bg.backgroundColor = AudioScript.nowColor.bgColor;
        maincam = cam;
        camscript = this;
    }
    public void setColor()
    {
        AudioScript.getnewColor();
        light.color = AudioScript.nowColor.startColor1;
        light1.color = AudioScript.nowColor.startColor2;
        bg.backgroundColor = AudioScript.nowColor.bgColor;
    }
    void Update()
    {
        if (cango)
        {
            // go is reset only in Start, so once the camera starts moving it keeps moving until
            // cango goes false.
            if (!go)
            {
                ballScreenpos = cam.WorldToScreenPoint(ball.transform.position);
                if (ballScreenpos.y > followHeight)
                {
                    go = true;
                }
            }
            else
            {
                // Translate uses local space by default, so this moves the camera 1.4 units per
                // second along its own forward axis.
                transform.Translate(Vector3.forward * 1.4f * Time.deltaTime);
            }
        }
    }

    public static void shake()
    {
        iTween.ShakePosition(maincam.gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.5f);
    }
}
