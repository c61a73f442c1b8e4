/*
 * Sorts groupScripts by groupValue, highest first, and reorders their transforms in the hierarchy
 * to match.
 */
using UnityEngine;

public class ListGroups : MonoBehaviour {

    public GroupScript[] groupScripts;
	
	void Start ()
    {
        ListGroup();
	}

    public void ListGroup()
    {
        // Each swap moves the pair in the hierarchy, swaps them in the array and restarts the pass
        // recursively. A pass with no swaps appends each element after the first, in order; e.g.
        // values 1,3 end as 3,1. Empty or single-element arrays do nothing.
        for (int i = 0; i < groupScripts.Length - 1; i++)
        {
            if (groupScripts[i].groupValue >= groupScripts[i + 1].groupValue)
            {
                groupScripts[i + 1].gameObject.transform.SetAsLastSibling();
            }

            else
            {
                groupScripts[i].gameObject.transform.SetAsLastSibling();
                groupScripts[i + 1].gameObject.transform.SetAsFirstSibling();
                GroupScript temp = groupScripts[i];
                groupScripts[i] = groupScripts[i + 1];
                groupScripts[i + 1] = temp;
                ListGroup();
                break;
            }
        }
    }

	
	
}
