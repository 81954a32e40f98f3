/*
 * Holds one cutscene command's id, command type and string parameters. GetParam and
 * GetParamOrFalse treat a null dictionary or a missing key as empty or false. The reserved
 * RequirementList parameter stores comma-separated integer ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CutsceneCommandData
{
    public enum ReservedParam
    {
        RequirementList
    }

    public int id;

    public Type commandType;

    public Dictionary<string,string> paramDict;

    public CutsceneCommandData()
    {
        
    }

    public CutsceneCommandData(CutsceneCommandData from)
    {
        // A copy gets id -1 and its own dictionary, so editing the copy's parameters leaves the
        // source unchanged. A null source dictionary stays null.
        this.id = -1;
        this.commandType = from.commandType;
        if (from.paramDict == null)
        {
            this.paramDict = null;
        }else{
            this.paramDict = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> keyValuePair in from.paramDict)
            {
                this.paramDict.Add(keyValuePair.Key,keyValuePair.Value);
            }
        }

    }

    public string GetParam(string key)
    {
        if (paramDict == null)
            return string.Empty;
        
        if (paramDict.ContainsKey(key))
            return paramDict[key];

        return string.Empty;
    }

    public bool GetParamOrFalse(string key)
    {
        if (paramDict == null)
        {
                return false;
        }
        if (paramDict.ContainsKey(key))
        {
            // A present value must parse as a boolean. "True" and "false" work in any letter case,
            // while "1" or "yes" throw.
            return bool.Parse( paramDict[key]);
        }
        return false;
    }

    public string AddParam(string key, string value)
    {
        if (paramDict == null)
            paramDict = new Dictionary<string, string>();

        // Adds the key or overwrites it, and returns the stored value.
        return paramDict[key] = value;
    }

    public void RemoveParam(string key)
    {
        if (paramDict == null)
            return;
        
        if(paramDict.ContainsKey(key))
            paramDict.Remove(key);
    }

    public override string ToString()
    {
        string result = "(" + id.ToString() + ") " + commandType.ToString() + " : ";
        if (paramDict == null)
            return result;
        
        foreach (KeyValuePair<string,string> keyValPair in paramDict)
        {
            // Newlines are stripped from values, so each command prints on one line.
            result += " k:" + keyValPair.Key + " v:" + keyValPair.Value.Replace("\n",string.Empty);
        }

        return result;
    }

    public List<int> GetRequirementList()
    {
        string reqList = GetParam(ReservedParam.RequirementList.ToString());
        if(!string.IsNullOrEmpty(reqList))
        {
            // For example, "3,7,12" gives [3, 7, 12], while an empty entry such as "3,,7" makes
            // int.Parse throw.
            return reqList.Split(',').Select(int.Parse).ToList();
        }else
        {
            return new List<int>();
        }
    }
}
