/*
 * At Awake, colours a Text with the hard or normal colour, choosing the level source by the active
 * scene.
 */
using FluxCore;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Match3;


[RequireComponent(typeof(Text))]
public class LevelDifficultyTextColorChanger : MonoBehaviour {
  public Text text;
  public Color normalLevelColor;
  public Color hardLevelColor;

  private void OnValidate() {
    if(GetComponent<Text>() != null)
    {
      text = GetComponent<Text>();
      // The text's current colour is saved as the normal colour whenever the component is
      // validated.
      normalLevelColor = text.color;
    }
  }
  void Awake() {
    if(SceneManager.GetActiveScene().name == "Match3Scene") {
      if (SingletonComponent<LevelManager>.Instance.IsHardLevel(SingletonComponent<LevelManager>.Instance.currentLevelNo, LevelType.Master)) {
        text.color = hardLevelColor;
      } else {
        text.color = normalLevelColor;
      }
    } else {
      if (SingletonComponent<LevelManager>.Instance.IsHardLevel(SingletonComponent<MockScoreManager>.Instance.GetLevel(), LevelType.Master)) {
        text.color = hardLevelColor;
      } else {
        text.color = normalLevelColor;
      }
    }
  }
}
