/*
 * One voltage puzzle: the button values and the voltage to reach.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Random_Voltage
{
    [SerializeField]
    public List<int> Nrs;

    [SerializeField]
    public int theVoltage;
}
