/// <summary>
/// Where a speaker stands in a dialog: the left sides are numbered up to 15, the right sides from
/// 30, where speakers are drawn mirrored.
/// </summary>
public enum Side
{
    Left = 10,
    Leftin = 15,
    Rightin = 30,
    Right = 35
}
