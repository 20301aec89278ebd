/*
 * Picks a platform implementation through Builder: the Android subclass, the plain base class on
 * Windows and macOS players and editors, and null elsewhere. The static InitDefault either
 * downloads the rating JSON when the stored delay has passed (never in the editor) or passes an
 * empty string, which triggers the local load. The instance InitDefault parses the data and saves
 * its update delay. When the data version is newer than the stored one, it saves the file and runs
 * the chain of virtual steps: find self, installed apps, local position, notifications. On the
 * next frame, it fires OnInitialize once and disposes. The base virtuals do nothing.
 */
using UnityEngine;
using System;
using System.IO;

namespace OBTAVEL.PopularNotify
{
    /// <summary>
    /// Базовый класс к набору API, предоставляемых для каждой платформы в отдельности.
    /// На основе параметров, производится подбор подходящих игр, локально.
    /// </summary>
    public class PopularityRating : IDisposable
    {
        /// <summary>
        /// Cleared after its first firing, so each handler runs at most once and later handlers
        /// must subscribe again.
        /// </summary>
        public static event Action<PopularityData, PopularityRating> OnInitialize;

        public PopularityData popularityData;


        public const int default_notify_style = 2;
        public const string default_notify_background_res = "";
        /// <summary>
        /// PlayerPrefs key holding the number of days to wait between downloads.
        /// </summary>
        public const string delayDaysCheckDataPref = "PriorityLogicDelayDays";
        /// <summary>
        /// PlayerPrefs key holding the last download time as a DateTime.ToBinary value written as a
        /// string.
        /// </summary>
        public const string dataNextCheckDatePref = "PriorityLogicCheckDate";
        public const string dataFileResourcePath = "OBTAVELPriorityGames";
        public const string serverHost = "https://data.studio.example/Data/";
        public const string fileOnServer = "PriorityGames.json";

        /// <summary>
        /// Negative sentinels that any real list index, being zero or more, cannot collide with.
        /// </summary>
        public const int NOT_EXIST_IN_LIST = -5;
        public const int NOT_FOUND_LIST = -10;
        public const int NOT_POPULAR = -1;

        /// <summary>
        /// Позиция, на которой игра находится в постоянном, общем списке. До вызова метода
        /// <see cref="PopularityRating.FindSelfInRatingList"/> равна NOT_EXIST_IN_LIST.
        /// </summary>
        public int positionInRatingList = NOT_EXIST_IN_LIST;

        /// <summary>
        /// Позиция в локальном списке. До вызова метода
        /// <see cref="PopularityRating.InitLocalRatingPosition"/> равна NOT_POPULAR.
        /// </summary>
        public int positionLocal = NOT_POPULAR;


        /// <summary>
        /// Protected, so instances come only from Builder or from subclasses.
        /// </summary>
        protected PopularityRating() { }

        public static PopularityRating Builder()
        {
            // Stays null on any platform not listed, iPhonePlayer for example, which makes the
            // static InitDefault return early.
            var rating = default(PopularityRating);

            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    rating = new PopularityRatingAndroid();
                    break;

                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    rating = new PopularityRating();
                    break;
            }

            return rating;
        }

        [AwakeStatic]
        public static void InitDefault()
        {
            // Marked done before Builder runs, so it counts as done even when no implementation
            // exists.
            AwakeStaticAttribute.Done(typeof(PopularityRating));

            var rating = Builder();
            if (rating == null)
                return;

            Subscribe();

            // In the editor, or before the delay has passed, an empty string goes to the instance
            // method, which then loads locally.
            if (!Application.isEditor && IsShouldDownloadData())
                CoroutineHandler.Start(PopularityData.DownloadData(dataFileServerURL, rating.InitDefault));
            else
                rating.InitDefault(string.Empty);
        }

        public void InitDefault(string dataJson)
        {
            // An empty string means no fresh download, so data comes from disk or Resources.
            if (string.IsNullOrEmpty(dataJson))
            {
                // Загрузка PopularityData локальная
                if (!LoadLocalDataJson(ref dataJson))
                    return;
            }
            else
            {
                // Only a downloaded JSON stamps the check time, which makes the next download wait
                // the stored number of days.
                SetTimeCheckVersionData();
            }

            popularityData = JsonUtility.FromJson<PopularityData>(dataJson);
            SetDelayCheckVersionDays(popularityData.delayUpdateDays);

            // In the base class, the stored version is int.MaxValue, so no data can be newer. The
            // base therefore only reads GetLastRatingPosition, which returns NOT_POPULAR.
            var currentVersion = GetStoredDataVersion();
            if (currentVersion < popularityData.version)
                UpdateLocalData(popularityData, dataJson);
            else
                positionLocal = GetLastRatingPosition();

            // InitializeDoneCall is queued on the dispatcher rather than run now; in the editor
            // outside play mode it runs immediately.
            NextFrameCall.Add(InitializeDoneCall);
        }

