/*
 * Animates a mirror panel in and out, cross-fading a fake mirror and making splashes along a
 * border. Show activates the object, plays the position tween forward and fades the fake mirror
 * out. Hide plays the tween back, re-enables the fake mirror and fades it in. Update advances the
 * fade each frame and, once after each Show, bursts splashes when the panel rises past a height.
 * The tween finish handler deactivates the object after a reverse play.
 */
using System;
using UnityEngine;

public class StoreMirror : MonoBehaviour
{
    //CONFIGURABLE PROPERTIES:
    private const float FADE_OUT_BORDER_Y = -0.5f;
    /// <summary>
    /// Alpha units per second, so a full fade from 0 to 1 takes about 0.67 s.
    /// </summary>
    private const float FADING_SPEED = 1.5f;
    private const int SPLASHES_NUMBER = 10;
    private const float MOVING_UP_SPLASH_BORDER_Y = -0.28f;

    public Renderer fakeMirrorRenderer;

    private float fakeMirrorAlpha;
    private EFadingMode fadingMode;

    public TweenPosition tweenPosition;

    private bool topBorderSplashesBlocked;

    //Transform uses for calculation local positions of random splashes:
    public Transform borderTransform;
    public Transform m_transform;

    private enum EFadingMode
    {
        None,
        In,
        Out,
    }

    private void Awake()
    {
        // Fades start from the material's current alpha.
        fakeMirrorAlpha = fakeMirrorRenderer.material.color.a;
    }

    private void Update()
    {

        if (fadingMode != EFadingMode.None)
        {
            if (fadingMode == EFadingMode.In)
            {
                // Alpha can pass 1 on the last step; the next frame clamps it to 1 and ends the
                // fade.
                if (fakeMirrorAlpha < 1)
                {
                    fakeMirrorAlpha += FADING_SPEED * Time.deltaTime;
                }
                else
                {
                    fakeMirrorAlpha = 1f;
                    fadingMode = EFadingMode.None;
                }
            }
            else if((m_transform.position.y > FADE_OUT_BORDER_Y) && (fadingMode == EFadingMode.Out)) 
            {
                if (fakeMirrorAlpha > 0)
                {
                    fakeMirrorAlpha -= FADING_SPEED * Time.deltaTime;
                }
                else
                {
                    fakeMirrorAlpha = 0;
                    // Once fully transparent the fake mirror is deactivated; Hide turns it back
                    // on.
                    SetFakeMirrorActive(false);
                    fadingMode = EFadingMode.None;
                }
            
            }
            ChangeFakeMirrorAlpha(fakeMirrorAlpha);
        }

        // Fires SPLASHES_NUMBER splashes once when the rising panel crosses
        // MOVING_UP_SPLASH_BORDER_Y. The flag stays set until the next Show.
        if (topBorderSplashesBlocked == false)
        {
            if (m_transform.position.y > MOVING_UP_SPLASH_BORDER_Y)
            {
                topBorderSplashesBlocked = true;
                for (int i = 0; i < SPLASHES_NUMBER; i++)
                {
                    AddRandomSplash();
                }
            }
        }
    }


    public void Show()
    {
        SetActive(true);
        tweenPosition.Play(true);
        fadingMode = EFadingMode.Out;
        topBorderSplashesBlocked = false;
    }

    public void Hide()
    {
        tweenPosition.Play(false);
        SetFakeMirrorActive(true);
        fadingMode = EFadingMode.In;
        for (int i = 0; i < SPLASHES_NUMBER; i++)
        {
            AddRandomSplash();
        }
    }

    private void OnTweenPositionFinished()
    {
        if (tweenPosition.direction == AnimationOrTween.Direction.Reverse)
        {
            SetActive(false);
        }
    }

    private void SetActive(bool state)
    {
        // Skips the recursive activation when the object is already in the wanted state.
        if (this.gameObject.active != state)
        {
            this.gameObject.SetActiveRecursively(state);
        }
    }

    private void ChangeFakeMirrorAlpha(float alpha)
    {
        Color color = fakeMirrorRenderer.material.color;
        color.a = alpha;
        fakeMirrorRenderer.material.color = color;
    }

    private void SetFakeMirrorActive(bool state)
    {
        if (fakeMirrorRenderer.gameObject.active != state)
        {
            fakeMirrorRenderer.gameObject.SetActiveRecursively(state);
        }
    }


    private void AddRandomSplash()
    {
        // Picks a point between -1 and 1 on the border's local x axis, converts it to world space
        // and sets y to 0. Small and big splashes are chosen with equal odds, and both scare fish.
        float randomX = UnityEngine.Random.Range(-1f, 1f);
        Vector3 inWorldPosition = borderTransform.TransformPoint(randomX, 0, 0);
        inWorldPosition.y = 0;
        if (UnityEngine.Random.value > 0.5f)
        {
            Water.Instance.Splash(inWorldPosition);
            FishSpawner.Instance.ScareFishesFrom(inWorldPosition, false);
        }
        else
        {
            Water.Instance.BigSplash(inWorldPosition);
            FishSpawner.Instance.ScareFishesFrom(inWorldPosition, false);
        }
    }

}
