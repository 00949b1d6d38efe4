/*
 * Picks the start scene once at launch: the first run plays the intro movie full screen and then
 * opens the setup scene, and later runs go straight to the main scene.
 */
using UnityEngine;

public class MovieManager: MonoBehaviour {

    public string moviePath = "imasOP.mp4";

	// Use this for initialization
	void Start () {

        if (PlayerPrefs.GetInt ("setup") == 0) {
            // GetInt returns 0 when the key is absent, and the flag is saved before playback
            // starts.
            PlayerPrefs.SetInt ("setup", 1);
        
            Debug.Log("Starting Movie: " + moviePath);

            Handheld.PlayFullScreenMovie(moviePath, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);

            Debug.Log("All Done!");

            Destroy (this.gameObject);

            SceneManager.changeScene (SceneManager.SETUP);

        } else {
            Destroy (this.gameObject);

            SceneManager.changeScene (SceneManager.MAIN);
        }
    }
}
