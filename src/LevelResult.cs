/*
 * Runs the buttons on the end-of-level screens. Each button plays the click sound. The buttons
 * that change scene restore normal time scale and fade to the loading, game or menu scene. The
 * Next button is hidden when no level follows, and Replay may adjust the stored Currentlevel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class LevelResult : MonoBehaviour
{
    AudioSource clickSound;
    public GameObject nextBtn;
	// Use this for initialization
	void Start ()
    {
        // A win already advances Currentlevel, so 11 follows the last level.
        if (PlayerPrefs.GetInt("Currentlevel").Equals(11))
        {
            nextBtn.SetActive(false);
        }
        clickSound = GameObject.Find("SoundManager").GetComponent<AudioSource>();

        FindObjectOfType<AdsInappManager>().GetComponent<AdsInappManager>().showInterstitialAd();
    }


    public void NextLevel()
    {
        clickSound.Play();
        Time.timeScale = 1f;
        Initiate.Fade("Loading", Color.black, 3f);
    }

    public void Replay()
    {
        clickSound.Play();
        Time.timeScale = 1f;
        // On the win screen Currentlevel already points one past the level just played, so it is
        // stepped back before reloading. For example, after winning level 3 it holds 4 and becomes
        // 3 again.
        if (SceneManager.GetActiveScene().name == "levelComplete") PlayerPrefs.SetInt("Currentlevel", PlayerPrefs.GetInt("Currentlevel") - 1);
        Initiate.Fade("MainGame", Color.black, 3f);
    }

    public void MoreGames()
    {
        FindObjectOfType<AdsInappManager>().GetComponent<AdsInappManager>().showMoreApps();
        clickSound.Play();
    }

    public void MainMenu()
    {
        clickSound.Play();
        Time.timeScale = 1f;
        Initiate.Fade("MainMenu", Color.black, 3f);
        GameObject.Find("CrossPromotion").GetComponent<CrossPromotion>().showCPIcon();
    }
}
