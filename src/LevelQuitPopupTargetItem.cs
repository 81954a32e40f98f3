/*
 * Shows one target with a mark for complete or not complete, and keeps the item's z position at 0.
 */
using Match3;
using UnityEngine;
using UnityEngine.UI;

public class LevelQuitPopupTargetItem : MonoBehaviour
{
	public Image completeIcon;
	public Image notCompleteIcon;
	
	public TargetItemViewUI targetView;
	
	public void Init(TargetModel target)
	{
		targetView.SetDropType(target);
		
		// Exactly one of the two icons is active; a target whose current value equals its goal
		// counts as complete.
		completeIcon.gameObject.SetActive(target.current >= target.goal);
		notCompleteIcon.gameObject.SetActive(target.current < target.goal);
	}
	
	private void Update()
	{
		// Resets z to 0 every frame and leaves x and y untouched.
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);
	}
}
