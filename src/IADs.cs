/*
 * Declares two private integer constants, ten and thirty, and no methods.
 */
using UnityEngine;


public class IADs : MonoBehaviour {
    const int MAX_REQUEST_COUNT = 10;

    const int BANNER_REFRESH_INTERVAL = 30;
}
