/*
 * Sends each analytics event to both Google Analytics and Unity Analytics, each with its own
 * mapping. Both mappings drop the ad click and ad error events. Screen logs go to
 * GoogleAnalytics.LogScreen and to a Unity event with a screen parameter. Other events become a
 * category/action pair for Google and a named event with a parameter dictionary for Unity.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace OBTAVEL
{
	public static class AnalyticsManager
	{
		const int event_name_limit = 40;

		public static void LogEvent(AnalyticsEvents _event, string _message = "")
		{
			if (_event == AnalyticsEvents.LogScreen)
			{
				_message += GetGameMode();
			}

			LogMessage("LogEvent ( " + _event + ", " + _message + " )");

			LogGoogleAnalyticsEvent(_event, _message);
			LogUnityEvent(_event, _message);
		}

		/// <summary>
		/// Errors always reach the console; other messages only when the analytics debug setting is
		/// on.
		/// </summary>
		private static void LogMessage(string message, bool error = false)
		{
			message = "AnalyticsManager :: " + message;

			if (error)
			{
				Debug.LogError(message);
			}
			else
			{
				if (OBTAVELSettings.settings.analytics_manager_debug)
				{
					Debug.Log(message);
				}
			}
		}

		private static void LogGoogleAnalyticsEvent(AnalyticsEvents _event, string _message)
		{
			string _category, _action;
			string _label = string.Empty;
			int _value = 0;
			
			// Every case either returns or sets both _category and _action. An empty message in
			// the default or LevelComplete case leaves _action empty and takes the error branch
			// below.
			switch (_event)
			{
			case AnalyticsEvents.LogScreen:
				{
					GoogleAnalytics.LogScreen(_message);
					return;
				}

			case AnalyticsEvents.BannerClicked:
			case AnalyticsEvents.InterstitialClicked:
			case AnalyticsEvents.NeatPlugError:
			case AnalyticsEvents.HomeAdsError:
				{
					return;
				}

			default:
				{
					_category = _event.ToString();
					_action   = _message;
					break;
				}

			case AnalyticsEvents.StartApplication:
			case AnalyticsEvents.CloseApplication:
				{
					_category = _event.ToString();
					_action   = _event.ToString();
					break;
				}

			case AnalyticsEvents.OpenPub:
				{
					_category = "Promo";
					_action   = "OpenURL " + Application.platform + ": MoreGames";
					break;
				}

			case AnalyticsEvents.OpenPromo:
				{
					_category = "Promo";
					_action   = "OpenURL " + Application.platform + ": " + _message;
					break;
				}

			case AnalyticsEvents.LevelComplete:
				{
					_category = "LevelComplete";
					_action   = _message;
					break;
				}
			}

			if (!string.IsNullOrEmpty(_category) && !string.IsNullOrEmpty(_action))
			{
				GoogleAnalytics.LogEvent(_category, _action, _label, _value);
			}
			else
			{
				LogMessage("LogGoogleAnalyticsEvent : not enough args", true);
			}
		}

		private static void LogUnityEvent(AnalyticsEvents _event, string _message)
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			
			string _eventName = null;
			
			switch (_event)
			{
			case AnalyticsEvents.LogScreen:
				{
					_eventName = _event.ToString();
					dict.Add("screen", _message);
					break;
				}

			case AnalyticsEvents.BannerClicked:
			case AnalyticsEvents.InterstitialClicked:
			case AnalyticsEvents.NeatPlugError:
			case AnalyticsEvents.HomeAdsError:
				{
					return;
				}

			default:
				{
					_eventName = _event.ToString();
					dict.Add("message", _message);
					break;
				}

			// These send the event with an empty parameter dictionary.
			case AnalyticsEvents.StartApplication:
			case AnalyticsEvents.CloseApplication:
				{
					_eventName = _event.ToString();
					break;
				}

			// OpenPub and OpenPromo share the Promo event name and differ by the parameter key,
			// which includes the runtime platform.
			case AnalyticsEvents.OpenPub:
				{
					_eventName = "Promo";
					dict.Add("MoreGames " + Application.platform, _message);
					break;
				}

			case AnalyticsEvents.OpenPromo:
				{
					_eventName = "Promo";
					dict.Add("OpenURL " + Application.platform, _message);
					break;
				}

			case AnalyticsEvents.LevelComplete:
				{
					_eventName = _event.ToString();
					// The message is a semicolon list of name:value pairs;
					// "score:12;time:3.5;mode:hard" gives score 12f, time 3.5f and mode "hard".
					// Float is tried first, so whole numbers are stored as float. Entries with no
					// colon, a leading colon or nothing after it are skipped. A repeated name
					// makes Dictionary.Add throw.
					string[] _params = _message.Split(';');
					foreach (string _curr_param in _params)
					{
						if (!string.IsNullOrEmpty(_curr_param))
						{
							int colon_pos = _curr_param.IndexOf(':');
							if ((colon_pos > 0) && (colon_pos < _curr_param.Length - 1))
							{
								string param_name = _curr_param.Substring(0, colon_pos);
								string param_val  = _curr_param.Substring(colon_pos + 1);
								
								object val;
								float f_val = 0;
								int i_val = 0;
								if (float.TryParse(param_val, out f_val))
								{
									val = f_val;
									LogMessage(_eventName + " param " + param_name + " is float");
								}
								else
								if (int.TryParse(param_val, out i_val))
								{
									val = i_val;
									LogMessage(_eventName + " param " + param_name + " is int");
								}
								else
								{
									val = param_val;
									LogMessage(_eventName + " param " + param_name + " is string");
								}
								
								dict.Add(param_name, val);
							}
						}
					}
					break;
				}
			}

			if (!string.IsNullOrEmpty(_eventName))
			{
				Analytics.CustomEvent(_eventName, dict);
			}
		}

		public static string GetGameMode()
		{
			string mode = string.Empty;

			int level = 0;

			if (level > 0)
			{
				mode = "_" + level;
			}

			return mode;
		}
	}
}
