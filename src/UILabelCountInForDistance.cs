using UnityEngine;

/// <summary>
/// Надпись с анимацией наращивания значения дистанции.
/// </summary>
public class UILabelCountInForDistance : UILabelCountIn {

	public override void SetText(int value) {
		// Displays the value through the distance formatter instead of the big-int one.
		SetText(TextFormatting.FormatDistanceValueToText(value));
	}
}
