/*
 * Shows one reward as a sprite with optional label text, empty by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinRewardItem : MonoBehaviour
{
    [SerializeField] private Image Image;
    [SerializeField] private Text Text;

    public void Init(Sprite sprite, string text = "")
    {
        Image.sprite = sprite;
        Text.text = text;
    }
}
