/*
 * Moves nine marker objects to the right in small steps on fixed timetables. Update adds the frame
 * time to one shared timer unless paused, then checks each marker's next time in its array. When
 * the timer has passed that time, the marker's index advances and MoveOverSeconds glides the
 * marker 0.11 units along x over movetimer seconds. Each marker takes as many steps as its array
 * has entries and then stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ER2020Instances : MonoBehaviour
{
    public GameObject instance1;
    public GameObject instance2;
    public GameObject instance3;
    public GameObject instance4;
    public GameObject instance5;

    public GameObject instance2_1;
    public GameObject instance2_2;
    public GameObject instance2_3;
    public GameObject instance2_4;
    public GameObject instance2_5;

    /// <summary>
    /// Times in seconds at which each marker takes its next step, in rising order, so that each
    /// step ends before the next begins.
    /// </summary>
    float[] inst1 = { 2f, 5f, 10f, 15f, 17f, 42f, 54f };
    float[] inst2 = { 3f, 7f, 11f, 16f, 17f, 45f, 55f };
    float[] inst3 = { 5f, 7f, 8f, 12f, 21f, 32f, 49f };
    float[] inst4 = { 5f, 7f, 9f, 13f, 21f, 37f, 49f };
    float[] inst5 = { 5f, 7f, 8f, 13f, 21f, 33f, 49f };

    float[] inst2_1 = { 3f, 15f, 17f, 19f, 33f };
    float[] inst2_2 = { 10f, 21f, 23f, 62f, 65f };
    float[] inst2_3 = { 11f, 22f, 25f, 66f, 69f };
    float[] inst2_4 = { 43f, 55f, 57f, 70f, 73f };

    /// <summary>
    /// Index of the next unused time in each timetable; it only grows, so each time fires once.
    /// </summary>
    int inst1i = 0;
    int inst2i = 0;
    int inst3i = 0;
    int inst4i = 0;
    int inst5i = 0;

    int inst2_1i = 0;
    int inst2_2i = 0;
    int inst2_3i = 0;
    int inst2_4i = 0;

    float movetimer = 0.5f;

    /// <summary>
    /// Seconds counted toward the timetables; frames while pause is set add nothing, so each
    /// pending step is delayed by the paused time.
    /// </summary>
    float timer = 0;
    bool pause = false;

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Sets the timer back to zero but leaves the indices alone, so steps already taken are not
    /// repeated and the next step waits until the timer passes its time again.
    /// </summary>
    void setTimerBack()
    {
        timer = 0;
    }

    void pauseUnpause()
    {
        pause = !pause;
    }

    // Update is called once per frame
    void Update()
    {
        if (!pause)
        {
            timer += Time.deltaTime;
        }

        // At most one step per marker fires per frame, so if a long frame carries the timer past
        // two times, the second step fires on the next frame. Example: with inst1, the first step
        // starts once the timer exceeds 2, and nothing more happens until it exceeds 5.
        if (inst1i < inst1.Length && inst1[inst1i] < timer)
        {
            inst1i++;

            Vector3 newPos = instance1.transform.position;
            newPos.x = newPos.x + 0.11f;
            StartCoroutine(MoveOverSeconds(instance1, newPos, movetimer));
        }
        if (inst2i < inst2.Length && inst2[inst2i] < timer)
        {
            inst2i++;
            Vector3 newPos = instance2.transform.position;
            newPos.x = newPos.x + 0.11f;
            StartCoroutine(MoveOverSeconds(instance2, newPos, movetimer));
        }
        if (inst3i < inst3.Length && inst3[inst3i] < timer)
        {
            inst3i++;
            Vector3 newPos = instance3.transform.position;
            newPos.x = newPos.x + 0.11f;
            StartCoroutine(MoveOverSeconds(instance3, newPos, movetimer));
        }
        if (inst4i < inst4.Length && inst4[inst4i] < timer)
        {
            inst4i++;
            Vector3 newPos = instance4.transform.position;
            newPos.x = newPos.x + 0.11f;
            StartCoroutine(MoveOverSeconds(instance4, newPos, movetimer));
        }
        if (inst5i < inst5.Length && inst5[inst5i] < timer)
        {
            inst5i++;
            Vector3 newPos = instance5.transform.position;
            newPos.x = newPos.x + 0.11f;
            StartCoroutine(MoveOverSeconds(instance5, newPos, movetimer));
        }

        if (inst2_1i < inst2_1.Length && inst2_1[inst2_1i] < timer)
        {
            inst2_1i++;

            Vector3 newPos = instance2_1.transform.position;
            newPos.x = newPos.x + 0.11f;
            StartCoroutine(MoveOverSeconds(instance2_1, newPos, movetimer));
        }
        if (inst2_2i < inst2_2.Length && inst2_2[inst2_2i] < timer)
        {
            inst2_2i++;
            Vector3 newPos = instance2_2.transform.position;
            newPos.x = newPos.x + 0.11f;
            StartCoroutine(MoveOverSeconds(instance2_2, newPos, movetimer));
        }
        if (inst2_3i < inst2_3.Length && inst2_3[inst2_3i] < timer)
        {
            inst2_3i++;
            Vector3 newPos = instance2_3.transform.position;
            newPos.x = newPos.x + 0.11f;
            StartCoroutine(MoveOverSeconds(instance2_3, newPos, movetimer));
        }
        if (inst2_4i < inst2_4.Length && inst2_4[inst2_4i] < timer)
        {
            inst2_4i++;
            Vector3 newPos = instance2_4.transform.position;
            newPos.x = newPos.x + 0.11f;
            StartCoroutine(MoveOverSeconds(instance2_4, newPos, movetimer));
        }
    }

    /// <summary>
    /// Sets the position by linear interpolation, using elapsed time over seconds, and yields until
    /// the end of each frame. Afterwards it sets end exactly so no fraction is left over. Example:
    /// with seconds 0.5, the second frame after a 0.1-second first frame places the marker 20% of
    /// the way.
    /// </summary>
    public IEnumerator MoveOverSeconds(GameObject objectToMove, Vector3 end, float seconds)
    {
        float elapsedTime = 0;
        Vector3 startingPos = objectToMove.transform.position;
        while (elapsedTime < seconds)
        {
            objectToMove.transform.position = Vector3.Lerp(startingPos, end, (elapsedTime / seconds));
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        objectToMove.transform.position = end;
    }
}
