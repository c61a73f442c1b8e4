/*
 * Scales a UI button between a rest size and a larger hover size, and switches its look between
 * selected and unselected. IsOn and IsOut set the hover flag, and Update eases localScale toward
 * the matching size with unscaled time, so the effect still runs when Time.timeScale is 0.
 * IsClicked and ClickOff set alpha, outlines, gradients and both sizes together.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using JoshH.UI;

public class EnlargeButton : MonoBehaviour
{
    public Vector3 oldsize;
    public Vector3 bigsize;
    public bool enlarge;
    public Outline[] Outlines;
    public UIGradient[] Gradients;
    public bool isFirstButton;
    public bool ownSizes;
    public float normal;
    public float big;

    /// <summary>
    /// Size pairs by precedence: default 0.8/0.95, the first button 0.9/1.02, and the inspector
    /// values normal/big when ownSizes is set. IsClicked and ClickOff later replace them with fixed
    /// pairs, custom sizes included.
    /// </summary>
    void Start()
    {
        oldsize = new Vector3(0.8f, 0.8f, 1f);
        bigsize = new Vector3(0.95f, 0.95f, 1f);
        if(isFirstButton)
        {
            oldsize = new Vector3(0.9f, 0.9f, 1f);
            bigsize = new Vector3(1.02f, 1.02f, 1f);
        }
        if(ownSizes)
        {
            oldsize = new Vector3(normal, normal, 1);
            bigsize = new Vector3(big, big, 1);
        }
    }

    public void IsClicked()
    {
        // Needs a CanvasGroup on the same object.
        gameObject.GetComponent<CanvasGroup>().alpha = 1f;
        if(Outlines.Length != 0)
        {
            foreach (Outline o in Outlines)
            {
                o.enabled = true;
            }
        }
        if (Gradients.Length != 0)
        {
            foreach (UIGradient o in Gradients)
            {
                o.enabled = true;
            }
        }
        oldsize = new Vector3(0.9f, 0.9f, 1f);
        bigsize = new Vector3(1.02f, 1.02f, 1f);
    }

    public void ClickOff()
    {
        gameObject.GetComponent<CanvasGroup>().alpha = 0.6f;
        if (Outlines.Length != 0)
        {
            foreach (Outline o in Outlines)
            {
                o.enabled = false;
            }
        }
        if (Gradients.Length != 0)
        {
            foreach (UIGradient o in Gradients)
            {
                o.enabled = false;
            }
        }
        oldsize = new Vector3(0.8f, 0.8f, 1f);
        bigsize = new Vector3(0.95f, 0.95f, 1f);
    }

    public void IsOn()
    {
        enlarge = true;
    }

    public void IsOut()
    {
        enlarge = false;
    }

    void Update()
    {
        if (enlarge)
        {
            // The step fraction is unscaledDeltaTime × 4, about 0.067 at 60 fps, so each frame
            // closes roughly 7% of the gap and the scale approaches the target without a fixed end
            // time.
            transform.localScale = Vector3.Slerp(transform.localScale, bigsize, Time.unscaledDeltaTime * 4);
        }
        else
        {
            transform.localScale = Vector3.Slerp(transform.localScale, oldsize, Time.unscaledDeltaTime * 4);
        }
    }
}
