/*
 * Shows the image while QuestManager reports any new quest ids and hides it otherwise. Start
 * checks once, then registers with QuestManager so that later QuestRefreshed calls update the
 * icon. OnDestroy removes the registration.
 */
using com.calnero.IAP;
using com.calnero.quests;
using FluxCore;
using UnityEngine;
using UnityEngine.UI;

public class NewQuestIcon : MonoBehaviour, IQuestSubscriber
{
    public Image image;

    void Start()
    {
        // Passing null is harmless because QuestRefreshed ignores its argument and only counts the
        // new quest ids.
        QuestRefreshed(null);
        Subscribe();
    }

    void OnDestroy()
    {
        CancelSubscription();
    }

    public void CancelSubscription()
    {
        SingletonComponent<QuestManager>.Instance.RemoveDelegate(this);
    }

    public void QuestRefreshed(ActiveQuest quest)
    {
        if (SingletonComponent<QuestManager>.Instance.GetNewQuestIds().Count > 0)
        {
            image.gameObject.SetActive(true);
        }
        else
        {
            image.gameObject.SetActive(false);
        }
    }

    public void Subscribe()
    {
        SingletonComponent<QuestManager>.Instance.AddDelegate(this);
    }
}
