/*
 * Shows the children of one object one at a time on a timetable. Update adds frame time to a
 * running timer, and once the timer passes the next entry of inst1, only the child at that entry's
 * index stays active.
 */
using UnityEngine;

public class ER2020ConstraintStatus : MonoBehaviour
{
    public GameObject instance1;
    public float[] inst1;

    int inst1i = 0;
    float timer = 0;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        if (inst1i < inst1.Length && inst1[inst1i] < timer)
        {
            setChildActive(inst1i, instance1);
            inst1i++;
        }
    }

    public void setChildActive(int i, GameObject toChange)
    {
        for (int j = 0; j < toChange.transform.childCount; j++)
        {
            toChange.transform.GetChild(j).gameObject.SetActive(false);
        }
        toChange.transform.GetChild(i).gameObject.SetActive(true);
    }
}
