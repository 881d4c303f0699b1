/*
 * Logs and then requests a download on click, and lets callers enable or disable the button.
 */
using UnityEngine;

public class DownloadButtonBehaviour : MonoBehaviour {

	private UIButton btn;

	private void Awake(){
		btn = GetComponent<UIButton>();
	}

	public void DownloadButtonClicked(){
		FlurryLogger.LogPackageEventInFlurry(null, FlurryLogger.PackageEvent.DOWNLOAD);
		UIManager.Instance.DownloadRequired();
	}

	public void SetDownloadButtonState(bool state){
		btn.isEnabled = state;
	}
}
