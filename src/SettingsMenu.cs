using System;
using UnityEngine;

//implementation of settings menu
public class SettingsMenu : SDAnimatedMenu
{
	[SerializeField]
	private GameObject scrollingMechanism;
	
	//transfors fro settings button
	public Transform topLeftTransform;
	public Transform bottomRightTransform;
	
	//we cant see it
	[HideInInspector]
	public float draggableCameraPos_y;
	[HideInInspector]
	public float draggableCameraPosYInMenu;
	[HideInInspector]
	public float draggableCameraPosYInGameplay;
	public UIDraggableCamera draggableCamera;
	
	//transform for animationg of drag camera
	[SerializeField]
	private Transform draggableCameraTransform;
	
	//stationary camera to give limits
	public Transform stationaryCameraTransform;
	
	[SerializeField]
	private GameMenu gameMenu;
	
	//swipe to go back in game
	[SerializeField]
	private GameObject swipeRecognizer;
	
	//transform for title, used for animation
	[SerializeField]
	private Transform titleBoardTr;
	private Vector3 titleInitialPosition;

	//some initial values
	private void Start()
	{
		this.titleInitialPosition = this.titleBoardTr.localPosition;
		this.EstablishTitlePosition();
	}
	
	private void Update()
	{
		//game doesnt paused
		if (!this.gameMenu.GameIsPaused)
		{
			//set settings menu x position to 0
			this.draggableCameraTransform.localPosition = new Vector3(0f, this.draggableCameraTransform.localPosition.y, this.draggableCameraTransform.localPosition.z);
		}
		
		//set title position while it is not complete
		if (this.m_tweener != null && this.m_tweener.enabled)
		{
			this.EstablishTitlePosition();
		}
	}
	
	private void EstablishTitlePosition()
	{
		// Subtracting the root's offset cancels its movement; a root at (0, 100, 0) puts the title
		// 100 below its start in local space.
		this.titleBoardTr.localPosition = this.titleInitialPosition - this.animationRootTr.localPosition;
	}
	
	public override void Close(Action action, bool withAnimation)
	{
		base.Close(action, withAnimation);
		// Only the animated close in the menu resets the camera to the menu position; the paused
		// game keeps its own value.
		if (withAnimation && !this.gameMenu.GameIsPaused)
		{
			this.draggableCameraPos_y = this.draggableCameraPosYInMenu;
			this.gameMenu.ResetDraggableCameraValues(this.draggableCamera);
		}
	}
	
	//set camera position and normalize it, disable scrollingMechanism,
	//and disable swipeRecognizer while game is paused
	public void OnOpened()
	{
		
		// The paused game and the menu use different camera heights; the chosen one must be set
		// before the reset reads it.
		this.draggableCameraPos_y = (this.gameMenu.GameIsPaused ? this.draggableCameraPosYInGameplay : this.draggableCameraPosYInMenu);
		this.gameMenu.ResetDraggableCameraValues(this.draggableCamera);
		// The store scroller is off while settings are open and is turned on again only when the
		// open animation finishes outside the pause.
		this.scrollingMechanism.SetActiveRecursively(false);
		this.draggableCameraTransform.gameObject.SetActiveRecursively(true);
		if (MonoSingleton<GameMenu>.Instance.GameIsPaused)
		{
			// While paused the swipe-to-resume gesture is blocked so it can't fire under the menu;
			// OnClosed turns it back on.
			this.swipeRecognizer.SetActiveRecursively(false);
		}
	}
	
	//func, which is calling by close func, set sentences from openfunc, but in oppozite way
	public void OnClosed()
	{
		if (this.gameMenu.GameIsPaused)
		{
			this.swipeRecognizer.SetActiveRecursively(true);
		}
	}
	
	//after animation complemetted, manipulate with scrollingMechanism
	protected override void OnMenuAnimationComplete()
	{
		base.OnMenuAnimationComplete();

		if (this.openState)
		{
			// Once fully open, the title returns to its stored position because the root no longer
			// moves.
			this.titleBoardTr.localPosition = this.titleInitialPosition;
			if (!this.gameMenu.GameIsPaused)
			{
				this.scrollingMechanism.SetActiveRecursively(true);
			}
		}
	}
}
