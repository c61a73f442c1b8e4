/*
 * Animates a UI element's scale toward one of three targets taken from its starting scale: normal,
 * enlarged while ison is set, and a smaller pressed size for 0.1 s after Clicked. Activate and
 * Disable switch the hover state, and Update eases toward the chosen target every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class ButtonInteract : MonoBehaviour

{   
    public GameObject Objectt;
    public Vector3 scale;
    public Vector3 scaleEnlarged;
    public Vector3 scaleClicked;
    float sizeXEn;
    float sizeYEn;
    public float enlargeScale = 1f;
    public float speed = 3;
    public bool ison;
    bool clicked;

    // Use this for initialization
    void Start()
    {
        // The targets are fixed once from the scale at Start: with scale (1,1,1) and enlargeScale
        // 1.2, enlarged is (1.2,1.2,1) and clicked is (0.84,0.84,1).
        scale = Objectt.transform.localScale;
        scaleEnlarged = new Vector3(scale.x * enlargeScale, scale.y * enlargeScale, 1);
        scaleClicked = new Vector3(scale.x * enlargeScale * 0.7f, scale.y * enlargeScale * 0.7f, 1);
    }

    private void OnEnable()
    {
        ison = false;
    }

    public void Activate()
    {
        ison = true;
    }

    public void Disable()
    {
        ison = false;
    }

    public void Clicked()
    {
        // Unity cannot start a coroutine on an inactive object, so clicks on a hidden button are
        // ignored.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(Clickk());
        }
    }

    public IEnumerator Clickk()
    {
        clicked = true;
        yield return new WaitForSecondsRealtime(0.1f);
        clicked = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!clicked)
        {
            if (ison)
            {
                // Unscaled time keeps the easing running while Time.timeScale is 0, for example in
                // a paused menu.
                Objectt.transform.localScale = Vector3.Lerp(Objectt.transform.localScale, scaleEnlarged, Time.unscaledDeltaTime * speed);
            }
            else
            {
                Objectt.transform.localScale = Vector3.Lerp(Objectt.transform.localScale, scale, Time.unscaledDeltaTime * speed);

            }
        }
        else
        {
            // The pressed shrink eases twice as fast so it shows within the 0.1 s window.
            Objectt.transform.localScale = Vector3.Lerp(Objectt.transform.localScale, scaleClicked, Time.unscaledDeltaTime * speed * 2);
        }

    }
}
