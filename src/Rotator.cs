/*
 * Lets the user turn a target transform around its y axis by dragging. It also hands control back
 * to tweens or to the lilypad spin when the drag ends or store screens open and close. While the
 * press is held, Update eases the current yaw toward m_targetRotAngle, which OnDrag accumulates.
 * Every call to StopAllTweens stops the iTween rotation and the lilypad's rotation components
 * first, so only one source turns the target at a time.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
    public StartingLilypad startingLilypad;
    public ClothingStore clothingStore;
	
	[HideInInspector]
	public bool dragMode = false;
	
	public Transform targetTransform;
		
	private bool m_directionLeft = true;
	private float m_targetRotAngle = 0;

    private void Update () {
		if(dragMode)
		{
			Vector3 eulerAngles = targetTransform.eulerAngles;
			float targetRotAngle = m_targetRotAngle;
			
			// Going the short way round: with the current yaw at 350 and the target at 10, the
			// difference is 340, so the target becomes 370 and the new yaw is (350*5+370)/6 ≈
			// 353.3.
			float difference = (Mathf.Abs(targetRotAngle - eulerAngles.y));
				
			if(difference > 180)
			{
				if(targetRotAngle > eulerAngles.y)
					targetRotAngle -= 360;
				else
					targetRotAngle += 360;
			}
			
			// Each frame moves one sixth of the remaining gap, so the rotation slows as it nears
			// the target.
			eulerAngles.y = (eulerAngles.y * 5 + targetRotAngle) / 6;
			targetTransform.eulerAngles = eulerAngles;
		}
	}

    private void OnPress(bool isDown)
    {
		dragMode = isDown;
		
		if(isDown)
        {
			// Starting the target at the current yaw means a press with no drag holds the object
			// still.
			m_targetRotAngle = targetTransform.eulerAngles.y;
			
			StopAllTweens();
		}
        else
        {
            if (clothingStore.IsOpen)
            {
                RotateForClothingStore();
            }
            else
            {
                startingLilypad.Spin(m_directionLeft);
            }
        }
		
		// The splash plays on both press and release.
		MonoSingleton<Water>.Instance.BigSplash(startingLilypad.m_transform.position);
	}


    private void OnDrag(Vector2 delta)
    {
        // Only the last drag event sets the spin direction, and a delta.x of zero counts as not
        // left.
        m_directionLeft = delta.x < 0;
        // Each drag event adds at most 15 degrees: a delta.x of 40 gives -20, which is clamped to
        // -15. The loops below then keep the angle within 0 to 360.
        m_targetRotAngle += Mathf.Clamp((-0.5f) * delta.x, -15f, 15f);
		
		while(m_targetRotAngle < 0)
			m_targetRotAngle += 360;
		
		while(m_targetRotAngle > 360)
			m_targetRotAngle -= 360;
		       
	}
    public void OnStoreOpenInMainMenu()
    {
        StopAllTweens();
        startingLilypad.Spin(m_directionLeft);
    }

    public void OnStoreClosedInMainMenu()
    {
        StopAllTweens();
        // Tweens back to zero rotation over one second, and iTween then calls
        // OnRotationCompleteAfterStoreClose.
        iTween.RotateTo(targetTransform.gameObject, iTween.Hash("rotation", Vector3.zero, "time", 1f, "oncomplete", "OnRotationCompleteAfterStoreClose"));
    }

    public void OnClothingStoreOpen()
    {
        StopAllTweens();
        RotateForClothingStore();
    }

    public void OnClothingStoreClose()
    {
        StopAllTweens();
        startingLilypad.Spin(m_directionLeft);
    }

    private void RotateForClothingStore()
    {
        // The clothing store view uses a fixed yaw of 331 degrees, reached over one second.
        iTween.RotateTo(targetTransform.gameObject, iTween.Hash("rotation", new Vector3(0, 331, 0), "time", 1f, "oncomplete", "OnRotationCompleteInClothingStore"));
    }

    private void StopAllTweens()
    {
        iTween.Stop(targetTransform.gameObject);
        if (startingLilypad.tweenRotation.enabled) startingLilypad.tweenRotation.enabled = false;
        if (startingLilypad.idleRotation.enabled) startingLilypad.idleRotation.enabled = false;
        if (startingLilypad.spinRotation.enabled) startingLilypad.spinRotation.enabled = false;
    }
}
