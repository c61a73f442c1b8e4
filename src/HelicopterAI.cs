/*
 * Moves a police helicopter toward the manager's last known player location while sweeping its
 * body left and right. It heads back to its spawn point once it has spent 30 s within 25 units of
 * that target, or when the stars there are two or fewer. Back home, it lowers the star count and
 * destroys itself. Sight time builds while PlayerSeen(true) holds, and after two seconds the
 * player is tased once.
 */
using UnityEngine;

public class HelicopterAI : MonoBehaviour
{
    Police_Manager PoliceManager;
    public Vector3 currentPointMove;
    public bool playerSeen;
    PlayerScript PS;
    float seenTimer;
    bool gotHim;
    float rotateTimer;
    bool rotateDirection;
    public Transform light_object;
    float explore_time;
    Vector3 start_pos;
    bool goingBack;
    bool rotate=true;
    bool explore;

    void Start()
    {
        PoliceManager = FindObjectOfType<Police_Manager>();
        PS = FindObjectOfType<PlayerScript>();
        currentPointMove = PoliceManager.last_known_location;
        start_pos = this.transform.position;
        explore = true;
    }
    public void PlayerSeen(bool truNot)
    {
        if(truNot)
        {
            playerSeen = true;
        }
        else
        {
            playerSeen = false;
        }
    }
   void Update()
    {
        currentPointMove = PoliceManager.last_known_location;
        if(explore)
        {
            // Height is kept and only x and z are eased; a factor of deltaTime/4 means, at 60 fps,
            // 1/240 of the remaining gap per frame, so the helicopter slows as it nears the
            // target.
            transform.position = Vector3.Lerp(this.transform.position, new Vector3(currentPointMove.x,transform.position.y, currentPointMove.z), Time.deltaTime / 4);
            // The distance includes height, so the helicopter's altitude above the target counts
            // toward the 25-unit radius.
            if (Vector3.Distance(transform.position, currentPointMove) < 25)
            {
                explore_time += Time.deltaTime;
                // The star count is checked only once the helicopter is inside that radius.
                if(explore_time>30 || PoliceManager.current_stars <=2)
                {
                    explore_time = 0;
                    explore = false;
                    goingBack = true;
                }
            }
        }
        if(goingBack)
        {
            transform.position = Vector3.Lerp(this.transform.position, new Vector3(start_pos.x, transform.position.y, start_pos.z), Time.deltaTime / 4);
            if (Vector3.Distance(transform.position, start_pos) < 25)
            {
                goingBack = false;
                // Lowers the manager's star count, which ends the chase when it reaches zero.
                PoliceManager.One_Police_Less();
                Destroy(this.gameObject);
            }
        }
        if(rotate)
        {
            // The helicopter turns 10 degrees a second for 5 s (50 degrees), pauses 3 s, then
            // turns the other way, giving a back-and-forth sweep.
            if(rotateDirection)
            {
                this.transform.RotateAround(transform.position, transform.up, Time.deltaTime * 10);
            }
            else
            {
                this.transform.RotateAround(transform.position, -transform.up, Time.deltaTime * 10);
            }
            rotateTimer += Time.deltaTime;
            if(rotateTimer>5)
            {
                rotateTimer = 0;
                rotate = false;
                rotateDirection = !rotateDirection;
            }
        }
        else
        {
            rotateTimer += Time.deltaTime;
            if (rotateTimer > 3)
            {
                rotateTimer = 0;
                rotate = true;
            }
        }
        // gotHim is not cleared in this class, so after the first tase the light keeps following
        // the player and no second tase occurs.
        if(gotHim)
        {
            light_object.LookAt(PS.transform);
        }
        if(playerSeen)
        {
            seenTimer += Time.deltaTime;
            if(seenTimer>2 && !gotHim)
            {
                gotHim = true;
                seenTimer = 0;
                PS.GetTazed(this.transform, 0);
            }
        }
        else
        {
            // Sight time drains at the same rate it builds, so brief losses of sight only delay
            // the tase.
            if(seenTimer>0)
            {
                seenTimer -= Time.deltaTime;
            }
        }
    }
}
