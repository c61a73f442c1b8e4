/*
 * Handles a throwable brick. It plays a random impact sound on fast collisions, and while inside a
 * non-info possession trigger it sends every AI of that residence to the ground point below the
 * impact. Passing through a Window trigger breaks the window when a LockedWindow is found in its
 * parents. Impact sounds are limited to one per 0.2 s, and the highlight turns itself off after
 * 0.25 s.
 */
using UnityEngine;

public class Brick : MonoBehaviour
{
    [HideInInspector]
    public HighlightPlus.HighlightEffect highlight;
    float highlightOff;
    AudioSource source;
    public AudioClip[] impact_sounds;
    bool makeSound;
    float soundOff;
    Rigidbody thisRigid;
    OnPossesion possesion_script;
    public LayerMask mask_ground;

    void Start()
    {
        // The tag is set in code, so other scripts can find bricks as "Brick" whatever the tag in
        // the scene.
        this.gameObject.tag = "Brick";
        highlight = this.gameObject.GetComponent<HighlightPlus.HighlightEffect>();
        source = gameObject.GetComponent<AudioSource>();
        thisRigid = this.gameObject.GetComponent<Rigidbody>();
    }
    private void OnTriggerEnter(Collider other)
    {
        // Only non-info possession triggers are remembered; leaving any such trigger clears the
        // stored residence.
        if(other.tag=="PossesionTrigger" && other.gameObject.GetComponent<OnPossesion>().isInfo==false)
        {
            possesion_script = other.gameObject.GetComponent<OnPossesion>();
        }
        if(other.tag=="Window")
        {
            if(other.gameObject.GetComponentInParent<LockedWindow>())
            {
                other.gameObject.GetComponentInParent<LockedWindow>().BrokeWindow();
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "PossesionTrigger" && other.gameObject.GetComponent<OnPossesion>().isInfo == false)
        {
            possesion_script = null;
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        // Only impacts while the brick moves faster than 1 unit per second make noise.
        if (thisRigid.velocity.magnitude > 1)
        {
            // makeSound blocks further sounds until Update clears it 0.2 s later, so a bouncing
            // brick does not play many overlapping clips.
            if(makeSound==false)
            {
                makeSound = true;
                int nr = Random.Range(0, impact_sounds.Length);
                source.pitch = Random.Range(0.9f, 1.1f);
                source.PlayOneShot(impact_sounds[nr]);
                if(possesion_script!=null)
                {
                    RaycastHit hitInfo;
                    Vector3 position_point = this.transform.position;
                    // The noise point is the ground hit up to 100 units below the brick on
                    // mask_ground, or the brick's own position if the ray hits nothing.
                    if (Physics.Raycast(this.transform.position, Vector3.down, out hitInfo, 100, mask_ground))
                    {
                        position_point = hitInfo.point;
                    }
                    for (int i = 0; i < possesion_script.ResidenceScript.AIs.Length; i++)
                    {
                        possesion_script.ResidenceScript.AIs[i].HeardSoundAction(position_point, false);
                    }
                }
            }
        }
    }
    void Update()
    {
        if(makeSound)
        {
            soundOff += Time.deltaTime;
            if(soundOff>0.2f)
            {
                makeSound = false;
                soundOff = 0;
            }
        }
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
}
