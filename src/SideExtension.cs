/*
 * Maps a Side to a horizontal anchor fraction: both left sides give 0.1, both right sides give
 * 0.9, and any other side keeps the centre value 0.5.
 */
using UnityEngine;

public static class SideExtension
{
    public static float GetAnchorX(this Side _side)
    {
        float anchorPosX = 0.5f;

        switch (_side)
        {
            case Side.Left:
                anchorPosX = 0.1f;
                break;
            case Side.Leftin:
                anchorPosX = 0.1f;
                break;
            case Side.Rightin:
                anchorPosX = 0.9f;
                break;
            case Side.Right:
                anchorPosX = 0.9f;
                break;
        }
        return anchorPosX;
    }
}
