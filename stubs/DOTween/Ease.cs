// Stand-in for the DOTween tweening library (DG.Tweening): the Ease enum.
namespace DG.Tweening
{
    /// <summary>
    /// The easing curves a tween can follow. The standard families are all here, in the library's
    /// order, because serialized fields of this type (StarEase, easeType, yEase1 ...) may name any
    /// of them; Unset means the default ease (OutQuad).
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce
    }
}
