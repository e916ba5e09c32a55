// Stand-in for the DeltaDNA analytics SDK (the analytics service is not rebuilt): GameEvent holds
// an event's name and parameters, DDNA.Instance.RecordEvent keeps every recorded event in
// RecordedEvents and prints it as one line, and ClientInfo reads the device values from this
// machine where .NET gives them.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace DeltaDNA
{
    /// <summary>
    /// An analytics event: a name and its parameters, in the order they were first added.
    /// </summary>
    public class GameEvent
    {
        private readonly List<string> _order = new List<string>();
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public GameEvent(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Adding a parameter again replaces its value.
        /// </summary>
        public GameEvent AddParam(string key, object value)
        {
            if (!_parameters.ContainsKey(key))
            {
                _order.Add(key);
            }
            _parameters[key] = value;
            return this;
        }

        public IReadOnlyDictionary<string, object> Parameters
        {
            get { return _parameters; }
        }

        public bool HasParam(string key)
        {
            return _parameters.ContainsKey(key);
        }

        /// <summary>
        /// The parameter's value, or null when the event has none by that name.
        /// </summary>
        public object GetParam(string key)
        {
            object value;
            return _parameters.TryGetValue(key, out value) ? value : null;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(Name).Append(" {");
            for (int i = 0; i < _order.Count; i++)
            {
                object value = _parameters[_order[i]];
                string text = value == null ? "null" : (value is IFormattable ? ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture) : value.ToString());
                builder.Append(i == 0 ? "" : ", ").Append(_order[i]).Append('=').Append(text);
            }
            return builder.Append('}').ToString();
        }
    }

    /// <summary>
    /// The SDK: started for one user, then records events.
    /// </summary>
    public class DDNA
    {
        private static readonly DDNA _instance = new DDNA();

        private DDNA()
        {
            RecordedEvents = new List<GameEvent>();
        }

        public static DDNA Instance
        {
            get { return _instance; }
        }

        public string ClientVersion { get; set; }

        public string PushNotificationToken { get; set; }

        public string AndroidRegistrationID { get; set; }

        public bool IsStarted { get; private set; }

        /// <summary>
        /// Every event recorded while started, oldest first.
        /// </summary>
        public List<GameEvent> RecordedEvents { get; private set; }

        public void StartSDK(string userID)
        {
            IsStarted = true;
            Console.WriteLine("[DDNA] started for user " + userID + " (client version " + ClientVersion + ")");
        }

        public void StopSDK()
        {
            IsStarted = false;
        }

        /// <summary>
        /// An event recorded before StartSDK is dropped, as the SDK does.
        /// </summary>
        public void RecordEvent(GameEvent gameEvent)
        {
            if (!IsStarted)
            {
                Console.WriteLine("[DDNA] not started, dropped event " + gameEvent.Name);
                return;
            }
            RecordedEvents.Add(gameEvent);
            Console.WriteLine("[DDNA] event " + gameEvent);
        }
    }

    /// <summary>
    /// The device's values, read from this machine; null where .NET does not give them.
    /// </summary>
    public static class ClientInfo
    {
        public static string DeviceName
        {
            get { return Environment.MachineName; }
        }

        public static string DeviceType
        {
            get { return "PC"; }
        }

        public static string DeviceModel
        {
            get { return RuntimeInformation.OSArchitecture.ToString(); }
        }

        public static string Manufacturer
        {
            get { return null; }
        }

        public static string OperatingSystem
        {
            get
            {
                if (System.OperatingSystem.IsWindows())
                {
                    return "WINDOWS";
                }
                if (System.OperatingSystem.IsMacOS())
                {
                    return "OSX";
                }
                if (System.OperatingSystem.IsLinux())
                {
                    return "LINUX";
                }
                return "UNKNOWN";
            }
        }

        public static string OperatingSystemVersion
        {
            get { return Environment.OSVersion.Version.ToString(); }
        }

        /// <summary>
        /// The local offset from UTC, e.g. "+0100" or "-0500".
        /// </summary>
        public static string TimezoneOffset
        {
            get
            {
                TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow);
                return (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString("hhmm", CultureInfo.InvariantCulture);
            }
        }

        public static string LanguageCode
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                return culture.Equals(CultureInfo.InvariantCulture) ? null : culture.TwoLetterISOLanguageName;
            }
        }

        public static string CountryCode
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentCulture;
                if (culture.Equals(CultureInfo.InvariantCulture) || culture.IsNeutralCulture)
                {
                    return null;
                }
                try
                {
                    return new RegionInfo(culture.Name).TwoLetterISORegionName;
                }
                catch (ArgumentException)
                {
                    return null;
                }
            }
        }
    }
}
