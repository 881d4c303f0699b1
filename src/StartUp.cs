/*
 * Registers the AppsFlyer developer key at scene start and prints the resulting id.
 */
using UnityEngine;

public class StartUp : MonoBehaviour
{   

	void Start ()
    {
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY_HERE");
        print("AppsFlyerId = " + AppsFlyer.getAppsFlyerId());
	}

	void Update ()
    {
	
	}

}
