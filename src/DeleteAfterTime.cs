using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeleteAfterTime : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(fadeObject());
    }

    public IEnumerator fadeObject()
    {
        float targetOpacity = 0f;
        // The fade lasts 3 seconds, from the material's current alpha down to 0.
        float duration = 3;
        //fetch the Renderer from the GameObject
        Material material = GetComponent<Renderer>().material;


        Color color = material.color;
        float startOpacity = color.a;

        float t = 0;
        //Loop a fade over "duration" in seconds
        while (t < duration)
        {
            t += Time.deltaTime;
            //a 0-1 value based on passed time
            float blend = Mathf.Clamp01(t / duration);
            //set the new alpha value
            color.a = Mathf.Lerp(startOpacity, targetOpacity, blend);
            //apply the value
            material.color = color;
            yield return null;
        }

        //remove the object and its own copy of the material when we are done
        Destroy(material);
        Destroy(gameObject);
        yield return true;
    }
}
