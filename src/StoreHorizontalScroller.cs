/*
 * Snaps a three-page horizontal store scroller to a page after a swipe. The current page is read
 * from the root's x position in steps of the menu's page width. A fast swipe moves one page in its
 * direction, and a slow one settles on the page the root is on. Finishing a scroll updates the
 * menu's sections and turns on the interaction object when the items or coins table is active.
 */
using UnityEngine;

public class StoreHorizontalScroller : MonoBehaviour
{
	private const int NUMBER_OF_PAGES = 3;

	public Transform m_transform; //main scroll root
	public TweenPosition tweenPosition;
	public SpringPosition springPosition;
	[SerializeField]
	private UIAtlas referenceMenuAtlas;
	[SerializeField]
	private GameMenu gameMenu;
	public GameObject store_interactionObject;

	[HideInInspector]
	public bool wasSwipe;
	private float oldPos_x;
	private float oldPos_y;
	private float lastFramePos_x;
	private float draggableObjectStartPos_x;
	public float lastSettedPos_x;
	[SerializeField]
	private Rotator rotator;


	//Input touch event
	void OnSwipeBegan()
	{        
        gameMenu.ShowClosedSections();
	}
	
	
	public int DetermineCurrentPage()
	{
		int currentPageNumber = 0;
		// Pages are split at half steps. With a page step of 400, x = -250 gives page 1 and x =
		// -700 gives page 2, and any positive x stays on page 0.
		if (m_transform.localPosition.x < -gameMenu.pageStep_x * 0.5f)
		{
			currentPageNumber = 1;
		}
		if (m_transform.localPosition.x < -gameMenu.pageStep_x * 1.5f)
		{
			currentPageNumber = 2;
		}
		return currentPageNumber;
	}
	
	private void ScrollMainPages(float swipeLastVelocity_x)
	{
		var curPage = DetermineCurrentPage();
		float target_x = 0;
		//if user scroll very fast
		if (swipeLastVelocity_x < -1f)
		{
			if (curPage < 2)
			{
				target_x = -gameMenu.pageStep_x * (curPage + 1);
			}
			else
			{
				target_x = -gameMenu.pageStep_x * curPage;
			}           
		}
		else if (swipeLastVelocity_x > 1f)
		{
			if (curPage > 0)
			{
				target_x = -gameMenu.pageStep_x * (curPage - 1);
			}
			else
			{
				target_x = 0;
			}
		}
		else
		{
			target_x = 0;
			if (curPage == 1)
			{
				target_x = -gameMenu.pageStep_x;
			}
			else if (curPage == 2)
			{
				target_x = -gameMenu.pageStep_x * 2;
			}
		}


		// Within one unit the position is set directly and completion runs at once. Otherwise this
		// object is sprung toward the target with a strength of 15.
		if (Mathf.Abs(target_x - m_transform.localPosition.x) < 1f)
		{
			m_transform.localPosition = new Vector3(target_x, m_transform.localPosition.y, m_transform.localPosition.z);
			OnScrollComplete();
		}
		else
		{
			SpringPosition.Begin(gameObject, new Vector3(target_x, m_transform.localPosition.y, m_transform.localPosition.z), 15f);
		}

	}
	
	void OnScrollComplete()
	{  
		// A move of more than 100 units from lastSettedPos_x counts as a section change. Smaller
		// moves call HideClosedSections with the current page.
		if (Mathf.Abs(m_transform.localPosition.x - lastSettedPos_x) > 100f)
		{
			gameMenu.OnChangeSectionComplete();
		}
		else
		{
			gameMenu.HideClosedSections(DetermineCurrentPage());
		}

		//interation only on big pages
		if (gameMenu.itemsTable.active || gameMenu.coinsTable.active)
		{
			if (!store_interactionObject.active)
			{
				store_interactionObject.active = true;
			}
		}
	}   
}
