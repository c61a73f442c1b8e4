/*
 * Room lamp that keeps a Light object and the lamp renderers' materials in step. Start retags
 * itself "LightSwitch", forces the lamp off, and caches the light's intensity plus a third of it.
 * PowerOut sets powerOn false. While powerOn is false, neither NPC_Entered_Room nor FlipSwitch can
 * turn the lamp on, though both can still turn it off.
 */
using UnityEngine;

public class LightSwitch : MonoBehaviour {

    public GameObject lightObject;
    public bool powerOn = true;
    public MeshRenderer[] rendererLamp;
    public Material lightOnMat;
    public Material lightOffMat;

    private GameManager GM;

    private Light lightObj;
    private float originalIntensity;
    private float loweredIntensity;
    // Use this for initialization
    void Start()
    {
        this.gameObject.tag = "LightSwitch";
        lightObject.SetActive(false);

        foreach (MeshRenderer printValue in rendererLamp)
        {
            printValue.material = lightOffMat;
        }


        GM = FindObjectOfType<GameManager>();

        lightObj = lightObject.GetComponent<Light>();
        originalIntensity = lightObj.intensity;
        // Example: an intensity of 3 gives 1 for the dimmed setting.
        loweredIntensity = originalIntensity / 3;
    }

    public void PowerOut()
    {
        powerOn = false;
        lightObject.SetActive(false);

        foreach (MeshRenderer printValue in rendererLamp)
        {
            printValue.material = lightOffMat;
        }
    }

    public void NPC_Entered_Room(bool is_true)
    {

        if (is_true && powerOn)
        {
            // The intensity is not set here, so the light keeps whatever FlipSwitch or the scene
            // last assigned.
            lightObject.SetActive(true);

            foreach (MeshRenderer printValue in rendererLamp)
            {
                printValue.material = lightOnMat;
            }
        }
        else
        {
            lightObject.SetActive(false);

            foreach (MeshRenderer printValue in rendererLamp)
            {
                printValue.material = lightOffMat;
            }
        }
    }

    public void FlipSwitch()
    {
        // The click plays even when the lamp cannot turn on for lack of power.
        this.gameObject.GetComponent<AudioSource>().Play();

        if (lightObject.activeInHierarchy)
        {
            lightObject.SetActive(false);

            foreach (MeshRenderer printValue in rendererLamp)
            {
                printValue.material = lightOffMat;
            }
        }

        else
        {
            if (powerOn)
            {
                // Full intensity is used only when the GameManager's car_lights_on flag is set;
                // otherwise the light gets the dimmed third.
                if (GM.car_lights_on)
                {
                    lightObj.intensity = originalIntensity;
                }
                else
                {
                    lightObj.intensity = loweredIntensity;
                }

                lightObject.SetActive(true);

                foreach (MeshRenderer printValue in rendererLamp)
                {
                    printValue.material = lightOnMat;
                }
            }
        }
    }
}
