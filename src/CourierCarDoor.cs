using UnityEngine;
using UnityEngine.UI;
using TurnTheGameOn.SimpleTrafficSystem;
using Cinemachine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using HighlightPlus;
using Rewired;
using Obi;
using Color = UnityEngine.Color;
using EasyRoads3Dv3;
using SensorToolkit;

public class CourierCarDoor : MonoBehaviour
{
    public CourierCar courier_car_script;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (courier_car_script.wasWeldedOpen && this.gameObject.tag != "Door")
        {
            this.gameObject.tag = "Door";
        }
    }
}
