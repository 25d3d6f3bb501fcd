/*
 * Counts session attempts. SessionAttempts lives only in memory for this run, while the two totals
 * go to PlayerPrefs on each read and write and give 0 before any value is set. StorageManager
 * reaches the instance held by Singleton<Managers>.
 */
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Session attempts of this run; the totals are kept in PlayerPrefs.
    /// </summary>
    public class StorageData
    {
        const string k_PlayerPrefTotalSessionAttempts = "StorageData.TotalSessionAttempts";
        const string k_PlayerPrefTotalVideosWatched = "StorageData.TotalVideosWatched";

        public int SessionAttempts;

        public int TotalSessionAttempts
        {
            get { return PlayerPrefs.GetInt(k_PlayerPrefTotalSessionAttempts, 0); }
            // SetInt keeps the value in memory; Unity writes it to disk on PlayerPrefs.Save or on
            // a normal quit.
            set { PlayerPrefs.SetInt(k_PlayerPrefTotalSessionAttempts, value); }
        }

        public int TotalVideosWatched
        {
            get { return PlayerPrefs.GetInt(k_PlayerPrefTotalVideosWatched, 0); }
            set { PlayerPrefs.SetInt(k_PlayerPrefTotalVideosWatched, value); }
        }
    }

    public class GlobalStorage
    {
        public StorageData StorageData = new StorageData();
    }

    public static class StorageManager
    {
        public static StorageData StorageData
        {
            get { return Singleton<Managers>.Instance.Global.Storage.StorageData; }
        }
    }
}
