/*
 * Hides the assigned error panel when its button handler is invoked.
 */
using UnityEngine;
using UnityEngine.UI;


public class closeUI : MonoBehaviour
{

    public GameObject errorUI;
    public void OnClickButton()
    {
        errorUI.SetActive(false);
    }
}
