using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace OBTAVEL.PopularNotify
{
    /// <summary>
    /// The popularity data of the studio's games (PriorityGames.json on the server, a copy in
    /// Resources/OBTAVELPriorityGames.json), read with JsonUtility.
    /// </summary>
    [Serializable]
    public class PopularityData
    {
        /// <summary>
        /// Grows with every change of the data; a newer version replaces the local copy.
        /// </summary>
        public int version;

        /// <summary>
        /// Days to wait before the data is downloaded again.
        /// </summary>
        public int delayUpdateDays;

        /// <summary>
        /// Aliases (application ids) of the games made for children.
        /// </summary>
        public string[] childrenGames = new string[0];

        private const int download_timeout_seconds = 30;
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(download_timeout_seconds) };

        /// <summary>
        /// Coroutine: downloads the text at url in the background and hands it to callback on the
        /// main thread, or null when the download fails.
        /// </summary>
        public static IEnumerator DownloadData(string url, Action<string> callback)
        {
            Task<string> download = Task.Run(() => client.GetStringAsync(url));
            while (!download.IsCompleted)
            {
                yield return null;
            }

            string text = null;
            if (download.Status == TaskStatus.RanToCompletion)
            {
                text = download.Result;
            }
            else
            {
                Exception error = download.Exception != null ? download.Exception.GetBaseException() : null;
                Debug.LogWarning("PopularityData: download of " + url + " failed: " + (error != null ? error.Message : "cancelled"));
            }

            if (callback != null)
            {
                callback(text);
            }
        }
    }
}
