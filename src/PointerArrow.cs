/*
 * Spawns a bouncing arrow under a target RectTransform. AddArrow loads the prefab once into a
 * static cache, places the arrow 50 units past the target's top edge for Down or below its bottom
 * edge for Up, and computes the bounce end point. Start, which runs after AddArrow has set
 * targetY, starts an endless linear yoyo tween between the two positions.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PointerArrow : MonoBehaviour
{
    public enum Direction
    {
        Up = 1,
        Down = 2
    }

    public Image image;

    private float startingY;
    private float targetY;

    private Direction direction;
    private int distance;
    private const float duration = .5f;
    private const float buffDistance = 50f;
    private static PointerArrow prefab;
    private const string prefabPath = "Prefabs/MainUI/PointerArrow/PointerArrow";

    void Start()
    {
        bounce();
    }

    private void bounce()
    {
        image.rectTransform.DOAnchorPosY(targetY, duration).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }

    public static PointerArrow AddArrow(RectTransform target, Direction _direction, int _distance = 25)
    {
        if (prefab == null)
        {
            prefab = Resources.Load<PointerArrow>(prefabPath);
        }

        var arrow = Instantiate(prefab, target.transform);
        arrow.direction = _direction;

        // For Down with a target rect yMax of 40 and the default distance of 25, startingY is 90
        // and targetY is 115. For Up with a yMin of -40, they are -90 and -115, so the arrow
        // bounces away from the target and back.
        arrow.startingY = _direction == Direction.Down ? target.rect.yMax + buffDistance : target.rect.yMin - buffDistance;
        arrow.targetY = arrow.startingY + (_direction == Direction.Down ? _distance : -_distance);

        arrow.image.rectTransform.SetAnchoredPositionY(arrow.startingY);

        if (_direction == Direction.Up)
        {
            // Flips the image about the x axis so that an Up arrow faces the opposite way from the
            // prefab's default.
            arrow.image.transform.Rotate(180f, 0f, 0f);
        }

        return arrow;
    }
}
