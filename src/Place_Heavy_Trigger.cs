/*
 * Tracks whether the player is standing in the car's heavy-item zone. If the player enters while
 * carrying something and the car's slot is empty, the carried item is moved into the car.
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

public class Place_Heavy_Trigger : MonoBehaviour
{
    PlayerScript PS;
    public CarController car_controller;

    // Start is called before the first frame update
    void Start()
    {
        PS = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            car_controller.is_in_heavy_trigger = true;

            // The car holds one heavy item at a time; a non-null heavyItem skips placement.
            if (PS.isCarrying && car_controller.heavyItem == null)
            {
                // CarryItem is captured before the player is notified, so the car receives the
                // same transform the player was holding.
                Transform heavy_carry = PS.CarryItem;
                PS.HeavyItemPlacedInCar();
                car_controller.HeavyItemPlaced(heavy_carry);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            car_controller.is_in_heavy_trigger = false;
        }
    }
}
