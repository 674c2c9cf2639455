/*
 * Drives a full-screen wipe made of a scaling plane and a moving plane. It opens the menu into the
 * game and closes or reopens play around pauses, restarts and the save-me countdown. tweenScale
 * opens or closes the plane and tweenPosition slides it. Their completion callbacks, first
 * OnCompleteInMenu and then OnCompleteInGame, switch the plane to the colored material and decide
 * whether to reload or restart. During a slow save-me close, a coroutine waits and then fades the
 * colored material's color and alpha. ResetWipeEffect restores that material before each close.
 */
using UnityEngine;
using System.Collections;

public class WipeEffect : MonoSingleton<WipeEffect> 
{
    private const float WIPE_FAST_DURATION = 0.6f;
    private const float WIPE_Y_POSITION_FROM_TOP_PERCENTS = 33f;
    private const float WIPE_COLOR_STAY = 1f;
    private const float WIPE_COLOR_CHANGE_FADEIN_DURATION = 2f;
    private const float WIPE_WATER_FADEIN_DURATION = 3f;
    private readonly Color WIPE_COLOR_START = new Color(0f / 255f, 135f / 255f, 230f / 255f, 1f);
    private readonly Color WIPE_COLOR_END = new Color(0f / 255f, 0f / 255f, 48f / 255, 1f);
    
    private UnityEngine.Vector3 m_targetPos_inBigCrocCase;
    private UnityEngine.Vector3 m_targetPos_inObstacleCase;
    private Vector3 m_startPos;

    [SerializeField]
    private TweenScale tweenScale;
    [SerializeField]
    private TweenPosition tweenPosition;   
    
    [SerializeField]
    private GameObject totalWipePlane;

    [SerializeField]
    private Material wipeMaterialTextured;
    [SerializeField]
    private Material wipeMaterialColored;
    [SerializeField]
    private Texture2D startingTexture_1_50;
    [SerializeField]
    private Texture2D startingTexture_1_78;
    [SerializeField]
    private Texture2D startingTexture_1_33;

    public override void Init()
    {
        base.Init();
        totalWipePlane.active = true;
        //cash start pos to be able to restore it - to have the wipe effect going the same way every restart
        m_startPos = tweenPosition.transform.localPosition;

        // Only screen heights 1024 and 1136 get a plane scale set here, with the tween's end value
        // set to match. Any other height keeps the scale set in the scene.
        switch (Screen.height)
        {
            case 1024: //CameraRatio 1.33
                tweenScale.cachedTransform.localScale = new Vector3(42f, 1f, 42f);
                tweenScale.to = tweenScale.cachedTransform.localScale;
                break;

            case 1136: //CameraRatio 1.78
                tweenScale.cachedTransform.localScale = new Vector3(43f, 1f, 43f);
                tweenScale.to = tweenScale.cachedTransform.localScale;
                break;
        }

        SetupStartingTexture();
    }

    void Start()
    {
        float rootHeight = UIRoot.list[0].activeHeight;
        m_targetPos_inBigCrocCase = tweenPosition.to;
        // The target y is a third of the way down from the top. With an active height of 768, 384
        // - 7.68 * 33 = 130.56, which rounds to 131. The first UIRoot in the list is read, so one
        // must exist by Start.
        m_targetPos_inBigCrocCase.y = Mathf.Round(rootHeight / 2f - (rootHeight / 100f) * WIPE_Y_POSITION_FROM_TOP_PERCENTS);

        // Both targets are the same point, so bigCrocCase does not change where the plane moves.
        m_targetPos_inObstacleCase = m_targetPos_inBigCrocCase;
    }

    #region Start effect setup
    private void SetupStartingTexture()
    {
        // This only checks that every material and texture field is assigned and throws
        // ApplicationException if any is missing, so a missing reference fails in Init.
        if (wipeMaterialTextured == null || wipeMaterialColored == null || startingTexture_1_50 == null || startingTexture_1_78 == null 
            || startingTexture_1_33 == null)
        { 
            throw new System.ApplicationException("Something is null in WipeEffect");     
        }        
    }

    #endregion

