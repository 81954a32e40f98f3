/// <summary>
/// Told by DialogManager when a story dialog or one of its speeches starts and ends.
/// </summary>
public interface IDialogSubscriber : ISubscriber
{
    void DialogStarted(Dialog dialog);
    void DialogEnded(Dialog dialog);
    void SpeechPassed(Speech speech);
    void SpeechStarted(Speech speech);
}
