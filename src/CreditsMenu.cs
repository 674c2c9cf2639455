/*
 * Builds the credits list on startup by cloning one item prefab per heading under a table. It then
 * clips the panel to the area below the table's top and lets the table lay the items out sorted by
 * name.
 */
using UnityEngine;

public class CreditsMenu : MonoBehaviour
{
	[SerializeField] CreditsMenuItem menuItemPrefab;

	[SerializeField] UITable menuItemsRoot;
	[SerializeField] UIPanel menuItemsPanel;

	private int m_itemNumber = 1;

	void Awake ()
	{
		// Each of the three inspector references has to be set, or Awake throws here.
		if (menuItemPrefab == null || menuItemsRoot == null || menuItemsPanel == null)
		{
			throw new System.ApplicationException( "Something is null in CreditsMenu" );
		}

		CreateItem( "Producing", "Alex Morgan" );
		CreateItem( "Programming", "Sam Taylor\nJordan Lee\nChris Parker" );
		CreateItem( "Design", "Robin Hayes\nCasey Brooks");
		CreateItem( "Sound", "Taylor Reed" );
		CreateItem( "Management", "Morgan Blake" );
			
		float screenHeight = UIRoot.list[0].activeHeight;
		float itemsRootYPos = menuItemsRoot.transform.localPosition.y;
		
		// The clip region is centred at x 0 and at half the table's y offset, and is as wide as
		// the screen in UI units. For example, height 640 and table y 200 give centre y -100 and
		// height 640 - (320 - 200) = 520.
		menuItemsPanel.clipRange = new Vector4( 0, -Mathf.Abs(itemsRootYPos / 2 ), screenHeight * Screen.width / Screen.height, screenHeight - (screenHeight / 2 - Mathf.Abs(itemsRootYPos)) );	
			
		menuItemsRoot.sorted = true;
		menuItemsRoot.Reposition();
		menuItemsPanel.Refresh();
	}

	private void CreateItem( string heading, string text )
	{
		Transform prefabTransform = menuItemPrefab.gameObject.transform;
		GameObject newItem = Instantiate( menuItemPrefab.gameObject ) as GameObject;
		
		Transform itemTransform = newItem.transform;
		itemTransform.parent  	 = menuItemsRoot.transform;
		itemTransform.localScale = prefabTransform.localScale;
		itemTransform.localPosition = prefabTransform.localPosition; 
		itemTransform.localRotation = prefabTransform.localRotation;
		
		// The two-digit prefix (01_, 02_, and so on) makes the sorted table keep creation order.
		newItem.name = string.Format( "{0:00}_{1}", m_itemNumber, newItem.name );
		m_itemNumber++;

		CreditsMenuItem creditsMenuItemScript = newItem.GetComponent<CreditsMenuItem>();
		creditsMenuItemScript.SetValues( heading, text );
	}
}