    public void OpenForMainScreen()
    {
        //main screen effect (forward dir)

        tweenScale.gameObject.SetActiveRecursively(true);
        totalWipePlane.active = false;

        tweenScale.duration = WIPE_FAST_DURATION;
        tweenScale.method = UITweener.Method.EaseIn;
        // The callback is the method named here. OnCompleteInMenu switches it to OnCompleteInGame,
        // so this main-screen open runs its own handler once before the in-game handler takes
        // over.
        tweenScale.callWhenFinished = "OnCompleteInMenu";
        tweenScale.Play(true);

        //moving out
        tweenPosition.enabled = false;
        tweenPosition.transform.localPosition = m_startPos;
    }

    //Unpauze, Restart
    public void OpenOrCloseQuicklyInSaveMeEffect(bool open)
    {
        //plane size
        if (!tweenScale.gameObject.active)
        {
            // A hidden plane gets its colored material's alpha set to 1 before it is shown again.
            // The two close methods repeat this.
            SetColoredMaterialAlpha(WIPE_COLOR_STAY);
            tweenScale.gameObject.SetActiveRecursively(true);
        }

        //scaling
        tweenScale.ignoreTimeScale = false;
        tweenScale.duration = WIPE_FAST_DURATION;
        tweenScale.Play(open);

        //moving out
        tweenPosition.enabled = false;
        // Only an open also slides the plane from where it is now back to x 0, y 0 at the same z.
        // A close leaves it where it is.
        if (open)
        {
            tweenPosition.duration = WIPE_FAST_DURATION;
            tweenPosition.from = tweenPosition.cachedTransform.localPosition;
            tweenPosition.to = new Vector3(0, 0, tweenPosition.cachedTransform.localPosition.z);
            tweenPosition.Reset();
            tweenPosition.Play(true);
        }
    }
	
	public void CloseQuicklyInPauseMenu()
	{
		ResetWipeEffect ();
		
		//plane size
		if (!tweenScale.gameObject.active)
		{
			SetColoredMaterialAlpha(WIPE_COLOR_STAY);
			tweenScale.gameObject.SetActiveRecursively(true);
		}
		
		//scaling
		tweenScale.ignoreTimeScale = true;
		tweenScale.duration = WIPE_FAST_DURATION;
		tweenScale.Play(false);
	}

    //SaveMe
    public void CloseSlowlyInSaveMeEffect(bool bigCrocCase)
    {
        // Stops any running color coroutine and restores the material before this close begins.
        ResetWipeEffect();

        //plane size
        if (!tweenScale.gameObject.active)
        {
            SetColoredMaterialAlpha(WIPE_COLOR_STAY);
            tweenScale.gameObject.SetActiveRecursively(true);
        }

        //scaling
        tweenScale.ignoreTimeScale = false;
        // The scale close lasts as long as the game-over countdown, while the slide takes 3.5
        // seconds.
        tweenScale.duration = GameMenu.Instance.GetGameOverCountdownDuration();
        tweenScale.Play(false);

        //moving in
        tweenPosition.duration = 3.5f;
        tweenPosition.from = new Vector3(0, 0, tweenPosition.cachedTransform.localPosition.z);
        if (bigCrocCase) 
            tweenPosition.to = m_targetPos_inBigCrocCase; 
        else 
            tweenPosition.to = m_targetPos_inObstacleCase;
        tweenPosition.Reset();
        tweenPosition.Play(true);

        // The color sequence runs alongside the tweens. A later CloseQuicklyInPauseMenu or
        // CloseSlowlyInSaveMeEffect stops it through ResetWipeEffect.
        StartCoroutine(AnimateWipeEffec());
    }

    #region Callbacks when animations end

    private void OnCompleteInMenu()
    {
        totalWipePlane.SetActiveRecursively(true);
            

        // The plane is activated first because GetComponentsInChildren skips inactive children.
        // Because sharedMaterial is assigned, later color and alpha changes to wipeMaterialColored
        // show on all these meshes at once.
        MeshRenderer[] meshes = GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < meshes.Length; i++)
        {
            meshes[i].sharedMaterial = wipeMaterialColored;
        }

