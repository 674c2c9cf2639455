/*
 * Base menu that slides its animationRootTr in from, and back out toward, one screen edge using a
 * TweenPosition it creates in Awake. Open plays the tween forward and Close plays it backward. The
 * main UI camera stays disabled from the start of an animated open or close until
 * OnMenuAnimationComplete re-enables it. OnMenuAnimationComplete also flips openState and runs any
 * pending close action.
 */
using System;
using UnityEngine;


public class SDAnimatedMenu : MonoBehaviour
{
    private enum AnimateDirection
    {
        Left,
        Right,
        Up,
        Down
    }

    
    [SerializeField] protected Transform animationRootTr;
    [SerializeField] private UITweener.Method tweenerMethod = UITweener.Method.EaseInOut;
    [SerializeField] private float duration = 0.25f;
    [SerializeField] private AnimateDirection animateDirection;
    [SerializeField] private bool initiallyOpen;

    protected TweenPosition m_tweener;

    protected bool openState;
    protected MainMenu mainMenu;
    private System.Action afterClosingAction;
    

    public virtual void OnReset()
    {
        animationRootTr.localPosition = Vector3.zero;
        openState = initiallyOpen;
        afterClosingAction = null;
    }
    
    protected virtual void Awake()
    {
        // Zeroing the root first makes the resting position the local origin, and
        // EstablishTweenerPositions copies its unchanged axes from it.
        animationRootTr.localPosition = Vector3.zero;

        mainMenu = MonoSingleton<GameMenu>.Instance.mainMenu;

        m_tweener = animationRootTr.gameObject.AddComponent<TweenPosition>();
        m_tweener.method = tweenerMethod;
        m_tweener.duration = duration;
        // The tweener reports completion by sending OnMenuAnimationComplete to this object.
        m_tweener.eventReceiver = gameObject;
        m_tweener.callWhenFinished = "OnMenuAnimationComplete";
        m_tweener.enabled = false;
	
	    openState = initiallyOpen;

	    EstablishTweenerPositions();
    }

    private void EstablishTweenerPositions()
    {
        Vector3 tweenerFrom = Vector3.zero;
        Vector3 tweenerTo = Vector3.zero;

        switch (animateDirection)
        {
            case AnimateDirection.Left:
            case AnimateDirection.Right:
                float width = Screen.width * mainMenu.GetPixelSize();
                width = animateDirection == AnimateDirection.Left ? -width : width;
		        // Left makes the width negative, so the slide runs from x = W to 0 and the menu
		        // enters from the right. Right runs from -W to 0. Up and Down below behave the
		        // same way on y.
		        tweenerFrom = new Vector3(-width, animationRootTr.localPosition.y, animationRootTr.localPosition.z);
		        tweenerTo = new Vector3(tweenerFrom.x + width, animationRootTr.localPosition.y, animationRootTr.localPosition.z);
                break;

            case AnimateDirection.Up:
            case AnimateDirection.Down:
                float height = Screen.height * mainMenu.GetPixelSize();
                height = animateDirection == AnimateDirection.Down ? -height : height;
        		tweenerFrom = new Vector3(animationRootTr.localPosition.x, -height, animationRootTr.localPosition.z);
    		    tweenerTo = new Vector3(animationRootTr.localPosition.x, tweenerFrom.y + height, animationRootTr.localPosition.z);
                break;
        }

        m_tweener.from = tweenerFrom;
        m_tweener.to = tweenerTo;
    }

    public virtual void Open(Action action, bool withAnimation)
    {
        // The action runs before the tween starts, so callers can activate the menu first.
        if (action != null)
            action();

        if (withAnimation)
        {
            MonoSingleton<GameMenu>.Instance.mainUiCamera.enabled = false;
            // Snaps the root to its off-screen start before playing forward.
            animationRootTr.localPosition = m_tweener.from;
            m_tweener.PlayForward();
        }
        else
        {
            // Without animation only the flag changes; the root position is left as it is.
            openState = true;
        }
    }

    public virtual void Close(Action action, bool withAnimation)
    {
        if (withAnimation)
        {
            MonoSingleton<GameMenu>.Instance.mainUiCamera.enabled = false;
            // A second animated Close before the first finishes replaces the stored action.
            afterClosingAction = action;
            m_tweener.PlayBackward();
        }
        else 
        {
            openState = false;
            action();
        }
    }
    
    protected virtual void OnMenuAnimationComplete()
    {
        // Every finished tween flips openState; an open or close without animation sets it, so
        // the flips stay in step.
        openState = !openState;
        if (!openState && afterClosingAction != null)
        {
            afterClosingAction();
            afterClosingAction = null;
        }
        MonoSingleton<GameMenu>.Instance.mainUiCamera.enabled = true;
    }
}
