/*
 * Switches between a scene and a blank white field, steps through the children of a folder object
 * one at a time, and quits the application on Escape.
 */
using UnityEngine;

public class ER2020Demo : MonoBehaviour
{
    public GameObject scene;
    public GameObject whiteField;

    public GameObject folder;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey("escape"))
        {
            Application.Quit();
        }
    }

    public void SceneON()
    {
        whiteField.SetActive(false);
        scene.SetActive(true);
    }
    public void WhiteFieldOn()
    {
        scene.SetActive(false);
        whiteField.SetActive(true);
    }

    public void NextFolder(bool nextEnv)
    {

        // Ends up as the index of the last active child, or 0 if none is active. Stepping then
        // wraps around: with three children and child 2 active, a forward step gives 3, which
        // becomes 0.
        int j = 0;
        for (int i = 0; i < folder.transform.childCount; i++)
        {
            if (folder.transform.GetChild(i).gameObject.activeSelf) j = i;
        }


        if (nextEnv) j++;
        else j--;

        if (j >= folder.transform.childCount) j = 0;
        if (j < 0) j = folder.transform.childCount -1;

        foreach (Transform child in folder.transform)
        {
            child.gameObject.SetActive(false);
        }

        folder.transform.GetChild(j).gameObject.SetActive(true);

    }
}
