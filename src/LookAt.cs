/*
 * Points this object at a target every LateUpdate, optionally at the player found in Start. It can
 * also destroy itself after DestroyTime seconds.
 */
using System.Collections;
using UnityEngine;

public class LookAt : MonoBehaviour
{
    public Transform ToLook;
    public float DestroyTime;
    public bool GetPlayer;
    public bool excludeYAxis;

    // Use this for initialization
    void Start()
    {
        // Negates the X scale once, mirroring the object horizontally.
        this.transform.localScale = new Vector3(-this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z);

        if (DestroyTime > 0)
        {
            StartCoroutine(DestroyObj());
        }

        if (GetPlayer)
        {
            ToLook = GameObject.FindGameObjectWithTag("Player").transform;
        }
    }

    public IEnumerator DestroyObj()
    {
        yield return new WaitForSeconds(DestroyTime);
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void LateUpdate()
    {

        if (!excludeYAxis)
        {
            // Aims half a unit above the target's pivot.
            Vector3 targetPos = new Vector3(ToLook.transform.position.x, ToLook.transform.position.y + 0.5f, ToLook.transform.position.z);
            this.transform.LookAt(targetPos);
        }

        else
        {
            // Using this object's own height keeps the aim level, so it only turns around the
            // vertical axis.
            Vector3 targetPos = new Vector3(ToLook.position.x, this.transform.position.y, ToLook.position.z);
            this.transform.LookAt(targetPos);
        }

    }
}
