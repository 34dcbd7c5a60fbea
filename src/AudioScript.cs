using UnityEngine;
using System.Collections.Generic;


//klasa koja pamti random colors
public class colormanage
{
	//stare
	public Color32 bgColor;
	/// <summary>
	/// Every entry sets Color1 equal to startColor1 and Color2 equal to startColor2.
	/// </summary>
	public Color32 Color1;
	public Color32 Color2;
	//nove boje
	public Color32 startColor1;
	public Color32 startColor2;
}
public class AudioScript : MonoBehaviour
{
	//lista sa svim mogucim bojama
    public static List<colormanage> globalColors = new List<colormanage>();

	//boja koja ce se vraciti u onu drugu skriptu
    public static colormanage nowColor;
    /// <summary>
    /// Static, so it survives scene loads and records that an earlier instance already called
    /// DontDestroyOnLoad.
    /// </summary>
    static bool isaudio = false;
    public static AudioSource musicSource;
	
	//menjanje globalnih promenljivih / random colors
    void Awake()
    {
		//brisanje liste ako ima nesto u sebi
        globalColors.Clear();

        //svaka boje koja je dodata u globalColors
		//prva boja se postavlja kao pocetna
        colormanage spisak = new colormanage();
        // The list is static and Awake runs in every new instance, so it was cleared above to hold
        // exactly four entries.
        spisak.bgColor = new Color32(220, 225, 164, 255);      
        spisak.Color1 = new Color32(255, 178, 178, 255);
        spisak.startColor1 = new Color32(255, 178, 178, 255);
        spisak.Color2 = new Color32(255, 97, 96, 255);
		spisak.startColor2 = new Color32(255, 97, 96, 255);
        globalColors.Add(spisak);

        //1
        spisak = new colormanage();
        spisak.bgColor = new Color32(19, 148, 81, 255);
        spisak.Color1 = new Color32(255, 194, 79, 255);
        spisak.startColor1 = new Color32(255, 194, 79, 255);      
        spisak.Color2 = new Color32(227,201,95, 255);
        spisak.startColor2 = new Color32(227, 201, 95, 255);
        globalColors.Add(spisak);

        //2
        spisak = new colormanage();
        spisak.bgColor = new Color32(105, 51, 64, 255);
        spisak.Color1 = new Color32(247, 216, 255, 255);
        spisak.startColor1 = new Color32(247, 216, 255, 255);     
        spisak.Color2 = new Color32(232,177,251, 255);
        spisak.startColor2 = new Color32(232, 177, 251, 255);
        globalColors.Add(spisak);

        //3
        spisak = new colormanage();
        spisak.bgColor = new Color32(229, 225, 161, 255);
        spisak.Color1 = new Color32(91, 244, 192, 255);
        spisak.startColor1 = new Color32(91, 244, 192, 255);      
        spisak.Color2 = new Color32(77,199,158,255);
        spisak.startColor2 = new Color32(77, 199, 158, 255);

		//dodavanje svih boja u spisak
        globalColors.Add(spisak);

        //menjjanje boja u drugoj skripti sa novom bojom
        getnewColor();

        //pristup Audio componenti
        // A copy that a later scene loads is destroyed in Start; musicSource stays on the kept one.
        if (!isaudio)
        {
            musicSource = GetComponent<AudioSource>();
        }
    }



    void Start()
    {
		//ako vec postoji audio component
		//sledeci audio component se brise
		if (isaudio) 
		{
			// Destroy takes effect after this frame, so the lines below still run for this
			// instance.
			Destroy (gameObject);
		}

		//postavi audio component u sve sledece scene
		DontDestroyOnLoad (this);
		
		//da bi se u sledecoj sceni znalo da ovde postoji audio component
		//promena globalne promenljive
		if (!isaudio) {
			isaudio = true;
		}
    }

	//random boja se menja
    public static void getnewColor()
    {
        // The int overload of Random.Range excludes the maximum, so with four entries the index is
        // 0 to 3 with equal odds.
        nowColor = globalColors[UnityEngine.Random.Range(0, globalColors.Count)];
    }
}
