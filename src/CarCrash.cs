/*
 * Detects hard collisions of a car and applies their cost. A speed sampled every 0.2 seconds
 * decides whether a hit counts. A counted hit plays a random impact clip, shakes the camera, shows
 * the repair cost, subtracts it from the player's money, adds it to the game manager's total and
 * spawns a crash particle. A 0.2-second crashed window blocks repeated charges from one impact.
 */
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

public class CarCrash : MonoBehaviour
{
    public Rigidbody rigidbody;
    public GameObject CrashParticle;
    public Transform crashPos;
    public AudioSource ImpactS;
    public AudioClip[] CrashClips;
    public bool crashed;
    float xx;
    float zz;
    float magnitude;
    GameManager GM;
    PlayerScript PS;
    public Animation CameraCrash;
    public Animation repairAnim;

    // Start is called before the first frame update
    void Start()
    {
        GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    // Update is called once per frame
    void Update()
    {
        zz += Time.deltaTime;
        if (zz > 0.2f)
        {
            zz = 0;
            // OnCollisionEnter reads this last sample, taken up to 0.2 seconds earlier, rather
            // than the speed at the moment of contact.
            magnitude = rigidbody.velocity.magnitude;
        }

        if (crashed)
        {
            xx += Time.deltaTime;
            if(xx > 0.2f)
            {
                xx = 0;
                crashed = false;
            }
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        // Only hits faster than 10 units count, and objects tagged Concrete or named Terrain or
        // Border are ignored.
        if (magnitude > 10 && !crashed && collision.gameObject.tag != "Concrete" && collision.gameObject.name != "Terrain" && collision.gameObject.name != "Border")
        {
            if(collision.gameObject.tag == "SidewalkNPC")
            {
                // Sidewalk NPCs hit this hard are switched to ragdoll before the usual cost is
                // applied.
                collision.gameObject.GetComponent<SidewalkAI>().ActivateRagdoll();
            }
            Debug.Log(collision.gameObject.name);
            ImpactS.PlayOneShot(CrashClips[Random.Range(0, CrashClips.Length)]);
           
            xx = 0;
            crashed = true;
            CameraCrash.Stop();
            CameraCrash.Play("CrashCam");
            repairAnim.Play("repair_anim");
            // The cost is twice the rounded sampled speed: 14.6 rounds to 15, so 30 is charged.
            int costRepair = Mathf.RoundToInt(magnitude) * 2;
            PS.moneyAm -= costRepair;
            repairAnim.transform.GetComponent<Text>().text = BridaVo.Manager.GetText("repair_cost") + ": " + costRepair.ToString() + "$";
            GM.repairCosts += costRepair;

            Instantiate(CrashParticle, crashPos.transform.position, Quaternion.identity).SetActive(true);
        }
    }
}
