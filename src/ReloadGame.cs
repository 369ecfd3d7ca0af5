/*
 * Reload returns to the title screen by loading the scene named TitleScreen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReloadGame : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    public void Reload()
    {
        Debug.Log("Reloading");
        SceneManager.LoadScene("TitleScreen");
    }
	
}
