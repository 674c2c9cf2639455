using System.Collections.Generic;
using UnityEngine;

public class StatisticsRunsContainer : MonoBehaviour
{
	private StatisiticsRunsItem[] m_items;
	
	private void Awake()
	{
		this.m_items = base.GetComponentsInChildren<StatisiticsRunsItem>(true);
	}

	private void OnEnable()
	{
		this.Refresh();
	}
	
	private void Refresh()
	{
		ICollection<LocalRunsHistory.RunData> bestRuns = MonoSingleton<LocalRunsHistoryScript>.Instance.GetBestRuns();
		int num = 0;
		foreach (LocalRunsHistory.RunData current in bestRuns)
		{
			// Runs beyond the number of rows are dropped; rows without a run are cleared below.
			if (num >= this.m_items.Length)
			{
				break;
			}
			this.m_items[num].SetRunData(current, num + 1);
			num++;
		}
		while (num < this.m_items.Length)
		{
			this.m_items[num].SetEmpty();
			num++;
		}
	}
}
