/*
 * Shows a screen-sized overlay, made of a background and a localized message, at a z offset from a
 * given dialog, and hides it again. It counts overlapping Show calls so that matching Hide calls
 * unwind them. Show saves the current z in positions_z before moving the overlay. Hide either
 * restores the z saved one level down or, at level zero, deactivates the overlay, resets z to 0
 * and re-enables the store scroller that Show disabled. Each Show must be matched by one Hide;
 * OnReset clears the level and the saved positions.
 */
using UnityEngine;


public class Overlay : MonoBehaviour
{
    private const float DISTANCE_TO_DIALOG = 50f;
    private const int MAX_OFFSET_LEVEL = 4;
    private const string MESSAGE_LOCALIZATION_KEY = "OVERLAY_MESSAGE";

    private int offsetLevel = 0;
    /// <summary>
    /// Holds one saved z per nested Show. Its length is MAX_OFFSET_LEVEL - 1 = 3, so Show accepts
    /// offsetLevel 0 to 2: four overlapping Shows pass and a fifth only logs a warning.
    /// </summary>
    private float[] positions_z = new float[MAX_OFFSET_LEVEL - 1];

    [SerializeField] private Transform backgroundTransform;

    public UILabel messageLabel;
    [SerializeField] private Transform m_transform;


    private void Start()
	{
        messageLabel.text = Language.Get(MESSAGE_LOCALIZATION_KEY);
        gameObject.active = false;
        float pixelSize = MonoSingleton<GameMenu>.Instance.mainMenu.GetPixelSize();
        // Sizes the background to the full screen in local units by multiplying the pixel
        // dimensions by the menu's pixel size.
        backgroundTransform.localScale = new Vector3(Screen.width * pixelSize, 1, Screen.height * pixelSize);
	}

    public void OnReset()
    {
        offsetLevel = 0;
        for (int i = 0; i < positions_z.Length; i++)
        {
            positions_z[i] = 0f;
        }
        SetLocalPosZ(0f);
    }

    public void Show(Transform dialogTr, bool underDialog)
    {
        if (offsetLevel < 0 || offsetLevel > positions_z.Length - 1)
        {
            Debug.LogWarning("Wrong overlay offset level!");
            return;
        }
        
        // The z is saved before offsetLevel moves. The first Show stores the resting z in slot 0.
        // A second Show while still active overwrites slot 0 with the first dialog's z and raises
        // the level to 1, so Hide at level 1 restores that z.
        positions_z[offsetLevel] = GetLocalPosZ();
        // A dialog at z 20 gives 70 when underDialog and -30 otherwise.
        SetLocalPosZ(dialogTr.localPosition.z + (underDialog ? 1 : -1) * DISTANCE_TO_DIALOG);

        if (!gameObject.active)
        {
            MonoSingleton<GameMenu>.Instance.SetStoreHorizontalScrollerEnableStateIfNeeded(false);

            SetActiveBackground(true);
            // The message is turned on only by the first Show of a stack, so later stacked Shows
            // never change its state.
            if (!underDialog)
            {
                SetActiveMessage(true);
            }
        }
        else //can be activated on fast double-click, when exit animation is not still finished - then gameObject stays active
        {
            offsetLevel++;
        }
    }

    public void Hide()
    {
        // Level 0 means this Hide matches the only outstanding Show, so the overlay is torn down
        // entirely.
        if (offsetLevel == 0)
        {
            SetActiveBackground(false);
            SetActiveMessage(false);
            SetLocalPosZ(0f);

            MonoSingleton<GameMenu>.Instance.SetStoreHorizontalScrollerEnableStateIfNeeded(true);
        }
        else //can be deactivated on fast double-click, when exit animation is not still finished and gameObject wouldn't be normally set active by next dialog
        {
            offsetLevel--;
            SetLocalPosZ(positions_z[offsetLevel]);
        }
    }

    private void SetActiveBackground(bool state)
    {
        if (gameObject.active != state)
        {
            gameObject.active = state;
            backgroundTransform.gameObject.active = state;
        }
    }

    private void SetActiveMessage(bool state)
    {
        if (messageLabel.gameObject.active != state)
            messageLabel.gameObject.active = state;
    }

    private void SetLocalPosZ(float pos_z)
    {
        m_transform.localPosition = new Vector3(m_transform.localPosition.x, m_transform.localPosition.y, pos_z);
    }

    private float GetLocalPosZ()
    {
        return m_transform.localPosition.z;
    }
}
