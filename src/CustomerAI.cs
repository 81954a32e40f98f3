using System;
using UnityEngine;
using Zenject;

/// <summary>
/// A customer's visit: walks to its seat and sits until its group leaves, then walks out and is
/// removed. Sitting customers play the random sit variations of the sit state.
/// </summary>
public class CustomerAI : CharacterAI
{
    [Inject]
    private CharacterManager characterManager;

    public bool IsSeated { get; private set; }

    /// <summary>
    /// The seat is reserved at once, so no one else takes it while the customer walks there.
    /// </summary>
    public void GoToSeat(MapLocatorGroupComponent seat)
    {
        SetCurrentLocator(seat);
        Character.MoveTo(seat.GetMoveLocation(), (character, arrived) =>
        {
            ItemSitMapLocator sitLocator = seat.GetSitLocator();
            Character.Sit(sitLocator.transform.position, sitLocator.transform.eulerAngles, () => IsSeated = true);
        });
    }

    /// <summary>
    /// Stands up at the pre-sit spot, frees the seat and walks to the exit.
    /// </summary>
    public void Leave(Transform exit)
    {
        IsSeated = false;
        Character.Stand(GetCurrentLocator().GetPreSitLocator().transform.position);
        RemoveCurrentLocator();
        Character.MoveTo(exit, (character, arrived) => characterManager.DestroyCharacter(name));
    }
}
