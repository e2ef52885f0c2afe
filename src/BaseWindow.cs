using UnityEngine;
using System;

/// <summary>
/// Guarantees GetComponent&lt;Canvas&gt;() in SetToFront finds a canvas.
/// </summary>
[RequireComponent(typeof(Canvas))]
public class BaseWindow : MonoBehaviour
{  
    /// <summary>
    /// Runs on every re-enable, so a reactivated window also comes forward.
    /// </summary>
    protected virtual void OnEnable()
    {
        SetToFront();
    }

    private void SetToFront()
    {
        // first of all make it the last sibling to put it in the front
        transform.SetAsLastSibling();
        // then find the canvas with max sorting order and set our canvas' sorting order one greater then that in case of popup
        Canvas[] canvsases = FindObjectsOfType<Canvas>();
        if (canvsases.Length > 0)
        {
            // sort all canvases
            Array.Sort(canvsases, delegate(Canvas x, Canvas y)
            {
                // Ascending, so the last canvas is the highest; our own canvas counts too, so each
                // call raises it again.
                if (x.sortingOrder > y.sortingOrder)
                    return 1;
                else if (x.sortingOrder < y.sortingOrder)
                    return -1;
                return 0;
            });
            // find max sorting order and set the popup sorting order to that + 1
            GetComponent<Canvas>().sortingOrder = canvsases[canvsases.Length - 1].sortingOrder + 1;
        }
    }

    protected virtual void Show()
    {
        SetToFront();
    }

    protected virtual void Close()
    {
        Destroy(gameObject);
    }
}
