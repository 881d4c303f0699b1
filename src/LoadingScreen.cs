/*
 * Keeps one loading overlay alive across scene loads and shows or hides it either by animation or
 * by setting alpha directly. A second copy destroys itself in Awake. The first copy hides the
 * Android navigation UI, and does so again whenever focus returns.
 */
using UnityEngine;
using Assets.Scripts.Shared;

public class LoadingScreen : MonoBehaviour {

    private static LoadingScreen _instance;
    public static LoadingScreen Instance {
        get {
            return _instance;
        }
    }

    AnimatedAlpha animatedAlpha;

	void Awake(){		
		if(Instance != null && Instance != this){
            DestroyImmediate(gameObject, true);
		}
		else{
            DontDestroyOnLoad(gameObject);
			_instance = this;
			animatedAlpha = GetComponent<AnimatedAlpha>();			
			HideAndroidSystemUI.DisableNavUI();
		}
	}

	public void ShowLoadingScreen() {
        // The animation starts only from full transparency, so repeated calls while showing do
        // nothing.
        if (animatedAlpha.alpha == 0) {
            GetComponent<Animation>().Play("ShowLoading");
        }
	}

	public void ShowLoadingScreenImmediately() {
		if (animatedAlpha.alpha == 0) {			
			animatedAlpha.alpha = 1f;
		}
	}
	
	public void HideLoadingScreenImmediately() {
		if (animatedAlpha.alpha > 0) {			
			animatedAlpha.alpha = 0f;
		}
	}

    public void DisableLoadingScreen() {
        // Any nonzero alpha counts as shown, so a partly faded screen still gets the hide
        // animation.
        if (animatedAlpha.alpha > 0) {
            GetComponent<Animation>().Play("HideLoading");
        }
    }

	void OnApplicationFocus(bool focus){
		if(focus){
			HideAndroidSystemUI.DisableNavUI();
		}
	}

}
