using System;
using System.Text;

/// <summary>
/// State shared by every scene. isSound and isShowBan load what UICamera saves and are true
/// where nothing is saved yet.
/// </summary>
public class Global
{
    public static bool isSound = load("isSound");
    public static bool isShowBan = load("isShowBan");
    public static int Scores = 0;
    /// <summary>
    /// The encoded copy of Scores, kept beside it.
    /// </summary>
    public static string ScoresS = "";

    static bool load(string tag)
    {
        string path = "Global.png" + "?tag=" + tag + IndexGreatUUID.jiamistr;
        return !ES2.Exists(path) || ES2.Load<bool>(path);
    }

    public static string jiami(string str)
    {
        byte[] data = Encoding.UTF8.GetBytes(str);
        for (int i = 0; i < data.Length; i++)
        {
            data[i] ^= (byte)IndexGreatUUID.jiamistr[i % IndexGreatUUID.jiamistr.Length];
        }
        return Convert.ToBase64String(data);
    }
}
