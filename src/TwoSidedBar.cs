/*
 * Shows which of two sides leads by drawing up to seven arrow sprites on the leading side's meter.
 * Awake builds a hidden row of arrows under each meter. SetBars then turns on a number of them
 * proportional to the gap between the two values, tinted with that side's color. SetBars relies on
 * the arrays that Awake fills.
 */
using UnityEngine;

public class TwoSidedBar : MonoBehaviour
{
    public const string arrowSpriteName = "arrow";
    public const float offset = 16;
    public const int maxArrowSprites = 7;
    // psuedo-normalized number for the maximum difference in stats between the teams
    public const float MAX_FACTOR = .25f;

    public GameObject leftMeter;
    public GameObject rightMeter;
    float leftValue;
    float rightValue;

    public UIAtlas arrowAtlas;
    public UISprite[] leftArrows;
    public UISprite[] rightArrows;

    public void Awake()
    {
        leftArrows = new UISprite[maxArrowSprites];
        rightArrows = new UISprite[maxArrowSprites];
        for (int i = 0; i < maxArrowSprites; i++)
        {
            leftArrows[i] = (AddArrow(leftMeter, i));
            // Passing -i makes AddArrow place the right arrows at positive x (0, 16, 32...),
            // mirroring the left row, which runs toward negative x. The flip turns them to point
            // the other way.
            rightArrows[i] = (AddArrow(rightMeter, -i, true));
        }
    }

    public void SetBars(float left, float right, Color leftColor, Color rightColor, float maxFactor = MAX_FACTOR)
    {
        leftValue = left;
        rightValue = right;

        if(leftMeter != null)
        {
            // The scale is a fraction of the smaller value; if either value is zero the division
            // gives infinity (all arrows on the leading side) or NaN (none).
            float max = Mathf.Min(leftValue, rightValue) * maxFactor;
            // Example with maxFactor 0.25: left 100 and right 90 give max 22.5 and delta 0.44,
            // which scales to 3.1, so three left arrows light. A gap of a quarter of the smaller
            // value or more lights all seven.
            float delta = (leftValue - rightValue) / max;
            int amount = (int)Mathf.Clamp(delta * maxArrowSprites, 0, maxArrowSprites);

            for (int i = 0; i < maxArrowSprites; i++)
            {
                SetArrow(leftArrows[i], i < amount, leftColor);
            }
        }

        if (rightMeter != null)
        {
            float max = Mathf.Min(leftValue, rightValue) * maxFactor;
            // For the trailing side this delta is negative, so clamping to zero hides all of its
            // arrows.
            float delta = (rightValue - leftValue) / max;
            int amount = (int)Mathf.Clamp(delta * maxArrowSprites, 0, maxArrowSprites);

            for (int i = 0; i < maxArrowSprites; i++)
                SetArrow(rightArrows[i], i < amount, rightColor);
        }
    }

    public UISprite AddArrow(GameObject parent, int i, bool flip = false)
    {
        UISprite sprite = NGUITools.AddChild<UISprite>(parent);
        sprite.atlas = arrowAtlas;
        sprite.spriteName = arrowSpriteName;
        sprite.name = "" + i;
        sprite.MakePixelPerfect();

        float xOffset = i * offset;
        sprite.transform.localPosition = new Vector3(-xOffset, 0, 0);
        if (flip)
            sprite.transform.localEulerAngles = new Vector3(0, 0, 180);

        sprite.gameObject.SetActive(false);
        return sprite;
    }

    public UISprite SetArrow(UISprite sprite, bool on, Color teamColor)
    {
        sprite.color = teamColor;
        sprite.gameObject.SetActive(on);
        return sprite;
    }
}
