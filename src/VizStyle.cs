/*
 * When K is pressed, derives a circumference from the START and END nodes and pushes Kreis back by
 * the matching radius. It then starts three concurrent five-second coroutines. MoveNodes slides
 * both folders left by that circumference, CheckNodes hands each child that passes START's x over
 * to Kreis, and Rotate turns Kreis one full turn about y, so each item is carried round with Kreis
 * once it is reparented.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VizStyle : MonoBehaviour
{
    public GameObject Nodesfolder;
    public GameObject EdgesFolder;
    public GameObject Kreis;

    private IEnumerator MoveNodes(float duration, float distance)
    {
        float t = 0f;
        while (t < duration)
        {
            t += Time.deltaTime;
            // Sets an absolute position from elapsed time rather than adding a step, so x runs
            // linearly from 0 toward -distance while y and z stay at 0; with duration 5 and
            // distance 10, t = 2.5 gives x = -5.
            Nodesfolder.transform.position = new Vector3(-distance/duration*t, 0f, 0.0f);
            EdgesFolder.transform.position = new Vector3(-distance/duration*t, 0f, 0.0f);
            yield return null;
        }
    }
    /// <summary>
    /// Each frame, anything that has moved left of moveposition is reparented onto Kreis so it
    /// turns with the circle. The parent setter keeps the world position, so nothing jumps. Each
    /// loop walks a copy of the children, as reparenting shifts the indices of those after it.
    /// </summary>
    private IEnumerator CheckNodes(float duration, float moveposition)
    {
        float t = 0f;
        while (t < duration)
        {
            t += Time.deltaTime;
            foreach (Transform individualnodefolder in Nodesfolder.transform.Find("Instance 1/Nodes").Cast<Transform>().ToList())
            {
              if (individualnodefolder.position.x < moveposition)
              {
                individualnodefolder.parent = Kreis.transform;
              }
            }
            foreach (Transform edge in Nodesfolder.transform.Find("Instance 1/Edges").Cast<Transform>().ToList())
            {
              if (edge.position.x < moveposition)
              {
                edge.parent = Kreis.transform;
              }
            }
            foreach (Transform separatedge in EdgesFolder.transform.Cast<Transform>().ToList())
            {
              if (separatedge.position.x < moveposition)
              {
                separatedge.parent = Kreis.transform;
              }
            }
            yield return null;
        }
    }
    private IEnumerator Rotate(float duration)
    {
      float startRotation = Kreis.transform.eulerAngles.y;
      float endRotation = startRotation - 360f;
      float t = 0f;
      while (t < duration)
      {
          t += Time.deltaTime;
          // Mathf.Lerp clamps t/duration to 1, so the last frame lands exactly on start minus 360;
          // C#'s % keeps the dividend's sign, so starting at 90, halfway gives -90, which the
          // eulerAngles setter accepts.
          float yRotation = Mathf.Lerp(startRotation, endRotation, t / duration) % 360.0f;
          Kreis.transform.eulerAngles = new Vector3(Kreis.transform.eulerAngles.x, yRotation, Kreis.transform.eulerAngles.z);
          yield return null;
      }
    }

    // Update is called once per frame
    void Update()
    {
      if (Input.GetKeyDown(KeyCode.K))
      {
        var start = Nodesfolder.transform.Find("Instance 1/Nodes/START");
        var end = Nodesfolder.transform.Find("Instance 1/Nodes/END");
        Debug.Log(start.position.x + " und " + end.position.x);
        // The span from START to END plus one unit is used as the circumference; START at x 0 and
        // END at x 5 give u = 6 and a radius of about 0.955.
        var u = 1f + end.position.x - start.position.x;
        var radius = u / (2*Mathf.PI);
        Debug.Log(u + " u und r " + radius);
        Kreis.transform.position = Kreis.transform.position + new Vector3(0f, 0f, -radius);

        foreach (Transform individualnodefolder in Nodesfolder.transform.Find("Instance 1/Nodes"))
        {
          if (individualnodefolder.position.z > start.position.z)
          {
            var v = individualnodefolder.position.z - start.position.z;
            // Nodes lying beyond START in z get their x offset from START scaled by radius plus v
            // over radius; radius 2 and v 1 give a factor of 2.5.
            var faktor = radius + v / radius;
            individualnodefolder.transform.position = individualnodefolder.transform.position + new Vector3((individualnodefolder.position.x - start.position.x) * faktor, 0f, 0f);
          }
        }
        StartCoroutine(Rotate(5f));
        StartCoroutine(CheckNodes(5f, start.position.x));
        StartCoroutine(MoveNodes(5f, u));
      }

    }
}
