/*
 * Shows this object's MeshRenderer only while the player-tagged object is within 30 units, checked
 * each physics step; the player is looked up once in Start.
 */
using UnityEngine;

public class RendererDistance : MonoBehaviour
{
    private Transform player;
    private MeshRenderer thisRenderer;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        thisRenderer = gameObject.GetComponent<MeshRenderer>();
    }

    void FixedUpdate()
    {
        if (Vector3.Distance(transform.position, player.transform.position) < 30)
        {
            thisRenderer.enabled = true;
        }
        else
        {
            thisRenderer.enabled = false;
        }
    }
}
