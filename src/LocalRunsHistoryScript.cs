/*
 * Singleton front for the local run history, loaded in Init. The shown name comes from a custom
 * name if set, otherwise the authenticated GameCenter user, otherwise "Player".
 */
using System;
using UnityEngine;

public class LocalRunsHistoryScript : MonoSingleton<LocalRunsHistoryScript>
{
    public const string DEFAULT_PLAYER_NAME = "Player";

    private string m_customPlayerName;
    private readonly LocalRunsHistory m_history = new LocalRunsHistory();

    public override void Init()
    {
        base.Init();
        m_history.Load();
        
        m_customPlayerName = PlayerPrefs.GetString(PlayerPrefKeys.CUSTOM_PLAYER_NAME, null);
        // An empty stored name is treated as no custom name.
        if (string.IsNullOrEmpty(m_customPlayerName))
        {
            m_customPlayerName = null;
        }
    }

    public string GetPlayerName()
    {
        if (m_customPlayerName != null)
        {
            return m_customPlayerName;
        }
        if (GameCenter.HasInstance() && GameCenter.Instance.isAuthenticated)
        {
            return GameCenter.Instance.userName;
        }
        return DEFAULT_PLAYER_NAME;
    }

    public void SetPlayerName(string newName)
    {
        // Stores a custom name only when it differs from the current shown name, so entering the
        // GameCenter name leaves no custom name saved.
        if (!newName.Equals(GetPlayerName()))
        {
            m_customPlayerName = newName;
            PlayerPrefs.SetString(PlayerPrefKeys.CUSTOM_PLAYER_NAME, m_customPlayerName);
        }
    }

    public void OnRunFinish(int distance, int score, DateTime timestamp)
    {
        // Each finished run is saved at once, recording the name in effect at that moment.
        m_history.Add(new LocalRunsHistory.RunData(GetPlayerName(), distance, score, timestamp));
        m_history.Save();
    }

    public System.Collections.Generic.ICollection<LocalRunsHistory.RunData> GetBestRuns()
    {
        return m_history.GetBestRuns();
    }

    public void Reset()
    {
        m_history.Reset();
    }
}
