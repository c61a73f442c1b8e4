/*
 * Demo component. On Awake it initializes EpicPrefs and stores three sample prefs: a byte array, a
 * string, and a nested dictionary with the third argument set to true. GetPref reads the pref
 * named in the input field, using the type chosen in the dropdown and the Encrypted toggle as the
 * third argument, and shows the value in the Result text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace HotTotem.EpicPrefs.Demo
{
    public class EpicPrefsDemo : MonoBehaviour
    {

        public Text Result;
        public Toggle Encrypted;
        public InputField PrefName;
        public Dropdown Dropdown;

        void Awake()
        {


            // Init comes first because the Set calls below rely on the library being initialized.
            EpicPrefs.Init();

            EpicPrefs.Set<byte[]>("ByteArr", new byte[] { 1, 2, 3 }, false);

            EpicPrefs.SetString("Direct PlayerPrefs", "Replacement", false);

            Dictionary<string, List<string>> list = new Dictionary<string, List<string>> {
                { "List1", new List<string>{ "A", "B", "C" } },
                { "List2", new List<string>{ "D", "E", "F" } },
                { "List3", new List<string>{ "A", "B", "C" } }
            };

            // GetPref passes the Encrypted toggle in this third position, so reading a pref back
            // requires the toggle to match the flag it was stored with.
            EpicPrefs.Set("Nested Types", list, true);
        }

        public void GetPref()
        {

            // Dropdown indexes 0 to 3 select string, int, float and bool. Any other index leaves
            // Result unchanged, and the dictionary pref cannot be read through this menu.
            switch (Dropdown.value)
            {

                case 0:
                    Result.text = "Value : " + EpicPrefs.Get<string>(PrefName.text, Encrypted.isOn);
                    break;

                case 1:
                    Result.text = "Value : " + EpicPrefs.Get<int>(PrefName.text, Encrypted.isOn).ToString();
                    break;
                case 2:
                    Result.text = "Value : " + EpicPrefs.Get<float>(PrefName.text, Encrypted.isOn).ToString();
                    break;
                case 3:
                    Result.text = "Value : " + EpicPrefs.Get<bool>(PrefName.text, Encrypted.isOn).ToString();
                    break;
            }

        }
        
    }
}
