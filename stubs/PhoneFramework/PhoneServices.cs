// Stand-in for Windows Phone 8's phone services (Microsoft.Phone.Shell, .Info, .Tasks) and the
// Silverlight-only helpers outside System.Windows (DesignerProperties, IsolatedStorageSettings).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace System.ComponentModel
{
    public static class DesignerProperties
    {
        /// <summary>The app runs on the (stand-in) phone, never inside a design tool.</summary>
        public static bool IsInDesignTool { get { return false; } }
    }
}

namespace System.IO.IsolatedStorage
{
    /// <summary>The app's settings, kept as text in a file of the app's isolated storage and written on each set.</summary>
    public sealed class IsolatedStorageSettings
    {
        private const string FileName = "__ApplicationSettings";
        private readonly object gate = new object();
        private Dictionary<string, string> values;

        public static IsolatedStorageSettings ApplicationSettings { get; } = new IsolatedStorageSettings();

        public bool TryGetValue<T>(string key, out T value)
        {
            lock (gate)
            {
                if (Values.TryGetValue(key, out var text))
                {
                    value = typeof(T) == typeof(object) || typeof(T) == typeof(string) || text == null
                        ? (T)(object)text
                        : (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
                    return true;
                }
            }
            value = default(T);
            return false;
        }

        public object this[string key]
        {
            get
            {
                lock (gate)
                {
                    return Values[key];
                }
            }
            set
            {
                lock (gate)
                {
                    Values[key] = value?.ToString();
                    using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                    using (var stream = store.OpenFile(FileName, FileMode.Create, FileAccess.Write))
                    {
                        JsonSerializer.Serialize(stream, values);
                    }
                }
            }
        }

        private Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        if (store.FileExists(FileName))
                        {
                            using (var stream = store.OpenFile(FileName, FileMode.Open, FileAccess.Read))
                            {
                                values = JsonSerializer.Deserialize<Dictionary<string, string>>(stream);
                            }
                        }
                    }
                    values = values ?? new Dictionary<string, string>();
                }
                return values;
            }
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public class ActivatedEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public static PhoneApplicationService Current { get; } = new PhoneApplicationService();
        public event EventHandler<ActivatedEventArgs> Activated;

        /// <summary>Host-facing: the user returns to the app.</summary>
        public void RaiseActivated()
        {
            Activated?.Invoke(this, new ActivatedEventArgs());
        }
    }
}

namespace Microsoft.Phone.Info
{
    /// <summary>The device's values, read from this machine.</summary>
    public static class DeviceExtendedProperties
    {
        private const string MachineIdFile = "/etc/machine-id";

        /// <summary>"DeviceUniqueId": the bytes of this machine's id; other names are absent.</summary>
        public static bool TryGetValue(string propertyName, out object propertyValue)
        {
            propertyValue = null;
            if (propertyName != "DeviceUniqueId" || !File.Exists(MachineIdFile))
            {
                return false;
            }
            string machineId = File.ReadAllText(MachineIdFile).Trim();
            if (machineId.Length == 0)
            {
                return false;
            }
            propertyValue = Convert.FromHexString(machineId);
            return true;
        }
    }

    /// <summary>The user's values. This machine has none (no ANID); a host or test may put one in.</summary>
    public static class UserExtendedProperties
    {
        private static readonly ConcurrentDictionary<string, object> values = new ConcurrentDictionary<string, object>();

        public static bool TryGetValue(string propertyName, out object propertyValue)
        {
            return values.TryGetValue(propertyName, out propertyValue);
        }

        /// <summary>Host/test-facing: gives the user a value (e.g. "ANID2").</summary>
        public static void SetValue(string propertyName, object propertyValue)
        {
            values[propertyName] = propertyValue;
        }

        /// <summary>Host/test-facing: takes the value away again.</summary>
        public static void RemoveValue(string propertyName)
        {
            values.TryRemove(propertyName, out _);
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public enum MarketplaceContentType { Applications = 1, Music = 2 }

    /// <summary>What the phone tasks would have opened, in order; each Show also prints its line.</summary>
    public static class PhoneTasks
    {
        public static List<string> Shown { get; } = new List<string>();

        internal static void Record(string line)
        {
            lock (Shown)
            {
                Shown.Add(line);
            }
            Console.WriteLine(line);
        }
    }

    public sealed class WebBrowserTask
    {
        public Uri Uri { get; set; }
        public void Show() { PhoneTasks.Record("WebBrowserTask " + Uri); }
    }

    public sealed class MarketplaceReviewTask
    {
        public void Show() { PhoneTasks.Record("MarketplaceReviewTask"); }
    }

    public sealed class MarketplaceSearchTask
    {
        public string SearchTerms { get; set; }
        public MarketplaceContentType ContentType { get; set; } = MarketplaceContentType.Applications;
        public void Show() { PhoneTasks.Record("MarketplaceSearchTask " + ContentType + " " + SearchTerms); }
    }
}
