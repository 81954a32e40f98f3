/*
 * Swaps an Image's sprite at Awake to the hard-level sprite when the current level is a hard
 * Master level. The level comes from LevelManager in the match-3 scene and from MockScoreManager
 * elsewhere.
 */
using FluxCore;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Match3;

[RequireComponent(typeof(Image))]
public class LevelDifficultyImageChanger : MonoBehaviour
{
    public Image image;
    public Sprite normalLevelSprite;
    public Sprite hardLevelSprite;
    private void OnValidate()
    {
        // In the editor, this caches the component and records its current sprite as the normal
        // sprite. Any sprite assigned to the Image later becomes the new normal sprite.
        if (GetComponent<Image>() != null)
        {
            image = GetComponent<Image>();
            normalLevelSprite = image.sprite;
        }
    }
    void Awake()
    {
        // Outside the match-3 scene, the level to check comes from MockScoreManager instead.
        if (SceneManager.GetActiveScene().name == "Match3Scene")
        {
            if (SingletonComponent<LevelManager>.Instance.IsHardLevel(SingletonComponent<LevelManager>.Instance.currentLevelNo, LevelType.Master))
            {
                image.sprite = hardLevelSprite;
            }
            else
            {
                image.sprite = normalLevelSprite;
            }
        }
        else
        {
            if (SingletonComponent<LevelManager>.Instance.IsHardLevel(SingletonComponent<MockScoreManager>.Instance.GetLevel(), LevelType.Master))
            {
                image.sprite = hardLevelSprite;
            }
            else
            {
                image.sprite = normalLevelSprite;
            }
        }

    }
}
