/*
 * Runs the police response: stars, chase UI, minimap, siren and spawning cop cars or a helicopter.
 * Activate_Chase starts a chase only when none is running, sets the stars and spawns one car per
 * star, four seconds apart. AddNewStar raises the stars to at most two and spawns one more unit,
 * and One_Police_Less lowers them and ends the chase at zero. Detection shows a warning when no
 * chase is running, and Update hides it after four seconds without a new call. last_known_location
 * is read by the helicopter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Police_Manager : MonoBehaviour
{
    PlayerScript PS;
    public Vector3 last_known_location;
    bool detection_on;
    float detection_off_F;
    public Animation PoliceChaseUI;
    public Image[] StarsPolice;
    public Animation copsMinimap;
    public AudioClip policeChase;
    public GameObject stars_parent;
    public GameObject PoliceCar;
    public Transform[] policeSpawns;
    public AudioSource police_called_sound;
    bool policeOnScene;
    public AudioSource police_on_scene;
    public AI NPC_who_called;
    public int current_stars;
    public List<PolicemanAI> spawned_policemen;
    public List<CopCar> spawned_cars;
    public GameObject helicopter;
    public Transform helicopter_spawn;
    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }
    public void Update_Last_Location()
    {
        last_known_location = PS.transform.position;
    }
    public void Update_Last_Location_2(Vector3 position)
    {
        last_known_location = position;
    }
    public void NewHouseCalled(AI newAI)
    {
        // A call from a residence with a different possesion_number redirects every spawned
        // policeman and adds a star; repeat calls from the same residence do nothing.
        if(NPC_who_called == null || NPC_who_called.possesion_number != newAI.possesion_number)
        {
            NPC_who_called = newAI;
            for (int i = 0; i < spawned_policemen.Count; i++)
            {
                spawned_policemen[i].NewHouse();
            }
            AddNewStar();
        }
    }
    public void Police_Arrived()
    {
        if(policeOnScene==false)
        {
            policeOnScene = true;
            police_on_scene.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (detection_on)
        {
            detection_off_F += Time.deltaTime;
            if (detection_off_F > 4)
            {
                detection_off_F = 0;
                Detection_Hide();
            }
        }
    }

    public void SpawnNewPoliceCar()
    {
        PS.GM.location_scripts[PS.GM.current_location].SetAlert();
        // The car's spawn point is picked by how many cars are in spawned_cars. At exactly three
        // stars a helicopter is spawned instead, and above three nothing is spawned.
        if (current_stars<=2)
        {
            GameObject police = Instantiate(PoliceCar, policeSpawns[spawned_cars.Count].transform.position, Quaternion.identity);
            police.gameObject.GetComponent<AudioSource>().playOnAwake = false;
            police.gameObject.GetComponent<Pathfinding.RichAI>().endReachedDistance = 40;
            police.SetActive(true);
        }
        else if(current_stars==3)
        {
            GameObject helicopter_create = Instantiate(helicopter, helicopter_spawn.transform.position, Quaternion.identity);
            helicopter_create.SetActive(true);
        }
    }
    /// <summary>
    /// Spawns one car per current star at spawn points 0, 1, 2 and so on, four seconds apart. Only
    /// the first keeps its audio autoplay and default endReachedDistance; the later ones get 40.
    /// </summary>
    public IEnumerator SpawnDelayPolice(float delay)
    {
        yield return new WaitForSeconds(delay);
        police_called_sound.Play();
        for (int i = 0; i < current_stars; i++)
        {
            GameObject police = Instantiate(PoliceCar, policeSpawns[i].transform.position, Quaternion.identity);
            if (i > 0)
            {
                police.gameObject.GetComponent<AudioSource>().playOnAwake = false;
                police.gameObject.GetComponent<Pathfinding.RichAI>().endReachedDistance = 40;
            }
            police.SetActive(true);
            yield return new WaitForSeconds(4);
        }
    }
    public void AddNewStar()
    {
        // Stars only rise from 0 or 1 here, so after the increment SpawnNewPoliceCar always takes
        // its car branch.
        if (current_stars < 2)
        {
            current_stars++;
            // All star images are hidden, then the first current_stars are shown; for example, 2
            // stars lights StarsPolice[0] and StarsPolice[1].
            for (int i = 0; i < StarsPolice.Length; i++)
            {
                StarsPolice[i].enabled = false;
            }
            for (int i = 0; i < current_stars; i++)
            {
                StarsPolice[i].enabled = true;
            }
            SpawnNewPoliceCar();
        }
    }
    public void SpawnPoliceSimple(float delayy, int stars)
    {
        // The coroutine runs to its first wait and reads current_stars only after the delay, so it
        // uses the value set just below.
        StartCoroutine(SpawnDelayPolice(delayy));
        PoliceChaseUI.GetComponentInChildren<Text>().text = BridaVo.Manager.GetText("Policewascalled");
        current_stars = stars;
        stars_parent.SetActive(true);
        for (int i = 0; i < StarsPolice.Length; i++)
        {
            StarsPolice[i].enabled = false;
        }
        for (int i = 0; i < stars; i++)
        {
            StarsPolice[i].enabled = true;
        }
    }

    public void One_Police_Less()
    {
        // For example, going from 2 stars to 1 redraws one star, while going from 1 to 0 ends the
        // chase without redrawing.
        current_stars--;
        if (current_stars != 0)
        {
            for (int i = 0; i < StarsPolice.Length; i++)
            {
                StarsPolice[i].enabled = false;
            }
            for (int i = 0; i < current_stars; i++)
            {
                StarsPolice[i].enabled = true;
            }
        }
        else
        {
            End_Chase();
        }
    }
 
    public void Activate_Chase(int stars, AI npc_called)
    {
        Debug.Log("POLICE CHASE");
        // While a chase is running this does nothing, so the stars and the calling NPC stay
        // unchanged.
        if (PS.isPoliceChase == false)
        {
            PS.GM.location_scripts[PS.GM.current_location].SetAlert();
            // Any detection warning is dropped, so Update stops counting it down and will not play
            // the hide animation during the chase.
            detection_on = false;
            if (npc_called != null)
            {
                NPC_who_called = npc_called;
            }
            PoliceChaseUI.GetComponentInChildren<Text>().text = BridaVo.Manager.GetText("Policewascalled");
            PoliceChaseUI.Play("Police_Chase_UI");
            PS.isPoliceChase = true;
            copsMinimap.Play("minimap_cop");
            PS.PoliceSource.clip = policeChase;
            PS.PoliceSource.Play();
            SpawnPoliceSimple(1,stars);
        }
    }
    public void Detection()
    {
        // Each call during detection restarts the four-second hide timer, but the UI animation and
        // text are set only on the first call.
        if (PS.isPoliceChase == false)
        {
            detection_off_F = 0;
            if (detection_on == false)
            {
                detection_on = true;
                copsMinimap.Play("minimap_cop");
                PoliceChaseUI.Play("Police_Chase_UI");
                stars_parent.SetActive(false);
                PoliceChaseUI.GetComponentInChildren<Text>().text = BridaVo.Manager.GetText("Detection");
            }
        }
    }
    public void Detection_Hide()
    {
        if (PS.isPoliceChase == false)
        {
            detection_on = false;
            PoliceChaseUI.Play("Police_Chase_UI2");
            copsMinimap.Play("minimap_cop_off");
        }
    }
    public void End_Chase()
    {
        // Clears the chase state, lets Police_Arrived play its sound again in the next chase, and
        // destroys every object tagged PoliceAreaUI.
        if (PS.isPoliceChase == true)
        {
            policeOnScene = false;
            PoliceChaseUI.Play("Police_Chase_UI2");
            copsMinimap.Play("minimap_cop_off");
            PS.isPoliceChase = false;
            GameObject[] AreaUI;
            AreaUI = GameObject.FindGameObjectsWithTag("PoliceAreaUI");
            foreach (GameObject go in AreaUI)
                GameObject.Destroy(go);
        }
    }
}
