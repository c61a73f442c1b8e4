/*
 * Makes an object a readable note. Start tags it "ReadNote" and fetches its HighlightEffect, and
 * Update drops the highlight 0.25 s after it turns on. BeginRead passes NoteText to the scene's
 * Tutorial.
 */
using HighlightPlus;
using UnityEngine;

public class ReadNote : MonoBehaviour
{
    [TextArea]
    public string NoteText;
    private float highlightOff;
    public HighlightEffect highlight;
    // Start is called before the first frame update
    void Start()
    {
        transform.tag = "ReadNote";
        highlight = gameObject.GetComponent<HighlightEffect>();
    }

    // Update is called once per frame
    void Update()
    {
        if (highlight.highlighted)
        {
            highlightOff += Time.deltaTime;
            if (highlightOff > 0.25f)
            {
                highlightOff = 0;
                highlight.highlighted = false;
            }
        }
    }

    public void BeginRead()
    {
        FindObjectOfType<Tutorial>().OpenNote(NoteText);
    }
}
