/*
 * Renames its GameObject at Start to the translated translate_name. A location_number above 0 is
 * appended, so 2 adds " 2", and a set special_object_name is appended translated in brackets.
 */
using UnityEngine;

public class LocationNameTranslate : MonoBehaviour
{
    public int location_number;
    public string special_object_name = "";
    public string translate_name = "living_room";
    // Start is called before the first frame update
    void Start()
    {
        transform.name = BridaVo.Manager.GetText(translate_name);
        if(location_number > 0)
        {
            transform.name += " " + location_number.ToString();
        }

        if(special_object_name != "")
        {
            transform.name += " [" + BridaVo.Manager.GetText(special_object_name)+"]";
        }
    }
}
