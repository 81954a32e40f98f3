/*
 * Runs dialogs. Start loads the dialog collection and the speaker sprite bundle. StartDialog looks
 * up a dialog by id, sorts its speeches by order and hands them one at a time to DialogWindow,
 * chaining each speech to the next through a callback. Subscribers registered with AddDelegate
 * hear dialog start and end, and each speech start and pass.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static com.calnero.core.assetloader.AssetLoaderService;
using FluxCore;
using UnityEngine;
using Zenject;
using Calnero.AssetBundles.ConditionalLoader;

public class DialogManager : SingletonComponent<DialogManager>
{
    [Inject]
    AssetBundleManager _assetBundleManager;
    public DialogCollection Dialogs;

    private AssetBundle _speakerSpriteBundle;

    private const string CollectionPath = "Dialogues";

    private event System.Action<Dialog> OnDialogStarted;
    private event System.Action<Dialog> OnDialogEnded;
    private event System.Action<Speech> OnSpeechPassed;
    private event System.Action<Speech> OnSpeechStarted;

    public IEnumerator Start()
    {
        AssetLoader.ReadCollection<DialogCollection>(CollectionPath, c => Dialogs = c);
        // The bundle request waits until the asset bundle manager reports ready.
        yield return new WaitUntil(_assetBundleManager.IsReady);
        _assetBundleManager.GetAssetBundle("dialog_speaker_sprites", bundle =>
        {
            // On failure the bundle stays null, and GetSpeakerSprite then returns null for every
            // name.
            if (bundle == null)
            {
                LogManager.sendLogErrorEvent("dialog_speaker_sprites is null");
                return;
            }
            _speakerSpriteBundle = bundle;
        }, "DialogManager");

    }

    void StartDialog(Dialog dialog)
    {
        if (OnDialogStarted != null)
            OnDialogStarted(dialog);

        // Dialog end is raised through the end callback handed down to the speech windows, not
        // here.
        ShowSpeechList(dialog.id, dialog.speechs.OrderBy(s => s.order).ToList(), () =>
        {
            if (OnDialogEnded != null)
                OnDialogEnded(dialog);
        });
    }

    public void StartDialog(string id)
    {
        StartDialog(Dialogs.GetDialogById(id));
    }

    private void ShowSpeech(Speech speech, string dialogId, System.Action callback, System.Action endCallback)
    {
        if (OnSpeechStarted != null)
            OnSpeechStarted(speech);
        DialogWindow.Create(speech, dialogId, callback, endCallback);
    }

    private void ShowSpeechList(string id, List<Speech> list, System.Action endCallback)
    {
        // Works on a copy, so the caller's list is left unchanged.
        List<Speech> remainingSpeeches = new List<Speech>();
        remainingSpeeches.AddRange(list);

        // Each speech but the last gets a callback that raises OnSpeechPassed and recurses on the
        // rest; the last gets null. For speeches with order 2, 1, 3, StartDialog sorts them to 1,
        // 2, 3, and only 3 gets the null callback.
        if (remainingSpeeches.Count > 1)
        {
            Speech speech = remainingSpeeches.PopAt(0);
            ShowSpeech(speech, id, () =>
            {
                if (OnSpeechPassed != null)
                    OnSpeechPassed(speech);

                ShowSpeechList(id, remainingSpeeches, endCallback);
            }, endCallback);
        }
        else
            ShowSpeech(remainingSpeeches.PopAt(0), id, null, endCallback);
    }

    public Sprite GetSpeakerSprite(string spriteName)
    {
        if (_speakerSpriteBundle == null)
        {
            return null;
        }
        return _speakerSpriteBundle.LoadAsset<Sprite>(spriteName);
    }


    public void AddDelegate(IDialogSubscriber subscriber)
    {
        // Each call adds the subscriber's four handlers again, so adding twice makes them fire
        // twice; RemoveDelegate with the same subscriber undoes one add.
        OnDialogEnded += subscriber.DialogEnded;
        OnDialogStarted += subscriber.DialogStarted;
        OnSpeechPassed += subscriber.SpeechPassed;
        OnSpeechStarted += subscriber.SpeechStarted;
    }

    public void RemoveDelegate(IDialogSubscriber subscriber)
    {
        OnDialogEnded -= subscriber.DialogEnded;
        OnDialogStarted -= subscriber.DialogStarted;
        OnSpeechPassed -= subscriber.SpeechPassed;
        OnSpeechStarted -= subscriber.SpeechStarted;
    }
}
