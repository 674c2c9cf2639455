/*
 * Runs the clothing store's body and accessories sections, which sit on one horizontally scrolled
 * strip, with body at x = 2 * pageStep_x and accessories at pageStep_x. Opening a section
 * activates both section objects, notifies the menu, camera, rotator and subsection switches, then
 * tweens or snaps the strip. Closing tweens the strip to another page or, with mode -1,
 * deactivates everything. IsOpen flips in OnTweenSectionComplete unless exchangingMode marks a
 * swap between the two sections. A new tween is refused while this tween or the menu's section
 * tween is running.
 */
using UnityEngine;

public class ClothingStore : MonoBehaviour 
{
	[SerializeField] private GameObject switcherBoard;
	public Transform srollableBunchTransform;
	[SerializeField] private GameObject bodySection;
	[SerializeField] private GameObject accessoriesSection;
	
	public TweenPosition tweenPosition;
	
	[HideInInspector] public bool isAccessoriesSection = false;
	
	public SubsectionsSwitch bodySubsectionSwitch;
	public SubsectionsSwitch accessoriesSubsectionSwitch;
	
	[SerializeField] private GameMenu gameMenu;
	[SerializeField] private CameraFollow cameraFollow;
	[SerializeField] private Rotator rotator;
	[SerializeField] private FrogSelector frogSelector;
	[SerializeField] private Transform mainFrogGearRoot;
	[SerializeField] private Transform additionalFrogGearRoot;
	
	/// <summary>
	/// -1 means no swap is in progress; it is 1 after a swap from body to accessories and 0 after
	/// the reverse. Any other value than -1 makes the next completion skip the IsOpen toggle and
	/// reset this to -1.
	/// </summary>
	private int exchangingMode = -1;
	public bool IsOpen { get; set; }
	
	void Awake()
	{
		// Gives each GearData two inactive copies of its prefab, one under the main frog's gear
		// root and one under the additional frog's. FindObjectsOfTypeAll also returns inactive
		// selectors.
		GearSelector[] gearSelectors = Resources.FindObjectsOfTypeAll(typeof(GearSelector)) as GearSelector[];
		
		for(int i = 0; i < gearSelectors.Length; i++)
		{
			foreach(GearSelector.GearData gearData in gearSelectors[i].gearData)
			{
				GameObject g = gearData.prefab;
				
				gearData.mainFrogGearTransform = InstantiateAndRoot(g, mainFrogGearRoot);	
				gearData.additionalFrogGearTransform = InstantiateAndRoot(g, additionalFrogGearRoot);		
			}
		}
	}
	
	private Transform InstantiateAndRoot(GameObject prefab, Transform root)
	{
		GameObject instance = Instantiate(prefab) as GameObject;
		instance.SetActiveRecursively(false);
		
        Transform instanceTransform = instance.transform;
        instanceTransform.parent = root;
		
		return instanceTransform;
	}
	
	private void Start()
	{
		// Only y is fixed here, to the strip's current height; TweenSection sets x for each tween.
		tweenPosition.from.y = srollableBunchTransform.localPosition.y;
		tweenPosition.to.y = srollableBunchTransform.localPosition.y;
	}

	public void OnReset()
	{
		IsOpen = false;
		isAccessoriesSection = false;
		exchangingMode = -1;
	}
	
	public void OpenBodySection(bool fromItemSection, bool animate)
	{
		exchangingMode = -1;
		
		isAccessoriesSection = false;

		Open();
		gameMenu.OnClothingStoreOpen();
		cameraFollow.OnClothingStoreOpen();
		rotator.OnClothingStoreOpen();

		bodySubsectionSwitch.OnSectionOpen();
		frogSelector.OnBodySectionOpen();
		
		if(animate)
		{
			// When not coming from the item section, the tween starts one page left of the current
			// x. Example with pageStep_x 1000 at x 0: it tweens from -1000 to 2000.
			TweenSection(fromItemSection ? srollableBunchTransform.localPosition.x : srollableBunchTransform.localPosition.x - gameMenu.pageStep_x, 
				2 * gameMenu.pageStep_x);
		}
		else
		{
			srollableBunchTransform.localPosition = new Vector3(2 * gameMenu.pageStep_x, srollableBunchTransform.localPosition.y, srollableBunchTransform.localPosition.z);
			// No tween completes here, so IsOpen is set directly.
			IsOpen = true;
		}
	}
	
