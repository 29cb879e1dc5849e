/*
 * Fades to the main menu four seconds after this scene starts.
 */
using UnityEngine;

public class LoadingMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Invoke("LoadScen", 4f);
	}
	
    void LoadScen()
    {
        Initiate.Fade("MainMenu", Color.black, 3f);
    }

}
