using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadFirstLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void LoadTheGame()
    {
        // The scene must be listed in the build settings.
        SceneManager.LoadScene("AltarRoom");
    }
}
