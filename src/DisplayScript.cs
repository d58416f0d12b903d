/*
 * At startup, logs how many displays are connected and activates the second and third displays,
 * when present, at 1680 by 1050 each.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DisplayScript : MonoBehaviour {
    void Start() {
        Debug.Log("displays connected: " + Display.displays.Length);
        
        if (Display.displays.Length > 1) {
            Display.displays[1].Activate();
            Display.displays[1].SetParams(1680, 1050, 0, 0);
        }
        if (Display.displays.Length > 2) {
            Display.displays[2].Activate();
            Display.displays[2].SetParams(1680, 1050, 0, 0);
        }
    }
    void Update() { }
}