        public void InitializeDoneCall()
        {
            if (OnInitialize != null)
            {
                OnInitialize(popularityData, this);
                OnInitialize = null;
            }

            // Runs whether or not anyone subscribed.
            Dispose();
        }

        /// <summary>
        /// Обновление локальных данных
        /// </summary>
        public void UpdateLocalData(PopularityData popularityData, string dataJson)
        {
            var popularyDir = Application.persistentDataPath + Path.DirectorySeparatorChar + "Priority";
            if (!Directory.Exists(popularyDir))
                Directory.CreateDirectory(popularyDir);

            var path = GetPopularityDataPath();
            // The version is stored only after the file is written, so a failed save leaves the
            // old version and the next run compares against it again.
            if (!String.IsNullOrEmpty(path))
            {
                File.WriteAllText(path, dataJson);
                SetStoredDataVersion(popularityData.version);
            }
            else
            {
                Debug.LogError("PopularityRating: Can not be saved because native GetPopularityDataPath() is empty.");
            }

            // The order matters: native data is passed in before FindSelfInRatingList searches it.
            InitNativePopularityData(dataJson);
            FindSelfInRatingList();

            // A game absent from the list gets NOT_POPULAR, and no notifications or analytics
            // event follow.
            if (positionInRatingList == NOT_EXIST_IN_LIST)
            {
                // Если игры нет в списке, постоянному списку будет присвоена позиция NOT_POPULAR.
                positionInRatingList = NOT_POPULAR;
            }
            else
            {
                FindAllInstalledApps();
                InitLocalRatingPosition();
                CancelSelfNotifications();
                CheckOtherLocalRatingModules();

                SetNotificationStyle(default_notify_style, default_notify_background_res);
                BuildNotifications();

                var notifyMsg = "Rating:";

                // Only positions 1 to 7 are reported by number. Position 3 logs "Rating:3", while
                // 0, −1 or 8 log "Rating:Not popular".
                if (positionLocal < 1 || positionLocal > 7)
                    notifyMsg += "Not popular";
                else
                    notifyMsg += positionLocal;

                AnalyticsManager.LogEvent(AnalyticsEvents.Notification, notifyMsg);
            }
        }

        /// <summary>
        /// Tries the stored file first and falls back to the TextAsset in Resources. It returns
        /// false only when neither yields text; a caller's non-empty dataJson is kept when no file
        /// exists.
        /// </summary>
        public bool LoadLocalDataJson(ref string dataJson)
        {
            var path = GetPopularityDataPath();
            if (!String.IsNullOrEmpty(path) && File.Exists(path))
                dataJson = File.ReadAllText(path);

            if (String.IsNullOrEmpty(dataJson))
            {
                // Файл из Resources
                var defaultLocalData = Resources.Load<TextAsset>(dataFileResourcePath);
                if (defaultLocalData)
                    dataJson = defaultLocalData.text;
                else
                {
                    Debug.LogError("PopularityRating: PopularityData not found. Initialization Popularity modules are canceled.");
                    return false;
                }
            }

            return true;
        }

        public static string dataFileServerURL
        {
            get
            {
                // WindowsEditor shares the Android file and OSXEditor the iOS one. Other platforms
                // get an empty segment, giving serverHost + fileOnServer.
                var platform = string.Empty;

                switch (Application.platform)
                {
                    case RuntimePlatform.WindowsEditor:
                    case RuntimePlatform.Android:
                        platform = "Android";
                        break;

                    case RuntimePlatform.IPhonePlayer:
                    case RuntimePlatform.OSXEditor:
                        platform = "IOS";
                        break;
                }

                // The parts join with no separator, so on Android the path ends in
                // "AndroidPriorityGames.json".
                return serverHost + platform + fileOnServer;
            }
        }

