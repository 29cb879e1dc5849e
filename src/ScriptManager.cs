/*
 * Runs one chase level. Start reads Currentlevel and that level's stored time limit, then spawns
 * thief cars from a prefab. Each car is put on one of four paths at a speed set per level and
 * given a reference back to this object. Every spawned car is tracked in Cars, and the level
 * counts as won when Cars is empty while time remains. Update counts the timer down and refreshes
 * the time and busted texts. On a win it saves progress and fades to the win scene. When time runs
 * out it fades to the failure scene once. The pause, replay and menu buttons share the click sound
 * and reset time scale.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using DG.Tweening;

public class ScriptManager : MonoBehaviour {
    
    /// <summary>
    /// Number of thieves spawned, fixed at the end of Start and used as the denominator of the
    /// busted counter.
    /// </summary>
    private int totalCars=0;
    private int level = -1;
  
    public SWS.PathManager path1;
    public SWS.PathManager path2;
    public SWS.PathManager path3;
    public SWS.PathManager path4;
    SWS.splineMove splineProperties;
    /// <summary>
    /// Seconds remaining, read from a per-level key such as level3Time. If the key is absent it
    /// reads as 0, and the first Update takes the failure branch.
    /// </summary>
    float time;
    public Text timerText;
    public Text bustedCarsText;
    /// <summary>
    /// Keeps the failure fade and event log to a single run, since Update keeps running after time
    /// reaches zero.
    /// </summary>
    bool isTriggered = false;
    public GameObject thiefCar;
    public GameObject bike;

    public GameObject pausedScreen;
    /// <summary>
    /// Replaced by a new list in Start, so anything assigned in the inspector is discarded.
    /// </summary>
    public List<GameObject> Cars;
    AudioSource bgMusic;
    AudioSource clickSound;

    public GameObject objectivePopup;
    public Text objectiveText;
    void Start () {

        bgMusic = GameObject.Find("MusicManager").GetComponent<AudioSource>();
        clickSound = GameObject.Find("SoundManager").GetComponent<AudioSource>();
        // Background music stays off during play and is re-enabled on a win, a failure or leaving
        // to the menu.
        bgMusic.enabled = false;
        Cars = new List<GameObject>();
        level = PlayerPrefs.GetInt("Currentlevel");
        time = PlayerPrefs.GetFloat("level" + level + "Time");
        pausedScreen.SetActive(false);
        // Each level picks its paths and a speed, and each call adds one thief. For example, level
        // 7 spawns three at speed 18 on paths 3, 2 and 4. A level outside 1 to 10 spawns none, so
        // Cars is empty and the first Update with time left treats it as won.
        if (level.Equals(1))
        {
            // InstantiateThief is evaluated first, adding the car to Cars before InitiateLevel
            // places it, so Objective counts it.
            InitiateLevel(path1, 10f, InstantiateThief());

            Objective();
            objectivePopup.SetActive(true);
        }
        else if (level.Equals(2))
        {
            InitiateLevel(path1, 10f, InstantiateThief());
            InitiateLevel(path2, 10f, InstantiateThief());
            Objective();
            objectivePopup.SetActive(true);
        }
        else if (level.Equals(3))
        {
            InitiateLevel(path3, 14f, InstantiateThief());
            Objective();
            objectivePopup.SetActive(true);

        }

        else if (level.Equals(4))
        {
            InitiateLevel(path4, 14f, InstantiateThief());
            Objective();
            objectivePopup.SetActive(true);
        }
        else if (level.Equals(5))
        {
            InitiateLevel(path2, 14f, InstantiateThief());
            InitiateLevel(path3, 14f, InstantiateThief());
            Objective();
            objectivePopup.SetActive(true);
        }
        else if (level.Equals(6))
        {
            InitiateLevel(path1, 18f, InstantiateThief());
            InitiateLevel(path3, 18f, InstantiateThief());
            Objective();
            objectivePopup.SetActive(true);
        }
        else if (level.Equals(7))
        {
            InitiateLevel(path3, 18f, InstantiateThief());
            InitiateLevel(path2, 18f, InstantiateThief());
            InitiateLevel(path4, 18f, InstantiateThief());
            Objective();
            objectivePopup.SetActive(true);

        }
        else if (level.Equals(8))
        {
            InitiateLevel(path1, 18f, InstantiateThief());
            InitiateLevel(path3, 18f, InstantiateThief());
            InitiateLevel(path4, 18f, InstantiateThief());
            Objective();
            objectivePopup.SetActive(true);

        }
        else if (level.Equals(9))
        {
            InitiateLevel(path1, 20f, InstantiateThief());
            InitiateLevel(path3, 20f, InstantiateThief());
            InitiateLevel(path4, 20f, InstantiateThief());
            Objective();
            objectivePopup.SetActive(true);
        }
        else if (level.Equals(10))
        {
            InitiateLevel(path1, 20f, InstantiateThief());
            InitiateLevel(path3, 20f, InstantiateThief());
            InitiateLevel(path4, 20f, InstantiateThief());
            Objective();
            objectivePopup.SetActive(true);
        }

        totalCars = Cars.Count;
        FindObjectOfType<AdsInappManager>().GetComponent<AdsInappManager>().logEvent("Level " + level + " Started");
        FindObjectOfType<AdsInappManager>().GetComponent<AdsInappManager>().showInterstitialAd();
    }
	
	void Update () {
		if(time > 0f)
        {
            if (Cars.Count.Equals(0))
            {
                bgMusic.enabled = true;
                // Advances progress and unlocks the next level. For example, winning level 4
                // stores Currentlevel 5 and Level5Lock 1. The result screen relies on this
                // advance.
                PlayerPrefs.SetInt("Currentlevel", level + 1);
                PlayerPrefs.SetInt("Level"+(level+1)+"Lock", 1);
                PlayerPrefs.Save();
                Initiate.Fade("levelComplete", Color.black, 3f);
                
            }
            else
            {
                // Shows minutes and whole seconds without padding. For example, 75.4 gives 1:15
                // and 62 gives 1:2.
                timerText.text = "Time: " + Mathf.Floor(time / 60f) + ":" + Mathf.Floor(time % 60f);
                // Uses Time.deltaTime, so the countdown halts while time scale is 0 during pause.
                time -= Time.deltaTime;
            }
            // Spawned minus remaining. For example, 3 spawned with 1 left shows 2/3.
            bustedCarsText.text = "" + (totalCars - Cars.Count) + "/" + totalCars;
        }
        else if (!isTriggered)
        {
            isTriggered = true;
            bgMusic.enabled = true;
            Initiate.Fade("LevelFailed", Color.black, 3f);
            FindObjectOfType<AdsInappManager>().GetComponent<AdsInappManager>().logEvent("Level " + level + " Failed");
        }

        // Escape only opens the pause screen; it never closes it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TooglePauseScreen(true);
        }
	}

    public void Objective()
    {
        // Counts Cars at call time, so it must follow the spawning calls.
        objectiveText.text = " Catch "+Cars.Count+" Thieves ";
    }

    public void OK()
    {
        objectivePopup.SetActive(false);
        
    }

    /// <summary>
    /// Points the thief's splineMove at the path, snaps the car to the first waypoint and sets
    /// onStart and speed. The path needs at least one waypoint.
    /// </summary>
    void InitiateLevel(SWS.PathManager path,float speed,GameObject thief)
    {
        splineProperties = thief.GetComponent<SWS.splineMove>();
        splineProperties.pathContainer = path;
        thief.transform.position = splineProperties.pathContainer.waypoints[0].position;
        splineProperties.onStart = true;
        splineProperties.speed = speed;
    }

    GameObject InstantiateThief()
    {
        // Spawns at this manager's position and rotation, which InitiateLevel then overrides with
        // the path start.
        GameObject clone = Instantiate(thiefCar, transform.position, transform.rotation);
        clone.GetComponent<BustedLogic>().bike = bike;
        clone.GetComponent<BustedLogic>().Manager = this.gameObject;
        Cars.Add(clone);

        return clone;
    }
    
    public void TooglePauseScreen(bool isPaused)
    {
        clickSound.Play();
        pausedScreen.SetActive(isPaused);
        if (isPaused)
        {
            // Time scale 0 freezes the countdown in Update while the pause screen is up.
            Time.timeScale = 0f;
            FindObjectOfType<AdsInappManager>().GetComponent<AdsInappManager>().showInterstitialAd();
        }
        else
        {
            Time.timeScale = 1f;
        }
    }

    public void ReplayGame()
    {
        clickSound.Play();
        // Resets time scale, which pausing leaves at 0, before the scene changes.
        Time.timeScale = 1f;
        Initiate.Fade("MainGame", Color.black, 3f);
    }

    public void MainMenu()
    {
        clickSound.Play();
        Time.timeScale = 1f;
        // Restores the music that Start switched off.
        bgMusic.enabled = true;
        Initiate.Fade("MainMenu", Color.black, 3f);
        GameObject.Find("CrossPromotion").GetComponent<CrossPromotion>().showCPIcon();
        FindObjectOfType<AdsInappManager>().GetComponent<AdsInappManager>().showInterstitialAd();
    }
}
