/*
 * Plays the fade-in and starts the game when the animation reports it has finished.
 */
using UnityEngine;

public class PreloaderBehavior : MonoBehaviour {

    public void ShowPreloader()
    {
        GetComponent<Animation>().Play("FadeIn");
    }

    public void OnPreloaderFullyAnimated()
    {
        GameState.StartGame();
    }
}
