/*
 * Starts or stops blinking on this object and all its children, passing the period along.
 */
using UnityEngine;

public class StarsContainerBehaviour : MonoBehaviour {
    public float period = 5f;
    public void BlinkStart() {
        gameObject.BroadcastMessage("StartBlinking", period);
    }
    public void BlinkStop() {
        gameObject.BroadcastMessage("StopBlinking");
    }
}
