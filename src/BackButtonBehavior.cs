/*
 * Handles a back click by logging it, closing any open dialog, then hiding the page.
 */
using UnityEngine;

public class BackButtonBehavior : MonoBehaviour {

	public void Click(){
		FlurryLogger.LogPackageEventInFlurry(null, FlurryLogger.PackageEvent.BACK);
		UIManager.Instance.DestroyDialogBox();
		UIManager.Instance.HidePage();
	}
}
