/*
 * Plays the icon's default animation, then broadcasts ShowDownloadWidget through UIManager when
 * the flight completes.
 */
using UnityEngine;

public class DownloadIconBehaviour : MonoBehaviour {
	public void LaunchDownloadIconAnimation(){
		GetComponent<Animation>().Play();
	}
	public void FlyCompleted(){
		UIManager.Instance.BroadcastMessage("ShowDownloadWidget");
	}
}
