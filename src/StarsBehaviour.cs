/*
 * Makes a star blink: each cycle turns it by a random angle up to 90 degrees, waits a random
 * delay, then plays its animation if blinking is still on.
 */
using System.Collections;
using UnityEngine;

public class StarsBehaviour : MonoBehaviour {
    float delay;
    float angle;
    Transform _transform;
    bool blinking = false;
    float min = 0.5f;
    float max = 5;

    void StartBlinking() {
        blinking = true;
        Blinked();
    }
    /// <summary>
    /// A period above 0.5 sets the upper delay bound to period minus 0.5, so period 5 gives delays
    /// from 0.5 to 4.5; smaller periods keep the earlier bound.
    /// </summary>
    public void StartBlinking(float period) {
        if (period > min) {
            max = period - min;
        }
        StartBlinking();
    }
    public void StopBlinking() {
        blinking = false;
    }
    public IEnumerator Blink() {
        if (_transform == null) {
            _transform = GetComponent<Transform>();
        }

        delay = Random.Range(min, max);
        angle = Random.value * 90;
        _transform.Rotate(0, 0, angle);
        yield return new WaitForSeconds(delay);
        if (blinking) {
            GetComponent<Animation>().Play();
        }
    }

    /// <summary>
    /// Each cycle runs once, and the next starts only when Blinked is called again.
    /// </summary>
    public void Blinked() {
        if (blinking) {
            StartCoroutine(Blink());
        }
    }
}
