/*
 * A gem for the manager on the "Jewelery Minigame" object, which raises cut_progress while the gem
 * is aimed at and clicked. Past 100 the gem is cut once: its mesh hides, the cut sound plays and
 * the manager's remaining count drops by one.
 */
using UnityEngine;
using HighlightPlus;
public class Jewelery_Gem : MonoBehaviour
{
    HighlightEffect highlight;
    float highlightOff;
    public float cut_progress;
    public bool was_cut;
    Jewelery_Minigame_Manager JMM;
    MeshRenderer MR;
    void Start()
    {
        highlight = gameObject.GetComponent<HighlightEffect>();
        JMM = GameObject.Find("Jewelery Minigame").GetComponent<Jewelery_Minigame_Manager>();
        MR = gameObject.GetComponent<MeshRenderer>();
    }
    /// <summary>
    /// Disabling resets the gem so it can be cut again the next time it is shown.
    /// </summary>
    private void OnDisable()
    {
        was_cut = false;
        cut_progress = 0;
        MR.enabled = true;

    }
    public void Gem_Cut()
    {
        was_cut = true;
        cut_progress = 0;
        JMM.current_cut_amount -= 1;
        MR.enabled = false;
        JMM.cut_sound.Play();
    }
    void Update()
    {
        if (highlight.highlighted)
        {
            highlightOff += Time.deltaTime;
            if (highlightOff > 0.2f)
            {
                highlightOff = 0;
                highlight.highlighted = false;
            }
        }

        if (cut_progress > 100 && !was_cut)
        {
            Gem_Cut();
        }
    }
}
