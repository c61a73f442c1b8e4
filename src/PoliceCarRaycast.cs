/*
 * Makes a police car catch the player within 40 units. If an NPC has already seen the player it
 * catches at once. Otherwise it aims a forward ray at the player and catches when the ray hits the
 * player, a "Car", or an "OtherCar" whose isInCar is set. Catching plays the siren and tazes the
 * player through PlayerScript.
 */
using UnityEngine;
using Pathfinding;

public class PoliceCarRaycast : MonoBehaviour
{
    public GameObject player;
    public PlayerScript PS;
    private float dist;
    public LayerMask mask;
    /// <summary>
    /// Set by Catch and never cleared in this class, so each car catches the player at most once.
    /// </summary>
    private bool wasCaught;
    public AudioSource sirenSound;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        PS = player.GetComponent<PlayerScript>();
    }

    public void Catch()
    {
        sirenSound.Play();
        wasCaught = true;
        PS.GetTazed(transform, 0);
    }

    // Update is called once per frame
    void Update()
    {
        float angle = Vector3.Angle(player.transform.position - transform.position, transform.forward);
        dist = Vector3.Distance(transform.position, player.transform.position);
        if (dist < 40)
        {
            // Once any NPC has seen the player, a car within 40 units catches without its own line
            // of sight.
            if (PS.isSeenByNPC && !wasCaught)
            {
                Catch();
            }
            if (angle >= -70 && angle <= 70)
            {
                RaycastHit hit;
                Vector3 lookedAt;
                if (PS.PMB.isCrouching)
                {
                    lookedAt = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z);
                }
                else
                {
                    lookedAt = new Vector3(player.transform.position.x, player.transform.position.y + 0.25f, player.transform.position.z);
                }
                // Turning the car toward the target makes transform.forward the ray direction
                // below. Crouching aims at the player's origin and standing aims 0.25 higher.
                transform.LookAt(lookedAt);
                // Ray length comes from the player's detectDistance and only layers in mask are
                // tested, so a nearer collider on those layers hides the player.
                if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, PS.detectDistance, mask))
                {
                    if (hit.transform.tag == "Player" || (hit.transform.tag == "Car" || (hit.transform.tag == "OtherCar" && hit.transform.GetComponent<OtherCarController>().isInCar)))
                    {
                        if (!wasCaught)
                        {
                            Catch();
                        }
                    }
                }
            }
        }
    }
}
