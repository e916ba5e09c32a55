using DeltaDNA;
using UnityEngine;

namespace DeltaDNASystem
{
	/// <summary>
	/// Default client and device info events.
	/// Static class for sending events on game start.
	/// </summary>
	public class DefaultEvent
	{
		/// <summary>
		/// Sends the default DeltaDNA events.
		/// </summary>
		public static void Send()
		{
			// Game started is queued before client device, and both go through the cache, so this
			// order holds even before initialisation.
			SendGameStartedEvent();
			SendClientDeviceEvent();
		}

		/// <summary>
		/// Sends the new player event and clears the first run flag.
		/// </summary>
		public static void SendNewPlayerEvent()
		{
			GameEvent gameEvent = GenericEvent.Generate("newPlayer");
			gameEvent.AddParam("deviceName", ClientInfo.DeviceName);
			// The country is added only when it is known, so the parameter may be missing from the
			// event.
			if (!string.IsNullOrEmpty(ClientInfo.CountryCode))
			{
				gameEvent.AddParam("userCountry", ClientInfo.CountryCode);
			}
			EventCache.TriggerOrCacheEvent(gameEvent);
			// The flag is cleared straight after queuing, even if the event is only cached, so a
			// later run does not send newPlayer again.
			DrPlayerPrefs.SetInt("DDSDK_FIRST_RUN", 0);
		}

		/// <summary>
		/// Sends the client device DeltaDNA event.
		/// </summary>
		private static void SendClientDeviceEvent()
		{
			GameEvent gameEvent = GenericEvent.Generate("clientDevice");
			gameEvent.AddParam("deviceName", ClientInfo.DeviceName);
			gameEvent.AddParam("deviceType", ClientInfo.DeviceType);
			gameEvent.AddParam("operatingSystem", ClientInfo.OperatingSystem);
			gameEvent.AddParam("operatingSystemVersion", ClientInfo.OperatingSystemVersion);
			gameEvent.AddParam("timezoneOffset", ClientInfo.TimezoneOffset);
			gameEvent.AddParam("userLanguage", ClientInfo.LanguageCode);
			// On PS4 a fixed hardware name is sent in place of the device model.
			if (DrPlatform.IsCurrentPlatform(DrPlatform.DrPlatformType.PS4))
			{
				gameEvent.AddParam("hardwareVersion", "PS4");
			}
			else
			{
				gameEvent.AddParam("hardwareVersion", ClientInfo.DeviceModel);
			}
			if (!string.IsNullOrEmpty(ClientInfo.Manufacturer))
			{
				gameEvent.AddParam("manufacturer", ClientInfo.Manufacturer);
			}

			// send extra PC hardware information
			if (DrPlatform.IsCurrentPlatform(DrPlatform.DrPlatformType.Steam))
			{
				// Steam builds pack GPU id, name, memory size and shader level into one string
				// separated by semicolons.
				gameEvent.AddParam("gpu", SystemInfo.graphicsDeviceID + ";" + SystemInfo.graphicsDeviceName + ";" +
					SystemInfo.graphicsMemorySize + ";" + SystemInfo.graphicsShaderLevel);
			}

			EventCache.TriggerOrCacheEvent(gameEvent);
		}

		/// <summary>
		/// Sends the game started event.
		/// </summary>
		private static void SendGameStartedEvent()
		{
			// The battery level is cast to an int before it is sent as the charger value.
			int chargeState = (int)MobileBatteryLife.GetCurrentBatteryLevel();

			GameEvent gameEvent = GenericEvent.Generate("gameStarted");
			gameEvent.AddParam("clientVersion", DDNA.Instance.ClientVersion);
			gameEvent.AddParam("localisation", Singleton<LocalisationManager>.Instance.CurrentLanguage.ToString());
			gameEvent.AddParam("charger", chargeState);
			// Push token and registration id are added only when they are set, so either may be
			// missing.
			if (!string.IsNullOrEmpty(DDNA.Instance.PushNotificationToken))
			{
				gameEvent.AddParam("pushNotificationToken", DDNA.Instance.PushNotificationToken);
			}
			if (!string.IsNullOrEmpty(DDNA.Instance.AndroidRegistrationID))
			{
				gameEvent.AddParam("androidRegistrationID", DDNA.Instance.AndroidRegistrationID);
			}

			// The subscription value is sent only on Xbox One, as "gold" or "silver".
			if (DrPlatform.IsCurrentPlatform(DrPlatform.DrPlatformType.XBOXONE))
			{
				// The subscription field is a string which shows whether the user is a Xbox Live Gold subscriber
				//Values: gold, silver;
				//Example: gold
				if (DrPlatform.XBO.User.XBOGoldAccount)
				{
					gameEvent.AddParam("subscription", "gold");
				}
				else
				{
					gameEvent.AddParam("subscription", "silver");
				}
			}
			EventCache.TriggerOrCacheEvent(gameEvent);
		}
	}
}
