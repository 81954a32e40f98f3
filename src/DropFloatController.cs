/*
 * Flies a sprite or object along a curved path between two points, where either end can be a
 * transform or a named terminal. Terminals register themselves by type in the static Terminals
 * dictionary on Start and remove themselves on OnDestroy. The type-based overloads therefore work
 * only while a terminal of that type exists; otherwise the lookup throws KeyNotFoundException. The
 * sprite overloads create an image from the FloatSprite prefab at the start point, and every
 * overload ends in the transform-to-transform Play.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DropFloatController
{
	public static Dictionary<DropFloatTerminalType, DropFloatTerminal> Terminals = new Dictionary<DropFloatTerminalType, DropFloatTerminal>();

	private const float DEFAULT_DURATION = 0.5f;

	public static void Play(Transform _startPoint, Transform _endPoint, GameObject _object, float duration = DEFAULT_DURATION, Action<GameObject> _callback = null)
	{
		_object.transform.position = _startPoint.position;
		// The control point starts at the midpoint, then x moves halfway back toward the start and
		// y moves halfway toward the end. From (0,0) to (100,100), the midpoint (50,50) becomes
		// (25,75), so the path bows.
		Vector3 mediumPos = (_startPoint.position + _endPoint.position) / 2;
		mediumPos.x = (mediumPos.x + _startPoint.position.x) / 2;
		mediumPos.y = (mediumPos.y + _endPoint.position.y) / 2;
		// The object is placed at the start position first, then moved under the canvas that holds
		// the start point.
		_object.transform.parent = _startPoint.gameObject.GetComponentInParent<Canvas>().transform;
		// The moved object is not destroyed here; the callback receives it when the tween
		// completes.
		_object.transform.DOPath(new Vector3[] { _startPoint.position, mediumPos, _endPoint.position }, duration, PathType.CatmullRom).OnComplete(() => {
			if (_callback != null)
				_callback(_object);
		});
	}

	private static UnityEngine.UI.Image _CachedImage;

	public static void Play(Transform _startPoint, DropFloatTerminalType _endPoint, GameObject _object, float duration = DEFAULT_DURATION, Action<GameObject> _callback = null)
	{
		Play(_startPoint, Terminals[_endPoint].transform, _object, duration, _callback);
	}

	public static void Play(Transform _startPoint, DropFloatTerminalType _endPoint, Sprite _sprite, float duration = DEFAULT_DURATION, Action<GameObject> _callback = null)
	{		
		Play(_startPoint, _endPoint, GetDefaultObject(_sprite, _startPoint), duration, _callback);
	}

	public static void Play(DropFloatTerminalType _startPoint, Transform _endPoint, GameObject _object, float duration = DEFAULT_DURATION, Action<GameObject> _callback = null)
	{
		Play(Terminals[_startPoint].transform, _endPoint, _object, duration, _callback);
	}

	public static void Play(DropFloatTerminalType _startPoint, Transform _endPoint, Sprite _sprite, float duration = DEFAULT_DURATION, Action<GameObject> _callback = null)
	{
		Play(_startPoint, _endPoint, GetDefaultObject(_sprite, Terminals[_startPoint].transform), duration, _callback);
	}

	public static GameObject GetDefaultObject(Sprite _sprite, DropFloatTerminalType _startPoint)
	{		
		return GetDefaultObject(_sprite, Terminals[_startPoint].transform);
	}

	private static GameObject GetDefaultObject(Sprite _sprite, Transform _startPoint)
	{
		// The prefab is loaded on the first call and reused after that.
		if (_CachedImage == null)
			_CachedImage = Resources.Load<Image>("FloatSprite");

		Image image = GameObject.Instantiate<Image>(_CachedImage, _startPoint);
		image.sprite = _sprite;

		return image.gameObject;
	}
}

[DisallowMultipleComponent]
public class DropFloatTerminal : MonoBehaviour
{
	public DropFloatTerminalType Type;

	private void Start()
	{
		// Dictionary.Add throws if a terminal with the same Type is already registered.
		DropFloatController.Terminals.Add(Type, this);
	}

	private void OnDestroy()
	{
		DropFloatController.Terminals.Remove(Type);
	}
}
