/*
 * Drives a needle and a radial fill from one value in the range 0 to 1. SetData either applies the
 * value at once or tweens to it with ZTween. The tween's init callback reads the current fill, and
 * its update callback passes each eased value through SetValue. When wobble is asked for, each
 * finished tween's completion callback starts another small tween around the target, and this
 * repeats until StopWobble clears the flag. SetValue is the one place that writes rotation, fill
 * and colour, so both paths stay in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialMeter : MonoBehaviour
{
    public UISprite fillMeter;
    public Transform dialPivot;
    public List<Color> colors;

    public ZTween.Ease easeType = ZTween.Ease.EaseInQuad;
    private float m_animDuration = 0.3f;
    public float m_fillTarget;
    private bool m_wobble;

    private void Awake()
    {
        SetValue(0.0f);
    }

    public void SetData(float fillTarget, bool animate = false, bool wobble = false)
    {
        m_fillTarget = Mathf.Clamp(fillTarget, 0f, 1f);

        if (!animate)
        {
            // The raw value is passed on here, which is harmless because SetValue clamps it again.
            SetValue(fillTarget);
        }
        else
        {
            m_wobble = wobble;
            ZTween.Custom(gameObject, m_fillTarget, m_animDuration, TweenInit, TweenUpdate, easeType, 0.0f, Wobble);
        }
    }

    private object TweenInit(GameObject go, object to)
    {
        return fillMeter.fillAmount;
    }

    private void TweenUpdate(GameObject go, object from, object to, ZTween.EaseFunction ease, float ratio)
    {
        float fromFloat = (float)from;
        float toFloat = (float)to;

        float value = ease(fromFloat, toFloat, ratio);
        SetValue(value);
    }

    private void Wobble(object param)
    {
        if (m_wobble)
        {
            // This field keeps the new easing, so later animated SetData calls on this meter also
            // use the single bounce.
            easeType = ZTween.Ease.EaseSingleBounce;

            // The next tween moves back across the target by up to 0.06, and its duration is 2.5
            // times that range. For example, a range of 0.04 gives a 0.1 second tween. Passing
            // Wobble as the completion callback again keeps the loop going.
            float wobbleRange = UnityEngine.Random.Range (0, 0.06f);
            if(fillMeter.fillAmount > m_fillTarget)
            {
                ZTween.Custom(gameObject, fillMeter.fillAmount - wobbleRange, wobbleRange * 2.5f, TweenInit, TweenUpdate, easeType, 0.0f, Wobble);
            }
            else
            {
                ZTween.Custom(gameObject, fillMeter.fillAmount + wobbleRange, wobbleRange * 2.5f, TweenInit, TweenUpdate, easeType, 0.0f, Wobble);
            }
        }
    }

    public void SetValue(float fillAmount)
    {
        fillAmount = Mathf.Clamp(fillAmount, 0f, 1f);

	    // The needle angle maps 0 to 90 degrees, 0.5 to 0 degrees and 1 to -90 degrees, so it
	    // sweeps a half circle as the fill rises.
	    dialPivot.localEulerAngles = new Vector3(0f,0f,fillAmount * -180f + 90f);
        fillMeter.fillAmount = fillAmount;

        // With an empty colour list, the sprite keeps its current colour.
        if (colors.Count > 0)
        {
            fillMeter.color = UIScreenScript.LerpColorList(colors, fillAmount);
        }
    }

    public void StopWobble()
    {
        m_wobble = false;
    }

}
