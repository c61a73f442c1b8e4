/*
 * Makes a slot grow, show a gradient, tint its image blue and display a name while selected. IsOn
 * sets the flag, writes the text looked up for ItemName and plays the bass clip once per
 * selection; IsOff clears all three. Update applies the look and eases the scale toward bigsize or
 * the scale captured at Start.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using JoshH.UI;

public class EnlargeSlot : MonoBehaviour
{
    public Vector3 oldsize;
    public Vector3 bigsize;
    public bool enlarge;
    public AudioSource sourcee;
    public AudioClip bassS;
    public UIGradient gradient;
    bool playedBass;
    public Text ItemNameTxt;
    public string ItemName;
    public Image itemImg;

    void Start()
    {
        // The rest scale comes from the scene; bigsize is never set in code.
        oldsize = transform.localScale;
        gradient = gameObject.GetComponent<UIGradient>();
    }

    public void IsOn()
    {
        enlarge = true;
        ItemNameTxt.text = BridaVo.Manager.GetText(ItemName);
        if(!playedBass)
        {
            playedBass = true;
            sourcee.PlayOneShot(bassS);
        }
    }

    public void IsOff()
    {
        enlarge = false;
        playedBass = false;
        ItemNameTxt.text = "";
    }

    /// <summary>
    /// Disabling while selected and interactable fires the button's onClick, then snaps back to
    /// rest at once instead of easing.
    /// </summary>
    public void OnDisable()
    {
        if(enlarge && gameObject.GetComponent<Button>().interactable)
        {
            gameObject.GetComponent<Button>().onClick.Invoke();
        }
        enlarge = false;
        gradient.enabled = false;
        transform.localScale = oldsize;
        ItemNameTxt.text = "";
    }

    void Update()
    {
        if (enlarge)
        {
            gradient.enabled = true;
            itemImg.color = new Color32(114, 185, 255, 255);
            transform.localScale = Vector3.Slerp(transform.localScale, bigsize, Time.unscaledDeltaTime * 4);
        }
        else
        {
            gradient.enabled = false;
            itemImg.color = new Color32(255, 255, 255, 255);
            transform.localScale = Vector3.Slerp(transform.localScale, oldsize, Time.unscaledDeltaTime * 4);
        }
    }
}