	private void CloseBodySection(int mode, bool animate)
	{
		bodySubsectionSwitch.OnSectionClose();
		gameMenu.OnClothingStoreClose();
		cameraFollow.OnClothingStoreClose();
		rotator.OnClothingStoreClose();
		frogSelector.OnSwitchOrBodySectionClose(false);

		// Mode 1 targets -2 * pageStep_x and any other mode except -1 targets -pageStep_x. With -1
		// nothing moves, and CloseActiveSection then calls Close.
		if(mode != -1)
		{
			float to_x = -gameMenu.pageStep_x;
			
			if(mode == 1)
				to_x *= 2;
			
			if(animate)
			{
				TweenSection(srollableBunchTransform.localPosition.x, to_x);
			}
			else
			{
				srollableBunchTransform.localPosition = new Vector3(to_x, srollableBunchTransform.localPosition.y, srollableBunchTransform.localPosition.z);
				// The completion handler is called directly so that IsOpen toggles as it does
				// after an animated close.
				OnTweenSectionComplete();
			}
		}
	}
	
	public void OpenAccessoriesSection(bool fromItemSection, bool animate)
	{
		exchangingMode = -1;
		
		isAccessoriesSection = true;

		Open();
		gameMenu.OnClothingStoreOpen();
		cameraFollow.OnClothingStoreOpen();
		rotator.OnClothingStoreOpen();
		
		accessoriesSubsectionSwitch.OnSectionOpen();
		
		if(animate)
		{
			TweenSection(fromItemSection ? srollableBunchTransform.localPosition.x : srollableBunchTransform.localPosition.x - gameMenu.pageStep_x, 
				gameMenu.pageStep_x);
		}
		else
		{
			srollableBunchTransform.localPosition = new Vector3(gameMenu.pageStep_x, srollableBunchTransform.localPosition.y, srollableBunchTransform.localPosition.z);
			IsOpen = true;
		}
	}
	
	private void CloseAccessoriesSection(int mode, bool animate)
	{
		accessoriesSubsectionSwitch.OnSectionClose();
		gameMenu.OnClothingStoreClose();
		cameraFollow.OnClothingStoreClose();
		rotator.OnClothingStoreClose();
		
		if(mode != -1)
		{
			// Mode 1 targets -pageStep_x and any other mode targets 0, each one page right of the
			// matching body-section target.
			float to_x = 0;
			
			if(mode == 1)
				to_x = -gameMenu.pageStep_x;
			
			if(animate)
			{
				TweenSection(srollableBunchTransform.localPosition.x, to_x);
			}
			else
			{
				srollableBunchTransform.localPosition = new Vector3(to_x, srollableBunchTransform.localPosition.y, srollableBunchTransform.localPosition.z);
				OnTweenSectionComplete();
			}
		}
	}
	
	private void Open()
	{
		// The switcher board is turned on here only for accessories, while Close turns it off in
		// both cases.
		if(isAccessoriesSection)
			SetSwitcherBoardActive(true);
		
		if(!bodySection.active)
			bodySection.SetActiveRecursively(true);
		
		if(!accessoriesSection.active)
			accessoriesSection.SetActiveRecursively(true);

        MonoSingleton<GameMenu>.Instance.RefreshUIPanel();
	}
	
	private void Close()
	{
		SetSwitcherBoardActive(false);
		
		if(bodySection.active)
			bodySection.SetActiveRecursively(false);
		
		if(accessoriesSection.active)
			accessoriesSection.SetActiveRecursively(false);
		
		IsOpen = false;

        MonoSingleton<GameMenu>.Instance.RefreshUIPanel();
	}
	
