/*
 * A named, ordered list of command data, plus the collection that wraps every group for JSON
 * loading and saving.
 */
using System.Collections.Generic;

public class TaskCommandGroupData
{
    //Data format
    public string name;
    public List<TaskCommandData> commandDataList = new List<TaskCommandData>();

    public string ToString()
    {
        return "Task Group name: " + name;
    }
}


public class TaskCommandGroupDataCollection
{
    public List<TaskCommandGroupData> taskCommandGroupList = new List<TaskCommandGroupData>();
}
