/*
 * Serializable record of an episode's id, area id and name.
 */
using System;

[Serializable]
public class EpisodeData {
    public int id;
    public int areaId;
    public string name;
};
