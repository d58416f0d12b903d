/*
 * Keeps exactly one of three objects active, starting with the first, and switches to another when
 * key 1, 2 or 3 is pressed.
 */
using UnityEngine;

public class Umschalten : MonoBehaviour
{
    public GameObject eins;
    public GameObject zwei;
    public GameObject drei;

    // Start is called before the first frame update
    void Start()
    {
        eins.SetActive(true);
        zwei.SetActive(false);
        drei.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The checks run in the order 1, 2, 3, so if several of these keys go down in the same
        // frame, the highest number wins.
        if (Input.GetKeyDown("1"))
        {
            eins.SetActive(true);
            zwei.SetActive(false);
            drei.SetActive(false);
        }
        if (Input.GetKeyDown("2"))
        {
            eins.SetActive(false);
            zwei.SetActive(true);
            drei.SetActive(false);
        }
        if (Input.GetKeyDown("3"))
        {
            eins.SetActive(false);
            zwei.SetActive(false);
            drei.SetActive(true);
        }
    }
}
