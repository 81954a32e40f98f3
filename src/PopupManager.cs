using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

/// <summary>
/// Shows popups from their views (Prefabs/Popups/&lt;type name&gt;) on its own canvas, injected by
/// the active scene's container, with PopupManager and Data set before their Start. While a queue
/// lock is held (a cutscene plays), popups shown without data wait hidden and appear in order when
/// the last lock is removed; a popup shown with its data (as the cutscene steps show theirs) opens
/// at once. The back key reaches the popup on top. Show and hide do not wait for the popups' animation
/// callbacks, which some popups never call.
/// </summary>
public class PopupManager : MonoBehaviour
{
    private const string PopupViewPath = "Prefabs/Popups/";

    private readonly List<BasePopup> _openPopups = new List<BasePopup>();
    private readonly List<BasePopup> _queuedPopups = new List<BasePopup>();
    private readonly HashSet<string> _queueLocks = new HashSet<string>();
    private Transform _defaultCanvas;

    /// <summary>Where popups go: the container on the popup canvas.</summary>
    public Transform DefaultCanvas
    {
        get
        {
            if (_defaultCanvas == null)
            {
                var canvas = new GameObject("PopupCanvas", typeof(RectTransform), typeof(Canvas));
                canvas.transform.SetParent(transform, false);
                canvas.GetComponent<Canvas>().sortingOrder = 100;
                var popups = new GameObject("Popups", typeof(RectTransform));
                popups.transform.SetParent(canvas.transform, false);
                _defaultCanvas = popups.transform;
            }
            return _defaultCanvas;
        }
    }

    /// <summary>The popup of the type that is already open, or else a new one.</summary>
    public T Show<T>() where T : BasePopup
    {
        T popup = GetActivePopup<T>();
        return popup != null ? popup : Show<T>(new PopupData(typeof(T).Name), _queueLocks.Count > 0);
    }

    public T Show<T>(PopupData data) where T : BasePopup
    {
        return Show<T>(data, false);
    }

    private T Show<T>(PopupData data, bool queued) where T : BasePopup
    {
        var view = Resources.Load<GameObject>(PopupViewPath + typeof(T).Name);
        var parent = data.parent != null ? data.parent : DefaultCanvas;
        if (queued)
        {
            view.SetActive(false);
        }
        GameObject go = Instantiate(view, parent);
        view.SetActive(true);
        go.name = typeof(T).Name;
        GetContainer().InjectGameObject(go);
        var popup = go.GetComponent<T>();
        popup.PopupManager = this;
        popup.Data = data;
        if (queued)
        {
            _queuedPopups.Add(popup);
        }
        else
        {
            Open(popup);
        }
        return popup;
    }

    private void Open(BasePopup popup)
    {
        popup.gameObject.SetActive(true);
        popup.transform.SetAsLastSibling();
        _openPopups.Add(popup);
        popup.PlayShowAnimation();
    }

    /// <summary>The active scene's container, where the popups' services are bound.</summary>
    private static DiContainer GetContainer()
    {
        Scene active = SceneManager.GetActiveScene();
        SceneContext context = FindObjectsOfType<SceneContext>().FirstOrDefault(c => c.gameObject.scene == active);
        return context != null ? context.Container : ProjectContext.Instance.Container;
    }

    public void Hide<T>() where T : BasePopup
    {
        T popup = GetActivePopup<T>();
        if (popup != null)
        {
            Hide(popup);
        }
    }

    public void Hide(BasePopup popup)
    {
        if (!_openPopups.Remove(popup) && !_queuedPopups.Remove(popup))
        {
            return;
        }
        popup.PlayHideAnimation();
        popup.OnClose();
        Destroy(popup.gameObject);
        if (popup.Data.callback != null)
        {
            popup.Data.callback();
        }
    }

    public bool IsOpen<T>() where T : BasePopup
    {
        return GetActivePopup<T>() != null;
    }

    public T GetActivePopup<T>() where T : BasePopup
    {
        return _openPopups.OfType<T>().LastOrDefault(p => p != null);
    }

    public void AddQueueLock(string key)
    {
        _queueLocks.Add(key);
    }

    public void RemoveQueueLock(string key)
    {
        _queueLocks.Remove(key);
        while (_queueLocks.Count == 0 && _queuedPopups.Count > 0)
        {
            BasePopup popup = _queuedPopups[0];
            _queuedPopups.RemoveAt(0);
            if (popup != null)
            {
                Open(popup);
            }
        }
    }

    private void Update()
    {
        _openPopups.RemoveAll(p => p == null);
        if (Input.GetKeyDown(KeyCode.Escape) && _openPopups.Count > 0)
        {
            _openPopups[_openPopups.Count - 1].OnEscapePressed();
        }
    }
}
