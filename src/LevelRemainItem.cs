/*
 * Shows either a success or a fail icon for one level goal.
 */
using Match3;
using UnityEngine;

public class LevelRemainItem : MonoBehaviour
{
  public GameObject successIcon;
  public GameObject failIcon;

  public void Init(TargetModel targetModel)
  {
    // Exactly one icon is shown; for example, current 5 with goal 5 counts as success.
    successIcon.SetActive(targetModel.current >= targetModel.goal);
    failIcon.SetActive(targetModel.current < targetModel.goal);
  }
}
