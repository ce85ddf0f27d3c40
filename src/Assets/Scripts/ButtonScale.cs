/*
 * Gives a UI element press feedback by tweening the scale of a target transform, which defaults to
 * this object's own transform. The resting scale is captured once; pointer down shrinks toward it
 * multiplied by pressed, while pointer up and exit tween back to it.
 */
using UnityEngine;

using UnityEngine.EventSystems;

public class ButtonScale : MonoBehaviour,
IPointerDownHandler,
IEventSystemHandler,
IPointerUpHandler,
IPointerEnterHandler,
IPointerExitHandler
{
    public Vector3 hover   = new Vector3( 1f, 1f, 1f );
    public Vector3 pressed = new Vector3( 0.95f, 0.95f, 0.95f );
    public float duration = 0.2f;
    public Transform tweenTarget;

    private Vector3 mScale;
    private bool mStarted = false;

    void Start()
    {
        // Guard that lets the handlers call Start early if an event arrives first, without
        // recapturing mScale.
        if( !mStarted )
        {
            mStarted = true;
            if( tweenTarget == null )
            {
                tweenTarget = transform;
            }
            mScale = tweenTarget.localScale;
        }
    }

    public void OnPointerDown( PointerEventData eventData )
    {
        if( enabled )
        {
            if( !mStarted ) Start();
            // Vector3.Scale multiplies per axis: a resting scale of (2, 2, 1) with pressed 0.95
            // targets (1.9, 1.9, 0.95).
            TweenScale.Begin( tweenTarget.gameObject, duration, Vector3.Scale( mScale, pressed ) ).method = UITweener.Method.EaseInOut;
        }
    }

    public void OnPointerUp( PointerEventData eventData )
    {
        if( enabled )
        {
            if( !mStarted ) Start();
            TweenScale.Begin( tweenTarget.gameObject, duration, mScale ).method = UITweener.Method.EaseInOut;
        }
    }

    public void OnPointerEnter( PointerEventData eventData )
    {
        if( enabled )
        {
        }
    }

    public void OnPointerExit( PointerEventData eventData )
    {
        if( enabled )
        {
            if( !mStarted ) Start();
            TweenScale.Begin( tweenTarget.gameObject, duration, mScale ).method = UITweener.Method.EaseInOut;
        }
    }
}
