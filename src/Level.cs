/*
 * Level record exchanged with the levels endpoint, plus the envelope types that single and list
 * responses are parsed into.
 */
using Match3.Internal;
using System.Collections.Generic;

public class Level
{
    public int id;
    public int levelNo;
    public string owner;
    public string name;

    public string type;
    public string group;
    public int status;
    public string difficulty;
    public Match3.LevelData data;

    /// <summary>
    /// Parameterless constructor used for deserialization.
    /// </summary>
    public Level()
    { }
    /// <summary>
    /// Sets every field except id, which stays at zero for a new record.
    /// </summary>
    public Level(int levelNo, string owner, string name, string type, string group, int status, string difficulty, Match3.LevelData data)
    {
        this.levelNo = levelNo;
        this.owner = owner;
        this.name = name;
        this.type = type;
        this.group = group;
        this.status = status;
        this.difficulty = difficulty;
        this.data = data;
    }
}

public class LevelResponse : CommonResponse
{
    public Level data;
}

public class LevelListResponse : CommonResponse
{
    public List<Level> data;
}