        totalWipePlane.SetActiveRecursively(false);

        //hide
        tweenScale.gameObject.SetActiveRecursively(false);
        tweenScale.method = UITweener.Method.Linear;
        tweenScale.callWhenFinished = "OnCompleteInGame";
    }
    
    private void OnCompleteInGame()
    {
        if (tweenScale.direction == AnimationOrTween.Direction.Forward) //close
        {
            tweenScale.gameObject.SetActiveRecursively(false);
            tweenScale.cachedTransform.position = new Vector3(0, 0, tweenScale.cachedTransform.position.z);
        }
        else //open
        {
            totalWipePlane.active = true;   
        }

        // When paused, the whole game is reloaded. Otherwise a level restart happens only while
        // the tutorial has not been seen.
        if (GameMenu.Instance.GameIsPaused)
        {
            LoadingManager.ReloadGame();
        }
        else
        {
            if (!TutorialState.TutorialSeen)
            {
                GameMenu.Instance.RestartLevel(MainMenu.EStartupMode.Jumping);
            }
            else
            {
                //error case - ignore
            }
        }
    }

    #endregion

    #region Animation

    private IEnumerator AnimateWipeEffec()
    {
        // The sequence holds for one second, fades the color over 2 seconds, fades alpha from 1 to
        // 0 over 3 seconds, then resets the material to the start color with alpha 0.
        yield return new WaitForSeconds(WIPE_COLOR_STAY);
        yield return StartCoroutine(AnimateColoredMateralColor(WIPE_COLOR_START, WIPE_COLOR_END));
        yield return StartCoroutine(AnimateColoredMateralColorAlpha(1f, 0f));
       
        ResetWipeEffectMaterials();
        yield break;
    }

    private void ResetWipeEffect()
    {
        StopAllCoroutines();
        ResetWipeEffectMaterials();
    }

    private void ResetWipeEffectMaterials()
    {
        
        // Color is set before alpha because SetColoredMaterialColor replaces the whole color,
        // alpha included. The reverse order would leave the start color's alpha of 1.
        SetColoredMaterialColor(WIPE_COLOR_START);
        SetColoredMaterialAlpha(0f);
    }

    private IEnumerator AnimateColoredMateralColor(Color from, Color to)
    {
        // Real time is used, so time scale does not slow this fade. The coefficient goes from 0 to
        // 1 over 2 seconds, so after 0.5 seconds the color is a quarter of the way. The final step
        // sets the end value exactly.
        float startTime = Time.realtimeSinceStartup;
        //loop and wait
        while (true)
        {
            float currentTime = Time.realtimeSinceStartup;
            float coeff = (currentTime - startTime) / WIPE_COLOR_CHANGE_FADEIN_DURATION;
            if (coeff >= 1f)
            {
                SetColoredMaterialColor(to);
                break;
            }
            else
            {
                Color color = Color.Lerp(from, to, coeff);
                SetColoredMaterialColor(color);
                yield return null;
            }
        }
    }

    private IEnumerator AnimateColoredMateralColorAlpha(float from, float to)
    {
        float startTime = Time.realtimeSinceStartup;
        //loop and wait
        while (true)
        {
            float currentTime = Time.realtimeSinceStartup;
            // The same pattern runs over 3 seconds. After 1.5 seconds, a fade from 1 to 0 gives an
            // alpha of 0.5.
            float coeff = (currentTime - startTime) / WIPE_WATER_FADEIN_DURATION;
            if (coeff >= 1f)
            {
                SetColoredMaterialAlpha(to);
                break;
            }
            else
            {
                float alpha = Mathf.Lerp(from, to, coeff);
                SetColoredMaterialAlpha(alpha);
                yield return null;
            }
        }
    }

    private void SetColoredMaterialColor(Color color)
    {
        wipeMaterialColored.color = color;
    }

    private void SetColoredMaterialAlpha(float alpha)
    {
        // Only alpha changes, and the RGB of the current color stays.
        Color color = wipeMaterialColored.color;
        color.a = alpha;
        wipeMaterialColored.color = color;
    }
    #endregion
}
