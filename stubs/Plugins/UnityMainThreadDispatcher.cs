// Stand-in for the UnityMainThreadDispatcher add-on: coroutines queued from any thread are
// started on the main thread in Update.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    private static readonly Queue<IEnumerator> queue = new Queue<IEnumerator>();

    public static UnityMainThreadDispatcher Instance()
    {
        return FindObjectOfType<UnityMainThreadDispatcher>();
    }

    public void Enqueue(IEnumerator action)
    {
        lock (queue)
        {
            queue.Enqueue(action);
        }
    }

    void Update()
    {
        lock (queue)
        {
            while (queue.Count > 0)
            {
                StartCoroutine(queue.Dequeue());
            }
        }
    }
}
