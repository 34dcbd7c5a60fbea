using UnityEngine;

/// <summary>
/// A gem on the track; the ball calls dogot when it touches it.
/// </summary>
public class gemScript : MonoBehaviour
{
    public void dogot()
    {
        // One point, with the encoded copy refreshed as UICamera.Update does.
        Global.Scores++;
        Global.ScoresS = Global.jiami(Global.Scores.ToString());
        if (Global.isSound)
        {
            UICamera.uicam.adsource.PlayOneShot(UICamera.uicam.gotgem);
        }
        Destroy(gameObject);
    }
}
