using System.Globalization;
using UnityEngine;
using System;

/// <summary>
/// ExecuteInEditMode means Start also runs in the editor, so thumbnails are cleared there as well
/// and get rebuilt later.
/// </summary>
[ExecuteInEditMode]
public class SimpleFenceBuilderAssets : MonoBehaviour
{
    [Serializable]
    public class Fences
    {
        /// <summary>
        /// OnValidate derives fenceLength and pivotOffset from fenceObject. It also refills
        /// numberLeft from maxNoAvailable.
        /// </summary>
        public GameObject fenceObject;
        public _primaryAxis primaryAxis;
        public float fenceLength;

        public int maxNoAvailable;

        //allow user to set lengths here
        public bool lengthOverride; //allow the user to override default lengths
        public float setLengthAt; //check against this to see if lengths are set
        public _posts extraFencePosts; //where extra fence posts are to be added

        public int numberLeft;  //used to track how many left, but also use to set off/on reset
        public Texture2D thumbnail; //thumbnail for object
        public bool thumbnailProcessed; //indicates if we've done this yet

        public GameObject prevObj; //used to see if we need to reset thumnail

        //--- user pivot tweaks ----
        public bool pivotOverride; //allow user to override this
        public Vector3 pivotOffset = Vector3.zero;
    }
    public enum _primaryAxis
    {
        zAxis,
        xAxis
    }

    public enum _posts
    {
        None,
        Before,
        After,
        Both
    }

    //holds an array containing preloaded pre-built repeats
    [Serializable]
    public class FencesRepeated
    {
        public GameObject fenceObject;
        public _primaryAxis primaryAxis;
        public float fenceLength;
        public bool lengthOverride;
        public float setLengthAt;
        public _posts extraFencePosts;

        public Texture2D thumbnail; //thumbnail for object
        public bool thumbnailProcessed; //indicates if we've done this yet
        public GameObject prevObj; //used to see if we need to reset thumnail

        //user pivot tweaks - a few of the preset lengths in Repeats are strange... negative x pivot so users can adjust
        public bool pivotOverride; //allow user to override this
        public Vector3 pivotOffset = Vector3.zero;
    }

    //reset this entry to zero
    void ResetToNull(Fences entry)
    {
        // fenceObject and prevObj are left as they are. Every derived and user-set value goes back
        // to its default.
        entry.fenceLength = 0;
        entry.pivotOffset = Vector3.zero;
        entry.primaryAxis = _primaryAxis.zAxis;
        entry.extraFencePosts = _posts.None;
        entry.setLengthAt = 0;
        entry.lengthOverride = false;
        entry.maxNoAvailable = 0;
        entry.numberLeft = 0;

        entry.thumbnail = null;
        entry.thumbnailProcessed = false;
        entry.pivotOverride = false;
    }

    //reset this entry to zero
    void ResetToNull(FencesRepeated entry)
    {
        entry.fenceLength = 0;
        entry.pivotOffset = Vector3.zero;
        entry.primaryAxis = _primaryAxis.zAxis;
        entry.extraFencePosts = _posts.None;
        entry.setLengthAt = 0;
        entry.lengthOverride = false;

        entry.thumbnail = null;
        entry.thumbnailProcessed = false;
        entry.pivotOverride = false;
    }

    public Fences[] goodFences;
    public Fences[] brokenFences;
    public Fences[] miscellany;
    public FencesRepeated[] repeatingPattern;
	public GameObject FencePostObject;
	
    // Start is called before the first frame update
    void Start()
    {
        // Only the thumbnail state is cleared here. Lengths and offsets keep their values until
        // the next OnValidate.
        for(int i = 0; i < goodFences.Length; i++)
        {
            goodFences[i].thumbnail = null;
            goodFences[i].thumbnailProcessed = false;
        }
        
        for (int i = 0; i < brokenFences.Length; i++)
        {
            brokenFences[i].thumbnail = null;
            brokenFences[i].thumbnailProcessed = false;
        }

        for (int i = 0; i < miscellany.Length; i++)
        {
            miscellany[i].thumbnail = null;
            miscellany[i].thumbnailProcessed = false;
        }

        for (int i = 0; i < repeatingPattern.Length; i++)
        {
            repeatingPattern[i].thumbnail = null;
            repeatingPattern[i].thumbnailProcessed = false;
        }
    }

