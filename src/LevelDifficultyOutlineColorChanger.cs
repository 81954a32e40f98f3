/*
 * At Awake, sets an Outline's effect colour to the hard or normal colour, using the same level
 * lookup per scene as the sprite changer.
 */
using FluxCore;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Match3;

[RequireComponent(typeof(Outline))]
public class LevelDifficultyOutlineColorChanger : MonoBehaviour {
  public Outline outline;
  public Color normalLevelColor;
  public Color hardLevelColor;

  private void OnValidate() {
    if(GetComponent<Outline>() != null)
    {
      outline = GetComponent<Outline>();
      // The outline's current colour becomes the normal colour each time the component is
      // validated.
      normalLevelColor = outline.effectColor;
    }
  }
  void Awake() {
    if(SceneManager.GetActiveScene().name == "Match3Scene") {
      if (SingletonComponent<LevelManager>.Instance.IsHardLevel(SingletonComponent<LevelManager>.Instance.currentLevelNo, LevelType.Master)) {
        outline.effectColor = hardLevelColor;
      } else {
        outline.effectColor = normalLevelColor;
      }
    } else {
      if (SingletonComponent<LevelManager>.Instance.IsHardLevel(SingletonComponent<MockScoreManager>.Instance.GetLevel(), LevelType.Master)) {
        outline.effectColor = hardLevelColor;
      } else {
        outline.effectColor = normalLevelColor;
      }
    }
  }
}
