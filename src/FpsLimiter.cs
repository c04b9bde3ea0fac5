/*
 * Makes each frame wait for two vertical blanks, halving the frame rate.
 */
using UnityEngine;

public class FpsLimiter : MonoBehaviour {

    // Unity Methods

    void Awake() {
        QualitySettings.vSyncCount = 2;
    }
}
