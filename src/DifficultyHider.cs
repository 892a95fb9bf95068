/*
 * Each time it is enabled, it greys out the difficulty label, value and slider and turns off their
 * colliders when the current level is the network level. Otherwise it restores fixed colors and
 * re-enables the colliders.
 */
using UnityEngine;

public class DifficultyHider : MonoBehaviour
{
    public UILabel DifficultyLabel;
    public UILabel DifficultyValueLabel;
    public BoxCollider SliderBoxCollider;
    public UISlicedSprite Background;
    public UISlicedSprite Thumb;
    public BoxCollider ThumbBoxCollider;
    void Awake()
    {
    }

    void OnEnable()
    {
        if (GameContent.Instance.CurrentLevel == Level.Level0_Network)
        {
            DifficultyLabel.color = Color.grey;
            DifficultyValueLabel.color = Color.grey;
            Background.color = Color.grey;
            Thumb.color = Color.grey;
            // With both colliders off, neither the thumb nor the track takes touches, so the
            // difficulty can't be changed.
            ThumbBoxCollider.enabled = false;
            SliderBoxCollider.enabled = false;
        }
        else
        {
            DifficultyLabel.color = new Color(104.0f / 255.0f, 193.0f / 255.0f, 226.0f / 255.0f);
            DifficultyValueLabel.color = new Color(104.0f / 255.0f, 193.0f / 255.0f, 226.0f / 255.0f);
            Background.color = new Color(50.0f / 255.0f, 187.0f / 255.0f, 234.0f / 255.0f);
            Thumb.color = new Color(1, 1, 1);
            ThumbBoxCollider.enabled = true;
            SliderBoxCollider.enabled = true;
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
