/*
 * Copies the Player-tagged object's world position onto this transform every physics step;
 * rotation is left alone.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour
{
    Transform Player;

    private void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    private void FixedUpdate()
    {
        transform.position = Player.transform.position;
    }
}
