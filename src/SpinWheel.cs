using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The daily wheel: slice i sits i slices counter-clockwise from the pointer at the top, so the
/// wheel turns clockwise until the chosen slice is under the pointer.
/// </summary>
public class SpinWheel : MonoBehaviour
{
    [SerializeField] private Transform Wheel;
    [SerializeField] private int SliceCount = 8;
    [SerializeField] private float Duration = 5f;

    /// <summary>
    /// Turns the wheel from its rest position by the given full turns, then on to the slice, off
    /// its centre by extraDegrees, slowing down to a stop; done runs when it stops.
    /// </summary>
    public void Spin(int fullTurns, int slice, int extraDegrees, Action done)
    {
        float angle = fullTurns * 360f + slice * 360f / SliceCount + extraDegrees;
        Wheel.localEulerAngles = Vector3.zero;
        Wheel.DORotate(new Vector3(0f, 0f, -angle), Duration, RotateMode.FastBeyond360)
            .SetEase(Ease.OutQuart)
            .OnComplete(() => done());
    }
}
