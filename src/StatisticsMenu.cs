/*
 * Runs the statistics menu's two tabs, History and Runs, placed one page step apart under a shared
 * root. Switching tabs tweens the root so the chosen section is in view and recolors the tab
 * labels. It also hands the statistics draggable camera to the new section in two phases. Before
 * the tween it freezes scrolling and interaction. After the tween it resets the section and camera
 * and turns interaction back on. While the menu's tween runs, the title board is offset by the
 * negative of the animation root's position, and it returns to its initial spot when the open
 * animation ends.
 */
using System;
using UnityEngine;

public class StatisticsMenu : SDAnimatedMenu
{
	private enum ESectionName
	{
		History,
		Runs
	}

	//still mechanism for statistics tab
	private bool switchingMode;
	private StatisticsMenu.ESectionName sectionName;
	
	//labels for tabs
	[SerializeField]
	private UILabel[] buttonsLabels;
	
	//animation component
	[SerializeField]
	private TweenPosition tweenPosition;
	//root transform for animation
	[SerializeField]
	private Transform sectionsRootTransform;
	[SerializeField]
	private Transform[] sectionsTransforms;
	private GameMenu gameMenu;
	
	//transform for title, used for animation
	[SerializeField]
	private Transform titleBoardTr;
	private Vector3 titleInitialPosition;

	public Transform m_transform;
	
	private void Start()
	{
		//local reference for gameMenu
		this.gameMenu = MonoSingleton<GameMenu>.Instance;
		// Runs (index 1) is the starting tab, so the root starts shifted by one page step and the
		// camera bounds use the second section.
		this.sectionName = StatisticsMenu.ESectionName.Runs;
		
		//colorise mechanism for tabs
		this.RefreshSectionsButtonsColors(1);
		this.sectionsRootTransform.localPosition = new Vector3(-this.gameMenu.pageStep_x * 1f, this.sectionsRootTransform.localPosition.y, this.sectionsRootTransform.localPosition.z);
		this.gameMenu.statistic_draggableCamera.rootForBounds = this.sectionsTransforms[1];

		// Only x is tweened; fixing from and to y and z at the root's current values keeps the tab
		// tween horizontal.
		this.tweenPosition.from.y = this.sectionsRootTransform.localPosition.y;
		this.tweenPosition.from.z = this.sectionsRootTransform.localPosition.z;
		this.tweenPosition.to.y = this.sectionsRootTransform.localPosition.y;
		this.tweenPosition.to.z = this.sectionsRootTransform.localPosition.z;
		
		this.titleInitialPosition = this.titleBoardTr.localPosition;
		this.EstablishTitlePosition();

	}
	
	//title is before all other in menu, needed some positioning
	private void EstablishTitlePosition()
	{
		this.titleBoardTr.localPosition = this.titleInitialPosition - this.animationRootTr.localPosition;
	}
	
	public override void Close(Action action, bool withAnimation)
	{
		base.Close(action, withAnimation);
		if (withAnimation)
		{
			this.gameMenu.ResetDraggableCameraValues(this.gameMenu.statistic_draggableCamera);
		}
	}
	
	private void Update()
	{
		if (this.m_tweener != null && this.m_tweener.enabled)
		{
			this.EstablishTitlePosition();
		}
	}
	
	
	
	//tabs switching logic
	private void OnSwitchButtonClick(int buttonNumber)
	{
		// Ignores clicks while a switch is running and clicks on the tab already shown;
		// buttonNumber is the enum index, 0 for History and 1 for Runs.
		if (this.switchingMode || buttonNumber == (int)this.sectionName)
		{
			return;
		}

		//for nice scrolling
		this.switchingMode = true;
		this.tweenPosition.from.x = this.sectionsRootTransform.localPosition.x;
		// With a page step of 800, History gives x 0 and Runs gives x -800.
		this.tweenPosition.to.x = -this.gameMenu.pageStep_x * buttonNumber;
		this.tweenPosition.Reset();
		this.tweenPosition.Play(true);
		this.sectionName = (StatisticsMenu.ESectionName)buttonNumber;
		this.RefreshSectionsButtonsColors(buttonNumber);
		this.AdjustDraggableCamera(false);
	}
	
	/// <summary>
	/// switchingMode stays true until this handler runs, so tab clicks stay blocked until the tab
	/// tween reports completion here.
	/// </summary>
	private void OnSwitchSectionComlete()
	{
		this.AdjustDraggableCamera(true);
		this.switchingMode = false;
	}
	
	private void RefreshSectionsButtonsColors(int buttonNumber)
	{
		for (int i = 0; i < this.buttonsLabels.Length; i++)
		{
			bool enableState = false;
			if (i == buttonNumber)
			{
				enableState = true;
			}
			this.gameMenu.ToggleSectionButtonColors(this.buttonsLabels[i], enableState);
		}
	}
	
	
	//as name says, draggable camera adjusting
	private void AdjustDraggableCamera(bool afterSwitch)
	{
		UIDraggableCamera statistic_draggableCamera = this.gameMenu.statistic_draggableCamera;
		Transform sectionTransform = this.sectionsTransforms[(int)this.sectionName];
		if (!afterSwitch)
		{
			// The new section takes the camera's current offset from its initial y; after the
			// switch it goes back to y 0 when the camera is reset.
			float scrollOffset = statistic_draggableCamera.transform.localPosition.y - this.gameMenu.statistics_draggableCameraInitialPos_y;
			sectionTransform.localPosition = new Vector3(sectionTransform.localPosition.x, scrollOffset, sectionTransform.localPosition.z);
			this.gameMenu.statistics_interactionObject.SetActiveRecursively(false);
			statistic_draggableCamera.enabled = false;
			statistic_draggableCamera.rootForBounds = sectionTransform;
			SpringPosition springPosition = statistic_draggableCamera.GetComponent<SpringPosition>();
			if (springPosition != null)
			{
				springPosition.enabled = false;
			}
		}
		else
		{
			sectionTransform.localPosition = new Vector3(sectionTransform.localPosition.x, 0f, sectionTransform.localPosition.z);
			this.gameMenu.ResetDraggableCameraValues(statistic_draggableCamera);
			this.gameMenu.statistics_interactionObject.SetActiveRecursively(true);
			statistic_draggableCamera.enabled = true;
		}
	}
	

	
	protected override void OnMenuAnimationComplete()
	{
		base.OnMenuAnimationComplete();
		if (this.openState)
		{
			this.titleBoardTr.localPosition = this.titleInitialPosition;
			this.gameMenu.statistics_interactionObject.SetActiveRecursively(true);
		}
	}
}
