/// <summary>
/// One interaction sent by ItemInteractionManager.interactionSignal: the register of the touched
/// item and the touched visual.
/// </summary>
public class ItemInteractionData
{
    public InteractionItemRegister itemRegister;
    public IItemVisualBase item;
}
