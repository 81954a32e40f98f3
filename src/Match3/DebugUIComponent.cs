/*
 * Debug overlay refreshed each frame with AnimationTracker's registered-animation count, its max
 * count and DOTween's count of playing tweens. Pressing A logs every registered animation key as a
 * warning, showing which keys the tracker still holds. The two button handlers ask LevelManager
 * for a random new level or a reset of the current one.
 */
using DG.Tweening;

using SyviTec;

using UnityEngine;
using UnityEngine.UI;

namespace Match3
{
    public class DebugUIComponent : MonoBehaviour
    {
        public Text debugText;
        public Text maxAnimationCountText;
        public Text doTweenCountText;


        private void Update()
        {
            debugText.text = AnimationTracker.Instance.GetRegisteredAnimaitonCount().ToString();
            maxAnimationCountText.text = "Max: " + AnimationTracker.Instance.GetMaxCount().ToString();
            doTweenCountText.text = DOTween.TotalPlayingTweens().ToString();

            if (Input.GetKeyDown(KeyCode.A))
            {
                foreach (var animationKey in AnimationTracker.Instance.registeredAnimations.Keys)
                {
                    Debug.LogWarning(animationKey);
                }
            }

        }


        private void OnEnable()
        {
        }

        public void NewBoardButton()
        {
            LevelManager.Instance.GenerateRandomLevel();
        }

        public void ResetButton()
        {
            LevelManager.Instance.ResetCurrentLevel();
        }
    }
}
