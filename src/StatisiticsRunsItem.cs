/*
 * Shows one row of the best-runs list. SetRunData writes a numbered player name, a formatted
 * distance and how long ago the run was, and shows the row background; SetEmpty blanks the texts
 * and hides the background.
 */
using UnityEngine;

public class StatisiticsRunsItem : MonoBehaviour
{
	[SerializeField]
	private UILabel playerNameLabel;
	[SerializeField]
	private UILabel recordValueLabel;
	[SerializeField]
	private UILabel dateLabel;
	[SerializeField]
	private UISprite recordBg;

	public void SetRunData(LocalRunsHistory.RunData runData, int position)
	{
		this.playerNameLabel.text = string.Format("{0}. {1}", position, runData.playerName);
		this.recordValueLabel.text = TextFormatting.FormatDistanceValueToText(runData.distance);
		this.dateLabel.text = TextFormatting.FormateDateToAgo(runData.timestamp);
		this.recordBg.gameObject.active = true;
	}

	public void SetEmpty()
	{
		this.playerNameLabel.text = string.Empty;
		this.recordValueLabel.text = string.Empty;
		this.dateLabel.text = string.Empty;
		this.recordBg.gameObject.active = false;
	}
}
