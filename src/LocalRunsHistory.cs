/*
 * Keeps the best ten runs, ordered by distance descending and then by earlier timestamp, and
 * persists them in PlayerPrefs under numbered keys. Each run is stored as four Base64 fields
 * joined by "|", and Load rebuilds the list through Add so it is sorted and trimmed the same way
 * as new runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class LocalRunsHistory {
    private const string PLAYER_PREFS_KEY_PREFIX = "RunData_";
    private const int MAX_RUNS = 10;

    /// <summary>
    /// Capacity 11 because Add inserts before trimming back to ten.
    /// </summary>
    private readonly SortedList<RunData, RunData> m_runs = new SortedList<RunData, RunData>(MAX_RUNS + 1, RunData.DistanceTimeComparer.Instance);

    public void Save()
    {
        for (int i = 0; i < m_runs.Count; i++)
        {
            PlayerPrefs.SetString(PLAYER_PREFS_KEY_PREFIX + i, m_runs.Values[i].SerializeToString());
        }
    }

    public void Load()
    {
        m_runs.Clear();

        for (int i = 0; i < MAX_RUNS; i++)
        {
            string serializedRun = PlayerPrefs.GetString(PLAYER_PREFS_KEY_PREFIX + i, null);
            // Stops at the first missing or empty key; later keys are not read.
            if (string.IsNullOrEmpty(serializedRun))
            {
                break;
            }
            RunData runData = RunData.DeserializeFromString(serializedRun);
            Add(runData);
        }
    }

    public void Add(RunData runData)
    {
        // SortedList rejects duplicate keys, so a run comparing equal to a stored one (same
        // distance and timestamp) makes this throw.
        m_runs.Add(runData, runData);

        while (m_runs.Count > MAX_RUNS) {
            // The last entry is the shortest run, or the later one among equal distances.
            m_runs.RemoveAt(m_runs.Count - 1);
        }
    }

    public void Reset()
    {
        for (int i = 0; i < MAX_RUNS; i++)
        {
            PlayerPrefs.DeleteKey(PLAYER_PREFS_KEY_PREFIX + i);
        }

        m_runs.Clear();
    }

    public ICollection<RunData> GetBestRuns()
    {
        return m_runs.Values;
    }

    public class RunData
    {
        private static readonly string[] SEPARATORS = new [] {"|"}; 

        public string playerName { get; private set; }
        public int distance { get; private set; }
        public int score { get; private set; }
        public DateTime timestamp { get; private set; }

        public RunData(string playerName, int distance, int score, DateTime timestamp)
        {
            this.playerName = playerName;
            this.distance = distance;
            this.score = score;
            this.timestamp = timestamp;
        }

        public static RunData DeserializeFromString(string serizalizedData)
        {
            string[] decoded = serizalizedData.Split(SEPARATORS, StringSplitOptions.None);

            // Input must split into exactly four fields; anything else throws before decoding.
            if (decoded.Length != 4)
            {
                throw new ApplicationException("Bad data - " + decoded.Length);
            }

            var playerName = TextConverting.DecodeFrom64(decoded[0]);
            var distance = int.Parse(TextConverting.DecodeFrom64(decoded[1]));
            var score = int.Parse(TextConverting.DecodeFrom64(decoded[2]));
            // Timestamps are written and read in the invariant culture, so a change of the device's
            // region or language does not change how saved runs read.
            var timestamp = DateTime.Parse(TextConverting.DecodeFrom64(decoded[3]), CultureInfo.InvariantCulture);
            return new RunData(playerName, distance, score, timestamp);
        }

        public string SerializeToString()
        {
            return string.Join(SEPARATORS[0], new [] { 
                TextConverting.EncodeTo64(playerName), 
                TextConverting.EncodeTo64(distance.ToString()), 
                TextConverting.EncodeTo64(score.ToString()), 
                TextConverting.EncodeTo64(timestamp.ToString(CultureInfo.InvariantCulture))
            });
        }

        public class DistanceTimeComparer : IComparer<RunData>
        {
            public static readonly IComparer<RunData> Instance = new DistanceTimeComparer();

            public int Compare(RunData x, RunData y)
            {
                // Nulls sort before every run.
                if (x == null && y == null)
                {
                    return 0;
                }
                if (x == null)
                {
                    return -1;
                }
                if (y == null)
                {
                    return 1;
                }
                // Negated so longer runs sort first: 300 against 200 gives -1, placing 300 ahead.
                // Equal distances put the earlier timestamp first.
                int distanceResult = -x.distance.CompareTo(y.distance);
                if (distanceResult != 0)
                {
                    return distanceResult;
                }
                return x.timestamp.CompareTo(y.timestamp);
            }
        }

    }
}
