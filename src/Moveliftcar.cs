// The garage car lift: Interact raises it when down and lowers it when up; its platform (and the car
// parented onto it) moves over time between the down and up heights, then isLifted tells where it stands.
using UnityEngine;

public class Moveliftcar : MonoBehaviour
{
    // What moves; when empty, the lift itself.
    public Transform platform;
    public float liftHeight = 1.8f;
    // Metres per second.
    public float speed = 0.6f;
    public bool isLifted;
    public bool goingUp;
    public bool goingDown;

    float downY;

    void Awake()
    {
        if (platform == null)
        {
            platform = transform;
        }
        downY = platform.localPosition.y - (isLifted ? liftHeight : 0f);
    }

    public void Interact()
    {
        if (goingUp || goingDown)
        {
            return;
        }
        if (isLifted)
        {
            TurnDown();
        }
        else
        {
            goingUp = true;
        }
    }

    // Lowers the lift (a car has just been set on it); nothing to do when it is down already.
    public void TurnDown()
    {
        if (!isLifted && !goingUp)
        {
            return;
        }
        goingUp = false;
        goingDown = true;
    }

    void Update()
    {
        if (!goingUp && !goingDown)
        {
            return;
        }
        Vector3 p = platform.localPosition;
        float target = goingUp ? downY + liftHeight : downY;
        p.y = Mathf.MoveTowards(p.y, target, speed * Time.deltaTime);
        platform.localPosition = p;
        if (p.y == target)
        {
            isLifted = goingUp;
            goingUp = false;
            goingDown = false;
        }
    }
}