    //whenever you update the inspector - called a lot, so best to do only light things here
    void OnValidate()
    {
        // Length and pivot are recomputed from the object on every validate, so values typed into
        // those fields are overwritten while fenceObject is set.
        if (goodFences.Length > 0)
        {
            for (int i = 0; i < goodFences.Length; i++)
            {
                if (goodFences[i].fenceObject != null)
                {
                    goodFences[i].fenceLength = GetFenceLength(goodFences[i].fenceObject, goodFences[i].primaryAxis);
                    goodFences[i].pivotOffset = GetPivotOffset(goodFences[i].fenceObject, goodFences[i].primaryAxis);

                    // Negative counts are clamped to 0.
                    goodFences[i].maxNoAvailable = goodFences[i].maxNoAvailable <= 0 ? 0 : goodFences[i].maxNoAvailable;
                    // A count of 0 means unlimited and is tracked as 9999 left. Any other count
                    // refills numberLeft to the maximum on every inspector change.
                    goodFences[i].numberLeft = goodFences[i].maxNoAvailable == 0 ? 9999 : goodFences[i].maxNoAvailable;

                    // A non-positive setLengthAt becomes 0.
                    goodFences[i].setLengthAt = goodFences[i].setLengthAt <= 0 ? 0 : goodFences[i].setLengthAt;

                    //if this equals a new object, reset thumbnail check to false
                    //this reset is needed in case you're in the inspector and using the dropdown to display the icon and you change it, it won't update unless you switch away to another asset
                    if (goodFences[i].fenceObject != goodFences[i].prevObj)
                    {
                        goodFences[i].thumbnailProcessed = false;
                        goodFences[i].thumbnail = null;
                        goodFences[i].prevObj = goodFences[i].fenceObject;
                    }
                }
                else
                {
                    ResetToNull(goodFences[i]);
                }
            }
        }

        // Broken and misc entries follow the goodFences rules, but an object change never resets
        // their thumbnail here.
        if (brokenFences.Length > 0)
        {
            for (int i = 0; i < brokenFences.Length; i++)
            {
                if (brokenFences[i].fenceObject != null)
                {
                    brokenFences[i].fenceLength = GetFenceLength(brokenFences[i].fenceObject, brokenFences[i].primaryAxis);
                    brokenFences[i].pivotOffset = GetPivotOffset(brokenFences[i].fenceObject, brokenFences[i].primaryAxis);

                    brokenFences[i].maxNoAvailable = brokenFences[i].maxNoAvailable <= 0 ? 0 : brokenFences[i].maxNoAvailable;
                    brokenFences[i].numberLeft = brokenFences[i].maxNoAvailable == 0 ? 9999 : brokenFences[i].maxNoAvailable;

                    brokenFences[i].setLengthAt = brokenFences[i].setLengthAt <= 0 ? 0 : brokenFences[i].setLengthAt; //used to set lengths when overridden
                }
                else
                {
                    ResetToNull(brokenFences[i]);
                }
            }
        }
        
        if (miscellany.Length > 0)
        {
            for (int i = 0; i < miscellany.Length; i++)
            {
                if (miscellany[i].fenceObject != null)
                {
                    miscellany[i].fenceLength = GetFenceLength(miscellany[i].fenceObject, miscellany[i].primaryAxis);
                    miscellany[i].pivotOffset = GetPivotOffset(miscellany[i].fenceObject, miscellany[i].primaryAxis);

                    miscellany[i].maxNoAvailable = miscellany[i].maxNoAvailable <= 0 ? 0 : miscellany[i].maxNoAvailable;
                    miscellany[i].numberLeft = miscellany[i].maxNoAvailable == 0 ? 9999 : miscellany[i].maxNoAvailable;

                    miscellany[i].setLengthAt = miscellany[i].setLengthAt <= 0 ? 0 : miscellany[i].setLengthAt; //used to set lengths when overridden
                }
                else
                {
                    ResetToNull(miscellany[i]);
                }
            }
        }

        // Repeats have no stock counts, so only length, pivot and setLengthAt are kept in range.
        if (repeatingPattern.Length > 0)
        {
            for (int i = 0; i < repeatingPattern.Length; i++)
            {
                if (repeatingPattern[i].fenceObject != null)
                {
                    repeatingPattern[i].fenceLength = GetFenceLength(repeatingPattern[i].fenceObject, repeatingPattern[i].primaryAxis);
                    repeatingPattern[i].pivotOffset = GetPivotOffset(repeatingPattern[i].fenceObject, repeatingPattern[i].primaryAxis);
                    repeatingPattern[i].setLengthAt = repeatingPattern[i].setLengthAt <= 0 ? 0 : repeatingPattern[i].setLengthAt; //used to set lengths when overridden
                }
                else
                {
                    ResetToNull(repeatingPattern[i]);
                }
            }
        }
    }

