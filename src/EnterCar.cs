/*
 * Tags this object SitCar at start and forwards EnterVehicle calls to the linked CarController.
 */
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

public class EnterCar : MonoBehaviour
{
    public CarController car_controller;

    // Start is called before the first frame update
    void Start()
    {
        transform.tag = "SitCar";
    }

    public void EnterVehicle()
    {
        car_controller.EnterVehicle();
    }
}
