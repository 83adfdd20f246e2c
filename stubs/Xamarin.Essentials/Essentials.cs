// Stand-in for the phone's device APIs (Xamarin.Essentials): the members the app calls, with the
// real package's signatures. What the phone is asked to do is recorded in PhoneDevice.Actions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The phone's side of these APIs: its network switch, its secure storage and the list of
    /// actions (launcher, dialer, SMS, map, speech) that the app asked for. The storage lives in
    /// memory unless KeepStorageIn gives it a file, as a phone keeps it across starts.
    /// </summary>
    public static class PhoneDevice
    {
        public static NetworkAccess Network = NetworkAccess.Internet;
        public static readonly List<string> Actions = new List<string>();
        public static event Action<string> ActionDone;
        internal static readonly Dictionary<string, string> Storage = new Dictionary<string, string>();
        static readonly DataContractJsonSerializer StorageFormat = new DataContractJsonSerializer(typeof(Dictionary<string, string>), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });
        static string _StorageFile;

        public static void KeepStorageIn(string path)
        {
            lock (Storage)
            {
                _StorageFile = path;
                if (File.Exists(path))
                    using (var stream = File.OpenRead(path))
                        foreach (var pair in (Dictionary<string, string>)StorageFormat.ReadObject(stream))
                            Storage[pair.Key] = pair.Value;
            }
        }

        internal static void SaveStorage()
        {
            if (_StorageFile == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_StorageFile)));
            using (var stream = File.Create(_StorageFile))
                StorageFormat.WriteObject(stream, Storage);
        }

        public static void Record(string action)
        {
            lock (Actions)
                Actions.Add(action);
            ActionDone?.Invoke(action);
        }
    }

    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException() { }
        public FeatureNotSupportedException(string message) : base(message) { }
        public FeatureNotSupportedException(string message, Exception innerException) : base(message, innerException) { }
    }

    public static class AppInfo
    {
        public static string VersionString => Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "1.0.0.0";
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => PhoneDevice.Network;
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string _Name;

        DevicePlatform(string name)
        {
            _Name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public bool Equals(DevicePlatform other) => _Name == other._Name;
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => _Name?.GetHashCode() ?? 0;
        public override string ToString() => _Name ?? "";
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            PhoneDevice.Record("open " + uri);
            return Task.CompletedTask;
        }

        public static Task<bool> TryOpenAsync(string uri)
        {
            // Here the answer rests only on the string being a well-formed absolute URI. The real
            // call asks the system whether any installed app can open it.
            if (!Uri.IsWellFormedUriString(uri, UriKind.Absolute))
                return Task.FromResult(false);
            PhoneDevice.Record("open " + uri);
            return Task.FromResult(true);
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class MapLaunchOptions
    {
        public string Name { get; set; }
    }

    public static class Map
    {
        public static Task OpenAsync(Location location, MapLaunchOptions options)
        {
            PhoneDevice.Record(FormattableString.Invariant($"map {location.Latitude},{location.Longitude} {options?.Name}"));
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
                throw new ArgumentNullException(nameof(number));
            PhoneDevice.Record("call " + number);
        }
    }

    public class SmsMessage
    {
        public SmsMessage(string body, IEnumerable<string> recipients)
        {
            Body = body;
            Recipients = recipients?.ToList() ?? new List<string>();
        }

        public string Body { get; set; }
        public List<string> Recipients { get; set; }
    }

    public static class Sms
    {
        public static Task ComposeAsync(SmsMessage message)
        {
            PhoneDevice.Record("sms " + string.Join(",", message.Recipients) + " " + message.Body);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The real SecureStorage encrypts values with the Android Keystore. Here they are kept in
    /// plain text in memory, and in a plain JSON file once KeepStorageIn names one.
    /// </summary>
    public static class SecureStorage
    {
        public static Task<string> GetAsync(string key)
        {
            lock (PhoneDevice.Storage)
                return Task.FromResult(PhoneDevice.Storage.TryGetValue(key, out string value) ? value : null);
        }

        public static Task SetAsync(string key, string value)
        {
            lock (PhoneDevice.Storage)
            {
                PhoneDevice.Storage[key] = value;
                PhoneDevice.SaveStorage();
            }
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            lock (PhoneDevice.Storage)
            {
                bool removed = PhoneDevice.Storage.Remove(key);
                PhoneDevice.SaveStorage();
                return removed;
            }
        }
    }

    public static class TextToSpeech
    {
        public static Task SpeakAsync(string text, CancellationToken cancelToken = default)
        {
            PhoneDevice.Record("speak " + text);
            return Task.CompletedTask;
        }
    }
}
