/*
 * The stored description of one command: the type to create and its parameters kept as strings,
 * which commands parse in ProcessCommandData.
 */
using System;
using System.Collections.Generic;

public class TaskCommandData
{
    public int id;
    
    public Type commandType; // zenject'in controller içinden çağıracağı command sınıfı         
    public Dictionary<string, string> paramDict; // command'e parse edip gönderebilmek için String olarak saklanan parametreler

	/// <summary>
	/// Returns null when there is no dictionary at all, but throws KeyNotFoundException when the
	/// dictionary exists and lacks the key.
	/// </summary>
	public string GetParam(string key)
	{
		if(paramDict == null)
		{
			return null;
		}
		
		return paramDict[key];
	}

	public bool HasParam(string key)
	{
		if(paramDict == null)
		{
			return false;
		}
		
		return paramDict.ContainsKey(key);
	}

	/// <summary>
	/// Creates the dictionary on first use, overwrites any existing key, and returns the stored
	/// value.
	/// </summary>
	public string AddParam(string key, string value)
	{
		if(paramDict == null)
		{
			paramDict = new Dictionary<string, string>();
		}

		return paramDict[key] = value;
	}    

	/// <summary>
	/// This hides object.ToString without overriding it, so it runs only through a TaskCommandData
	/// reference.
	/// </summary>
	public string ToString()
	{
		string result = commandType.ToString() + " : ";
		if(paramDict == null)
		{
			return result;
		}

		foreach(var pair in paramDict)
		{
			result += " k:" + pair.Key + " v:" + pair.Value;
		}

		return result;
	}
}
