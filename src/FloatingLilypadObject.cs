/*
 * Animates a lily pad that enters from one screen edge, eases to its placed position, then drifts
 * around it. Awake takes the scene position as the target, offsets an off-screen start from it,
 * and hides the object. StartMoving starts the coroutine from there, and Hide stops it and returns
 * the pad to the start.
 */
using UnityEngine;
using System.Collections;

public class FloatingLilypadObject : MonoBehaviour  
{
	public enum Side
	{
		Top,
		Bottom,
		Left,
		Right,
	};

	[SerializeField] UIMultiLabel rankLabel;
	[SerializeField] UISprite leafSprite;

	[SerializeField] Side floatFromSide;

	private const float MOVING_TO_TARGET_THRESHOLD = 1.5f;
	
	private const float MAX_FLOATING_RADIUS = 10.0f;

	private const float TURNING_SPEED = 1.0f;
	private const float FLOATING_SPEED = 3.0f;
	
	private Transform m_transform;
	
	private Vector3 m_targetPos;
	private Vector3 m_startingPos;

	protected void Awake()
	{
		m_transform = transform;
		// The position set in the scene is taken as where the pad comes to rest.
		m_targetPos = m_transform.localPosition;
		CalculateStartingPos();

		gameObject.SetActiveRecursively(false);
	}

	private void CalculateStartingPos()
	{
		m_startingPos = m_targetPos;
		
		UIRoot gameMenuUIRoot = UIRoot.list[ 0 ];

		float screenHeight = gameMenuUIRoot.activeHeight;
		float screenWidth = screenHeight * Screen.width / Screen.height;

		// The sprite size is scaled into activeHeight units. The start is shifted by half the
		// screen plus half the sprite; for example, height 640 and sprite height 100 move a Top
		// pad up by 370.
		Vector2 relativeTextureSize = leafSprite.relativeSize;
		relativeTextureSize.x *= leafSprite.transform.localScale.x;
		relativeTextureSize.y *= leafSprite.transform.localScale.y;

		switch (floatFromSide)
		{
			case Side.Top:
				m_startingPos.y += ( screenHeight + relativeTextureSize.y ) / 2f;
				break;
				
			case Side.Bottom:
				m_startingPos.y -= ( screenHeight + relativeTextureSize.y ) / 2f;
				break;
				
			case Side.Left:
				m_startingPos.x -= ( screenWidth + relativeTextureSize.x ) / 2f;
				break;
				
			case Side.Right:
				m_startingPos.x += ( screenWidth + relativeTextureSize.x ) / 2f;
				break;
				
			default:
				throw new System.ApplicationException("Bad anchor: " + floatFromSide);
		}

	}
	
	public void SetRank( int rank )
	{
		rankLabel.SetText( TextFormatting.FormatIntValueToText( rank ) );
	}

	public void SetText( string text )
	{
		rankLabel.SetText( text );
	}

	public void StartMoving()
	{
		m_transform.localPosition = m_startingPos;
		
		gameObject.SetActiveRecursively(true);
		StartCoroutine( MovingSequence() );
	}

	public void Hide()
	{
		StopAllCoroutines();
		m_transform.localPosition = m_startingPos;

		gameObject.SetActiveRecursively(false);
	}
	
	private IEnumerator MovingSequence()
	{
		//1. Moving to target point
		while ( ( m_targetPos - m_transform.localPosition ).sqrMagnitude > MOVING_TO_TARGET_THRESHOLD * MOVING_TO_TARGET_THRESHOLD )
		{
			float deltaTime = Time.deltaTime;
			Vector3 newPosition = m_transform.localPosition;
			
			Vector3 offsetFromTarget = newPosition - m_targetPos;
			
			// Each frame closes a deltaTime fraction of the remaining gap, so at 60 fps a 300-unit
			// gap shrinks by 5. The loop stops within 1.5 units of the target.
			newPosition -= offsetFromTarget * deltaTime;
			
			m_transform.localPosition = newPosition;
			
			yield return null;
		}
		
		//2. Floating around the reached point
		Vector3 localCenter = m_transform.localPosition;
		Vector3 targetPoint = new Vector3( 0, 0, 0 );
		Vector3 lastMoveVector = new Vector3( 1, 0, 0 );
		
		float timeMovingLeft = 0;
		
		while ( true )
		{
			if ( timeMovingLeft <= 0 )
			{
				// A new waypoint lies 10/3 to 10 units from the reached point, at a whole-degree
				// angle because the int overload is used. The time allowed is distance over speed,
				// so 6 units gives 2 seconds.
				float radius = Random.Range( MAX_FLOATING_RADIUS / 3, MAX_FLOATING_RADIUS );
				float angle = Random.Range( 0, 360 );
				targetPoint = localCenter + PolarToDecartCoords( radius, angle );
				timeMovingLeft = ( targetPoint - m_transform.localPosition ).magnitude / FLOATING_SPEED;
			}
			else
			{
				float deltaTime = SystemTimeProvider.Instance.deltaTime;
				timeMovingLeft -= deltaTime;
								
				Vector3 neededMoveVector = targetPoint - m_transform.localPosition;
				// The heading turns toward the waypoint by at most one radian per second, so the
				// pad curves at constant speed and may miss the waypoint when time runs out.
				lastMoveVector = Vector3.RotateTowards( lastMoveVector, neededMoveVector, TURNING_SPEED * deltaTime, float.PositiveInfinity );
				lastMoveVector.Normalize();

				m_transform.localPosition += lastMoveVector * FLOATING_SPEED * deltaTime;
			}
			
			yield return null;
		}
	}
	
	private static Vector3 PolarToDecartCoords(float radius, float angle)
	{
		float angleInRad = angle * Mathf.Deg2Rad;
		// Angle 0 points along +y and increases clockwise, since sine gives x and cosine gives y.
		return new Vector3( radius * Mathf.Sin( angleInRad ), radius * Mathf.Cos( angleInRad ), 0 );
	}
}
