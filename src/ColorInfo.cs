using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On enable, colours img and txt green with a fully opaque button, or red with a half-transparent
/// button. The result depends on the checks chosen by the flags. When several flags are set, each
/// check overwrites the last, so the last enabled flag in OnEnable's order decides.
/// </summary>
public class ColorInfo : MonoBehaviour 
{
	public PlayerScript PS;
	public int xx;
	public Image img;
	public Text txt;

	public bool checkSafe;
	public bool checkGlassCutter;
	public bool checkPowerDrill;
	public bool checkAutoLockpick;

	public bool checkPref;
	public string prefName;
	public int prefNeeded;
	public CanvasGroup ButtonAlpha;

	public void OnEnable()
	{
		if(checkAutoLockpick)
		{
			CheckIt(2);
		}
		if(checkSafe)
		{
			CheckIt(3);
		}
		if(checkGlassCutter)
		{
			CheckIt(4);
		}
		if(checkPowerDrill)
        {
			CheckIt(6);
		}
		if(checkPref)
		{
			CheckIt(5);
		}
	}

	public void Work()
	{
		img.color = Color.green;
		txt.color = Color.green;
		ButtonAlpha.alpha = 1;
	}
	
	public void Cant()
	{
		img.color = Color.red;
		txt.color = Color.red;
		ButtonAlpha.alpha = 0.5f;
	}
	
	/// <summary>
	/// Each value of which picks one check. Values 0 to 4 test item_amount &gt; 0 at item_IDs
	/// indices 1, 2, 19, 6 and 5. Value 6 tests hasDrill, and value 5 requires the stored pref to
	/// equal prefNeeded exactly. OnEnable never passes 0 or 1, and any other value changes nothing.
	/// </summary>
	public void CheckIt(int which)
	{
		if(which == 0)
		{
			if(PS.item_IDs[1].item_amount > 0)
			{
				Work();
			}
			else
			{
				Cant();
			}
		}
		if(which == 1)
		{
			if(PS.item_IDs[2].item_amount > 0)
			{
				Work();
			}
			else
			{
				Cant();
			}
		}
		if(which == 2)
		{
			if(PS.item_IDs[19].item_amount > 0)
			{
				Work();
			}
			else
			{
				Cant();
			}
		}
		if(which == 3)
		{
			if(PS.item_IDs[6].item_amount > 0)
			{
				Work();
			}
			else
			{
				Cant();
			}
		}
		if(which == 4)
		{
			if(PS.item_IDs[5].item_amount > 0)
			{
				Work();
			}
			else
			{
				Cant();
			}
		}
		if(which == 6)
        {
			if(PS.invScript.hasDrill)
            {
				Work();
            }
			else
            {
				Cant();
            }
        }
		if(which == 5)
		{
			if(SPrefs.GetInt(prefName) == prefNeeded)
			{
				Work();
			}
			else
			{
				Cant();
			}
		}
	}
}
