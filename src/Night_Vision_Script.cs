/*
 * Toggles a night vision effect with the R key while the linked item has a positive amount, and
 * plays a sound when it turns on.
 */
using Nephasto.AdvancedNightVisionAsset;
using UnityEngine;

public class Night_Vision_Script : MonoBehaviour
{
    public ItemID item_ID_Script;
    public AdvancedNightVision night_vision_script;
    public AudioSource night_vision_Sound;

    bool isOn;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void Activate()
    {
        isOn = !isOn;
        if (isOn)
        {
            night_vision_script.On = true;
            night_vision_Sound.Play();
        } else {
            night_vision_script.On = false;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (isOn)
        {
            // Checked every frame so the effect shuts off if the item runs out while it is active.
            if (item_ID_Script.item_amount <= 0)
            {
                isOn = false;
                night_vision_script.On = false;
            }
        }

        if (Input.GetKeyDown(KeyCode.R) && item_ID_Script.item_amount > 0)
        {
            Activate();
        }
    }
}
