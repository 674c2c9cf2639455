using UnityEngine;

/// <summary>
/// Мультинадпись для значения дистанции.
/// </summary>
public class UIMultiLabelForDistance : UIMultiLabel {

	public override void SetText(int value) {
		// Displays the value through the distance formatter instead of the big-int one.
		SetText(TextFormatting.FormatDistanceValueToText(value));
	}
}
