/*
 * Fills the child run rows each time the object is enabled. The best runs go into rows in order,
 * numbered from 1. Runs beyond the row count are dropped, and leftover rows are blanked.
 */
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
		int row = 0;
		foreach (LocalRunsHistory.RunData run in bestRuns)
		{
			if (row >= this.m_items.Length)
			{
				break;
			}
			this.m_items[row].SetRunData(run, row + 1);
			row++;
		}
		while (row < this.m_items.Length)
		{
			this.m_items[row].SetEmpty();
			row++;
		}
	}
}
