/*
 * Animates a check mark appearing: AnimateCheck restarts it from a tiny, transparent state and
 * tweens it back to the scale Awake stored, after the given delay.
 */
using UnityEngine;


public class CheckScript : UIScreenScript 
{

    public GameObject checkFull;
    public GameObject checkEmpty;
    ZTween.Group tweenGroup;
    Vector3 originalSize;

    // Use this for initialization
    public void Awake()
    {
        
        // Read before any AnimateCheck shrinks the object, so it holds the target scale.
        originalSize = checkFull.transform.localScale;
    }

    public void AnimateCheck(float delay)
    {

        checkFull.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        checkFull.GetComponent<UIWidget>().alpha = 0; 

        checkFull.gameObject.SetActive(true);


        // A still-running group is reset before it is replaced.
        if (tweenGroup != null && tweenGroup.IsRunning())
        {
            tweenGroup.Reset();
        }

        tweenGroup = ZTween.CreateGroup(false);
        tweenGroup.ScaleTo(checkFull, originalSize, 0.5f, ZTween.Ease.EaseOutBack, delay, null, null);
        tweenGroup.Custom(checkFull, 1f, 0f, TweenAlphaInit, TweenAlphaUpdate, ZTween.Ease.Linear, delay, null, null);
        tweenGroup.Start();
    }

    

}
