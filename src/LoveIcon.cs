/*
 * Heart icon, created from Resources under a given parent, that pulses without end. Each cycle
 * scales it to 0.8 and then down to 0.1, half a second each, and waits for both tweens to finish
 * before starting the next.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using FluxCore;

public class LoveIcon : MonoBehaviour
{
	const string _ResourcePath = "Dialog/Love";

	public static GameObject Create(Transform parent)
	{
		return Instantiate(Resources.Load<LoveIcon>(_ResourcePath), parent).gameObject;
	}

	#region Monobehaviour
	void Start()
	{
		StartCoroutine(pump());
	}
	#endregion

	#region Core
	IEnumerator pump()
	{
		while(true)
		{
			bool startPump = false;
			transform.DOScale(0.8f, 0.5f).OnComplete(delegate {
				transform.DOScale(0.1f, 0.5f).OnComplete(delegate {
					startPump = true;
				});
			});

			yield return new WaitUntil(() => startPump);
		}
	}
	#endregion
}