    //returns fence lengths for fences of type Fences and FencesRepeated
    float GetFenceLength(GameObject obj, _primaryAxis Axis)
    {
        float rlength = 0;

        // A name of Gap and a plain number takes its length from the name, not from a Renderer;
        // any other name is measured.
        if (IsNumberedGap(obj))
        {
            rlength = SetGapDefaultLengths(obj, Axis);
        }
        else
        {
            switch (Axis)
            {
                // Renderer bounds are in world space, so rotation and scale change the length.
                // Without a Renderer the length is 1.
                case _primaryAxis.zAxis: rlength = obj.GetComponent<Renderer>() ? obj.GetComponent<Renderer>().bounds.size.z : 1.0f; break;
                case _primaryAxis.xAxis: rlength = obj.GetComponent<Renderer>() ? obj.GetComponent<Renderer>().bounds.size.x : 1.0f; break;
            }
        }
        return rlength;
    }
    
    //returns fence pivot offsets
    Vector3 GetPivotOffset(GameObject obj, _primaryAxis Axis)
    {
        Vector3 newOffset = Vector3.zero;

        if (IsNumberedGap(obj))
        {
            newOffset = SetGapDefaultOffsets(obj, Axis);
        }
        else
        {
            switch (Axis)
            {
                case _primaryAxis.zAxis:
                    // This is the distance from the pivot to the near face, negated. With position
                    // z 0, center z 0 and extents 1, offset is -1 and pivotOffset z is +1. With
                    // center 1 and extents 1 it is 0. Without a Renderer it is 0.
                    float offset = obj.GetComponent<Renderer>() ? (Mathf.Abs(obj.GetComponent<Renderer>().bounds.center.z) - obj.GetComponent<Renderer>().bounds.extents.z) - Mathf.Abs(obj.transform.position.z) : 0;
                    newOffset = new Vector3(0, 0, -(offset));
                    break;
                case _primaryAxis.xAxis:
                    float offsetx = obj.GetComponent<Renderer>() ? (Mathf.Abs(obj.GetComponent<Renderer>().bounds.center.x) - obj.GetComponent<Renderer>().bounds.extents.x) - Mathf.Abs(obj.transform.position.x) : 0;
                    newOffset = new Vector3(-(offsetx), 0, 0);
                    break;
            }
        }

        return newOffset;
    }

    // A name of Gap and a plain number, read as SetGapDefaultLengths reads it.
    bool IsNumberedGap(GameObject obj)
    {
        return obj.name.StartsWith("Gap") && float.TryParse(obj.name.Replace("Gap", ""), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out _);
    }

    //we need some defaults for our 'Gaps' to make them predictable
    float SetGapDefaultLengths(GameObject obj, _primaryAxis Axis)
    {
        // Every "Gap" is removed, so Gap2.5 gives 2.5. InvariantCulture keeps '.' as the decimal
        // mark in any locale. Callers pass only names whose leftover is a number.
        return (float.Parse(obj.name.Replace("Gap", ""), CultureInfo.InvariantCulture));
    }

    //set offsets for gaps so they're predictable
    Vector3 SetGapDefaultOffsets(GameObject obj, _primaryAxis Axis)
    {
        Vector3 newOffset = Vector3.zero;
        float offset = 0;
        // This is half the gap length and positive, unlike the solid pieces. Gap2.5 gives 1.25
        // along the primary axis.
        offset = float.Parse(obj.name.Replace("Gap", ""), CultureInfo.InvariantCulture) / 2.0f;

        switch (Axis)
        {
            case _primaryAxis.zAxis:
                newOffset = new Vector3(0, 0, offset);
                break;
            case _primaryAxis.xAxis:
                newOffset = new Vector3(offset, 0, 0);
                break;
        }

        return newOffset;
    }
}