	public void SetSwitcherBoardActive(bool state)
	{
		if(switcherBoard.active != state)
		{
			switcherBoard.SetActiveRecursively(state);
            MonoSingleton<GameMenu>.Instance.RefreshUIPanel();
		}
	}
	
	public void CloseActiveSection(int mode, bool animate)
	{
		if(isAccessoriesSection)
			CloseAccessoriesSection(mode, animate);
		else
			CloseBodySection(mode, animate);
		
		// Mode -1 skips the strip movement, so Close deactivates the sections at once.
		if(mode == -1)
			Close();
	}
	
	public void ExchangeSections(bool fromBodySection)
	{
		// Ignored while any section tween runs, and when the strip is already within 100 units of
		// the target page.
		if(!gameMenu.sectionsChanging_tweenPosition.enabled && !tweenPosition.enabled)
		{
			float to_x = gameMenu.pageStep_x * 2;
			if(fromBodySection)
				to_x = gameMenu.pageStep_x;
		
			if(Mathf.Abs(srollableBunchTransform.localPosition.x - to_x) >= 100f)
			{
				TweenSection(srollableBunchTransform.localPosition.x, to_x);
				
				if(!fromBodySection)
				{
					gameMenu.RefreshSectionsButtonSprite(gameMenu.store_skinsButtonSprite);
					bodySubsectionSwitch.OnSectionOpen();
					frogSelector.OnBodySectionOpen();
					accessoriesSubsectionSwitch.OnSectionClose();
					isAccessoriesSection = false;
				}
				else
				{
					gameMenu.RefreshSectionsButtonSprite(gameMenu.store_clothingButtonSprite);
					accessoriesSubsectionSwitch.OnSectionOpen();
					bodySubsectionSwitch.OnSectionClose();
					frogSelector.OnSwitchOrBodySectionClose(false);
					isAccessoriesSection = true;
				}
				
				MonoSingleton<GameMenu>.Instance.backgroundPlayer.PlaySound(BackgroundPlayer.EType.MenuChange);
				
				exchangingMode = fromBodySection ? 1 : 0;
				
				gameMenu.SaveStoreValues(fromBodySection ? 0 : 3);
			}
		}
	}
	
	private void TweenSection(float from_x, float to_x)
	{
		// Leaves a running tween's from and to values untouched.
		if(gameMenu.sectionsChanging_tweenPosition.enabled || tweenPosition.enabled)
			return;

		tweenPosition.from.x = from_x;
		tweenPosition.to.x = to_x;
		tweenPosition.Reset();
		tweenPosition.Play(true);
	}
	
	private void OnTweenSectionComplete()
	{
		if(exchangingMode != -1)
		{
			exchangingMode = -1;
			return;
		}
		
		// Toggled rather than assigned, so each completed open or close flips the state once.
		IsOpen =! IsOpen;
	}
	
	private void OnBackButtonClickInAccessoriesSection()
	{
		GameObject sectionButtonClicked = null;
		
		// Picks the section to return to. If the scroller is within 100 units of pageStep_x, it
		// picks skins. If the menu's section tween started within 100 units of -2 * pageStep_x, it
		// picks coins. Otherwise it picks items.
		if(gameMenu.storeHorizontalScroller.m_transform.localPosition.x + 100f > gameMenu.pageStep_x
			&& gameMenu.storeHorizontalScroller.m_transform.localPosition.x - 100f < gameMenu.pageStep_x)
		{
			sectionButtonClicked = gameMenu.store_skinsButton;
		}
		else if((gameMenu.sectionsChanging_tweenPosition.from.x > (-gameMenu.pageStep_x * 2) - 100f) && (gameMenu.sectionsChanging_tweenPosition.from.x < (-(gameMenu.pageStep_x * 2) + 100)))
		{
			sectionButtonClicked = gameMenu.store_coinsButton;
		}
		else
		{
			sectionButtonClicked = gameMenu.store_itemsButton;
		}

		gameMenu.OnSectionChange(sectionButtonClicked);
		
        gameMenu.backgroundPlayer.PlaySound(BackgroundPlayer.EType.MenuChange);

		MonoSingleton<GameMenu>.Instance.RefreshUIPanel();
	}
}
