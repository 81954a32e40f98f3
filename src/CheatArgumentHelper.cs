/*
 * Extension methods that store and read typed cheat arguments in a cheat's argumentDictionary,
 * which CheatView later turns into input widgets. Each setter stores a new argument object under
 * its type prefix plus the key, so one name can exist once per type: "x" set as an int and as a
 * bool lands under "int_x" and "bool_x". Calling a setter again with the same key replaces the
 * earlier argument. Getters read back whatever the widgets have written into those objects, and
 * return null with an error log when the stored entry is not the expected argument type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class CheatArgumentHelper
{
    /// <summary>
    /// The prefixes only keep the dictionary keys apart. The stored argument's own Key stays
    /// unprefixed, so most widgets show the plain name.
    /// </summary>
    public const string PrefixInt = "int_";
    public const string PrefixFloat = "float_";
    public const string PrefixString = "string_";
    public const string PrefixBool = "bool_";
    public const string PrefixButton = "button_";
    public const string PrefixDropdown = "dropdown_";
    public static void SetIntArgument(this com.calnero.managers.cheatManager.BaseCheat self, string key, int value)
    {
	    self.argumentDictionary[PrefixInt + key] = new CheatArgumentInt
	    {
		    Key = key,
		    Value = value
	    };
    }

    /// <summary>
    /// The result is nullable because the int view stores null when the field text does not parse,
    /// so callers must check HasValue.
    /// </summary>
    public static int? GetIntArgument(this com.calnero.managers.cheatManager.BaseCheat self,string key)
    {
	    CheatArgumentInt data = self.argumentDictionary[PrefixInt + key] as CheatArgumentInt;
	    if (data == null)
	    {
		    Debug.LogError("Invalid type");
		    return null;
	    }

	    return data.Value;
    }

    public static void SetFloatArgument(this com.calnero.managers.cheatManager.BaseCheat self,string key, float value)
    {
	    self.argumentDictionary[PrefixFloat + key] = new CheatArgumentFloat
	    {
		    Key = key,
		    Value = value
	    };
    }

    public static float? GetFloatArgument(this com.calnero.managers.cheatManager.BaseCheat self,string key)
    {
	    CheatArgumentFloat data = (self.argumentDictionary[PrefixFloat + key] as CheatArgumentFloat);
	    if (data == null)
	    {
		    Debug.LogError("Invalid type");
		    return null;
	    }

	    return data.Value;
    }

    public static void SetStringArgument(this com.calnero.managers.cheatManager.BaseCheat self,string key, string value)
    {
	    self.argumentDictionary[PrefixString + key] = new CheatArgumentString
	    {
		    Key = key,
		    Value = value
	    };
    }

    public static string GetStringArgument(this com.calnero.managers.cheatManager.BaseCheat self,string key)
    {
	    CheatArgumentString data = self.argumentDictionary[PrefixString + key] as CheatArgumentString;
	    if (data == null)
	    {
		    Debug.LogError("Invalid type");
		    return null;
	    }

	    return data.Value;
    }

    public static void SetBoolArgument(this com.calnero.managers.cheatManager.BaseCheat self,string key, bool value)
    {
	    self.argumentDictionary[PrefixBool + key] = new CheatArgumentBool
	    {
		    Key = key,
		    Value = value
	    };
    }

    public static bool? GetBoolArgument(this com.calnero.managers.cheatManager.BaseCheat self,string key)
    {
	    CheatArgumentBool data = self.argumentDictionary[PrefixBool + key] as CheatArgumentBool;
	    if (data == null)
	    {
		    Debug.LogError("Invalid type");
		    return null;
	    }

	    return data.Value;
    }
    /// <summary>
    /// Stores the option list and the starting index. The view copies Default into its dropdown and
    /// writes the user's choice to Selected.
    /// </summary>
    public static void SetDropdownArgument(this com.calnero.managers.cheatManager.BaseCheat self,string key, List<string> options, int defaultValue = 0)
    {
	    self.argumentDictionary[PrefixDropdown + key] = new CheatArgumentDropdown
	    {
		    Key = key,
		    Options = options,
		    Default = defaultValue
	    };
    }

    /// <summary>
    /// Returns what the argument's GetSelected yields, which CheatScores compares against its
    /// option strings.
    /// </summary>
    public static string GetDropdownArgument(this com.calnero.managers.cheatManager.BaseCheat self,string key)
    {
	    CheatArgumentDropdown data = self.argumentDictionary[PrefixDropdown + key] as CheatArgumentDropdown;
	    if (data == null)
	    {
		    Debug.LogError("Invalid type");
		    return null;
	    }

	    return data.GetSelected();
    }
    
    /// <summary>
    /// Buttons hold no value and have no getter. CheatView wires the callback straight to the
    /// button's click, so it runs when pressed rather than on Apply.
    /// </summary>
    public static void SetButtonArgument(this com.calnero.managers.cheatManager.BaseCheat self,string key, Action callback)
    {
	    self.argumentDictionary[PrefixButton + key] = new CheatArgumentButton
	    {
		    Key = key,
		    Callback = callback
	    };
    }
}
