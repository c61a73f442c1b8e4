using UnityEngine;

/// <summary>
/// Keeps references to the player and its PlayerScript, taken from the object tagged "Player".
/// </summary>
public class LightHitPlayer : MonoBehaviour {

    public GameObject Player;

    public float distance = 10f;

    private float check;

    private PlayerScript PS;

    private bool canWork;
    // Use this for initialization
    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        PS = Player.GetComponent<PlayerScript>();
    }

  

    // Update is called once per frame
    void LateUpdate()
    {
        
    }

   
    

}