        /// <summary>
        /// Подписка платформенного модуля на смену языка.
        /// </summary>
        public static void Subscribe()
        {
            // Only Android subscribes to language changes, and it pushes the current language at
            // once so the native side starts in sync.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    Languages.OnLangChange += PopularityRatingAndroid.SetLanguage;
                    PopularityRatingAndroid.SetLanguage(Languages.GetLanguage());
                    break;
            }
        }

        public static void Unsubscribe()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    Languages.OnLangChange -= PopularityRatingAndroid.SetLanguage;
                    break;
            }
        }

        public static bool IsShouldDownloadData()
        {
            // No stored time means nothing was ever downloaded, so a download is due.
            var firstCheck = PlayerPrefs.GetString(dataNextCheckDatePref, string.Empty);
            if (string.IsNullOrEmpty(firstCheck))
                return true;

            var delay = PlayerPrefs.GetInt(delayDaysCheckDataPref, 1);
            // Example: stored time T and a delay of 3 give true only once the current time is
            // strictly later than T plus 3 days. The delay defaults to 1 day when never set.
            var ticks = long.Parse(firstCheck);

            var nextCheckDate = DateTime.FromBinary(ticks);
            nextCheckDate = nextCheckDate.AddDays(delay);

            var shouldCheck = DateTime.Compare(DateTime.Now, nextCheckDate);
            return shouldCheck > 0;
        }

        public static void SetTimeCheckVersionData()
        {
            PlayerPrefs.SetString(dataNextCheckDatePref, DateTime.Now.ToBinary().ToString());
        }

        public static void SetDelayCheckVersionDays(int delayDays)
        {
            PlayerPrefs.SetInt(delayDaysCheckDataPref, delayDays);
            // The save is queued as a one-time call, so several settings changed in one frame
            // share a single PlayerPrefs.Save.
            NextFrameCall.SavePrefs();
        }

        /// <summary>
        /// Определяет позицию alias в массиве list
        /// </summary>
        /// <returns> Индекс в массиве или NOT_EXIST_IN_LIST </returns>
        public static int FindAliasInList(string alias, string[] list)
        {
            // Linear scan that returns the first matching index; an empty list or no match gives
            // NOT_EXIST_IN_LIST.
            for (int i = 0; i < list.Length; i++)
            {
                if (alias == list[i])
                    return i;
            }

            return NOT_EXIST_IN_LIST;
        }


        /// <summary>
        /// Данный метод следует переопределить в платформенных классах. Этот метод будет передавать
        /// все JsonData в платформу.
        /// </summary>
        protected virtual PopularityRating InitNativePopularityData(string jsonData) { return this; }

        /// <summary>
        /// Проверить, есть ли данное приложение в постоянном списке игр
        /// <see cref="PopularityRating.positionInRatingList">positionInRatingList</see>
        /// </summary>
        public virtual PopularityRating FindSelfInRatingList() { return this; }


        /// <summary>
        /// Проверить, какие приложения установлены
        /// </summary>
        public virtual PopularityRating FindAllInstalledApps() { return this; }
        /// <summary>
        /// Получить все установленные приложения
        /// </summary>
        public virtual string[] GetInstalledAlias() { return new string[] { }; }
        /// <summary>
        /// Генерация локального списка
        /// </summary>
        public virtual PopularityRating InitLocalRatingPosition() { return this; }
        /// <summary>
        /// Получить последнее сохраненное значение позиции в Рейтинге, сохраненное в InitLocalRatingPosition()
        /// </summary>
        public virtual int GetLastRatingPosition() { return NOT_POPULAR; }


        /// <summary>
        /// Отмена локальных нотификаций для данного приложения.
        /// </summary>
        public virtual PopularityRating CancelSelfNotifications() { return this; }
        /// <summary>
        /// Проверка других локальных модулей Рейтинга
        /// </summary>
        public virtual PopularityRating CheckOtherLocalRatingModules() { return this; }


        /// <summary>
        /// Построение нотификаций для данного приложения
        /// </summary>
        public virtual PopularityRating BuildNotifications() { return this; }
        /// <summary>
        /// Режим планирования нотификаций
        /// </summary>
        public virtual PopularityRating SetModeScheduleNotify(byte mode = 2) { return this; }


        /// <summary>
        /// Вызывается перед BuildNotifications()
        /// </summary>
        public virtual PopularityRating SetNotificationStyle(int style, string background) { return this; }

        /// <summary>
        /// Индивидуальный настраиваемый текст
        /// </summary>
        public virtual PopularityRating SetNotificationText(string title, string message) { return this; }

        /// <summary>
        /// Текст нотификаций из загруженных данных.
        /// </summary>
        public virtual PopularityRating SetNotificationTextFromServer() { return this; }


        /// <summary>
        /// Версия локальной копии json-файла Рейтинга игр.
        /// </summary>
        public virtual int GetStoredDataVersion() { return int.MaxValue; }

        /// <summary>
        /// Сохранение версии локального файла.
        /// </summary>
        public virtual PopularityRating SetStoredDataVersion(int version) { return this; }


        /// <summary>
        /// Путь к локальному файлу данных.
        /// </summary>
        public virtual string GetPopularityDataPath() { return Application.persistentDataPath + "/LocalPriorityGames.json"; }

        /// <summary>
        /// No-op in the base class; InitializeDoneCall calls it once initialization is reported.
        /// </summary>
        public virtual void Dispose() { }
    }
}
