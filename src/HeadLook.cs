/*
 * Smoothly turns this object toward a point 0.45 above the player when the player is within
 * detectDistance and within 50° of Parent's forward, and toward look_Up_Front otherwise. If Parent
 * is not assigned, it defaults to the player's transform. head_transform's local rotation is
 * forced to identity every frame.
 */
using UnityEngine;

public class HeadLook : MonoBehaviour
{
    public Transform Parent;

    GameObject player;
    public Transform head_transform;
    public Transform look_Up_Front;

    PlayerScript PS;

    Quaternion saveRot;
    public bool saveRotZero;

    // Start is called before the first frame update
    void Start()
    {
        saveRot = transform.rotation;
        if (saveRotZero)
        {
            saveRot = Quaternion.Euler(0, 0, 0);
        }
        player = GameObject.FindGameObjectWithTag("Player");
        PS = player.GetComponent<PlayerScript>();

        if(Parent == null)
        {
            Parent = player.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        float dist = Vector3.Distance(Parent.transform.position, player.transform.position);
        float angle = Vector3.Angle(player.transform.position - Parent.transform.position, Parent.transform.forward);
        head_transform.localRotation = Quaternion.Euler(0, 0, 0);

        if (dist < PS.detectDistance && angle >= -50 && angle <= 50)
        {
            // The rotation is saved, LookAt computes the target rotation, the saved one is
            // restored, and then a Lerp eases toward the target. At 4*deltaTime this closes about
            // 6.7% of the gap per frame at 60 fps.
            Quaternion save = transform.rotation;

            Vector3 targetPos = new Vector3(player.transform.position.x, player.transform.position.y + 0.45f, player.transform.position.z);
            transform.LookAt(targetPos);

            Quaternion rotate = transform.rotation;

            transform.rotation = save;
            transform.rotation = Quaternion.Lerp(transform.rotation, rotate, 4 * Time.deltaTime);
        }
        else
        {

            Quaternion save = transform.rotation;

            Vector3 targetPos = new Vector3(look_Up_Front.transform.position.x, look_Up_Front.transform.position.y, look_Up_Front.transform.position.z);
            transform.LookAt(targetPos);

            Quaternion rotate = transform.rotation;

            transform.rotation = save;
            transform.rotation = Quaternion.Lerp(transform.rotation, rotate, 4 * Time.deltaTime);

        }
    }
}
