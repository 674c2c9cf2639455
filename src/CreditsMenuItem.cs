/*
 * Holds the two labels of one credits entry and sets both texts at once.
 */
using UnityEngine;

public class CreditsMenuItem : MonoBehaviour
{
	[SerializeField] UILabel headingLabel;
	[SerializeField] UILabel textLabel;

	public void SetValues( string heading, string text )
	{
		headingLabel.text = heading;
		textLabel.text = text;
	}
}
