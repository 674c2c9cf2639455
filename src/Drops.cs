/*
 * Scatters a random two to six of its drop sprites over the screen without overlap, then fades
 * them out over about one second and deactivates them. Show sets positions and rotations once.
 * Update lowers a shared alpha each frame while onScreen holds, and hides the shown drops when the
 * alpha runs out.
 */
using UnityEngine;

public class Drops : MonoBehaviour
{
	public Transform[] dropsTransform;

	public UIAtlas referenceDropsAtlas;

	private float pixelToWorldCoeff;
	private float border_x;
	private float border_y;

	private int currentAmount;

	private bool onScreen;

	private float currentAlpha = 1.0f;

	void Awake()
	{
		pixelToWorldCoeff = referenceDropsAtlas.pixelSize;

		// Half the screen size in world units: for example, 1024 pixels wide at pixel size 0.01
		// gives border_x 5.12.
		border_x = Screen.width / 2 * pixelToWorldCoeff;
		border_y = Screen.height / 2 * pixelToWorldCoeff;
	}

	void Update()
	{
		if ( onScreen )
		{
			currentAlpha -= 1.0f * Time.deltaTime;
			if ( currentAlpha < 0)
			{
				// Alpha is reset to 1 for the next Show, while the loop below hides the drops in
				// this same pass.
				currentAlpha = 1.0f;
				onScreen = false;
			}

			for ( int i = 0; i < currentAmount; i++ )
			{
				if ( !onScreen )
				{
					dropsTransform[i].gameObject.active = false;
				}

				dropsTransform[i].GetComponent<UISprite>().alpha = currentAlpha;
			}
		}
	}

	public void Show()
	{
		if ( onScreen )
		{
			return;
		}

		ShuffleDropsArray();

		currentAmount = Random.Range( 2, 7 );

		for ( int j = 0; j < currentAmount; j++ )
		{
			float x = Random.Range( -border_x, border_x );
			float y = Random.Range( -border_y, border_y );

			// Each new drop is checked against every drop already placed. On overlap it gets fresh
			// coordinates, and i = -1 restarts the check at the first drop after the loop
			// increment.
			for ( int i = 0; i < j; i++)
			{
				if ( IsOverlapping
						(
							x - dropsTransform[j].localScale.x / 2.0f, x + dropsTransform[j].localScale.x / 2.0f,
							y - dropsTransform[j].localScale.y / 2.0f, y + dropsTransform[j].localScale.y / 2.0f,

							dropsTransform[i].localPosition.x - dropsTransform[i].localScale.x / 2,
							dropsTransform[i].localPosition.x + dropsTransform[i].localScale.x / 2,
							dropsTransform[i].localPosition.y - dropsTransform[i].localScale.y / 2,
							dropsTransform[i].localPosition.y + dropsTransform[i].localScale.y / 2
						)
				   )
				{
					x = Random.Range( -border_x, border_x );
					y = Random.Range( -border_y, border_y );
					i = -1;
				}
			}

			dropsTransform[j].localPosition = new Vector3( x, y, 0.0f );
			dropsTransform[j].localEulerAngles = new Vector3( 0.0f, 0.0f, Random.Range( 0.0f, 360.0f ) );
			dropsTransform[j].gameObject.active = true;
		}

		onScreen = true;
	}

	private void ShuffleDropsArray()
	{
		// An in-place Fisher-Yates shuffle, so each Show fills the first currentAmount slots with
		// a random subset of the drops.
		for ( int i = 0; i < dropsTransform.Length - 1; i++ )
		{
			int j = Random.Range( i, dropsTransform.Length );
			Transform tempTransform = dropsTransform[i];
			dropsTransform[i] = dropsTransform[j];
			dropsTransform[j] = tempTransform;
		}
	}

	private bool IsOverlapping( float r1_left, float r1_right, float r1_bottom, float r1_top, float r2_left, float r2_right, float r2_bottom, float r2_top )
	{
		return r1_left <= r2_right && r1_right >= r2_left && r1_top >= r2_bottom && r1_bottom <= r2_top;
	}
}
