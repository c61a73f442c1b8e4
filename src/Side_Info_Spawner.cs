/*
 * Queues side notifications and shows them one at a time. AddNew appends an entry and raises a
 * request, and Update spawns the first queued entry only when the player can move and no
 * notification is showing. When the shown object's animation stops, another request is raised for
 * the next entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class Side_Info_Spawner : MonoBehaviour
{
    public Side_Info_Object side_object;
    public List<Side_Info_Instance> instances;
    bool spawned;

    Animation spawnedObj;
    public Transform spawn_container;
    bool try_to_spawn;
    PlayerScript PS;
    // Start is called before the first frame update
    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    public void AddNew(string header, string desc, Sprite img)
    {
        instances.Add(new Side_Info_Instance(header, desc, img));
        Spawn_Stuff();
    }

    void Spawn_Stuff()
    {
        try_to_spawn = true;

    }

    // Update is called once per frame
    void Update()
    {
        if (try_to_spawn && PS.PMB.enabled == true && PS.PMB.canMove == true)
        {
            // The request is used up even if nothing spawns; the next one comes from AddNew or
            // from the end of the current animation.
            try_to_spawn = false;
            if(instances.Count > 0 && spawned == false)
            {
                spawned = true;
                Spawn_Side_Object(instances[0].header_name, instances[0].desc_name, instances[0].image);
                instances.Remove(instances[0]);
            }
        }

        if (spawned == true && spawnedObj.isPlaying == false)
        {
            spawned = false;
            Spawn_Stuff();
        }
    }

    public void Spawn_Side_Object(string header, string desc, Sprite img)
    {
        GameObject objx = Instantiate(side_object.gameObject, side_object.transform.position, side_object.transform.rotation);
        objx.transform.parent = spawn_container;
        objx.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
        objx.SetActive(true);
        // The Animation is kept so Update can tell when this notification has finished.
        spawnedObj = objx.GetComponent<Animation>();
        objx.GetComponent<Side_Info_Object>().NewSideInfo(header,desc,img);
    }
}
