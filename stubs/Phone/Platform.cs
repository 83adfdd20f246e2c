// Stand-in for the Xamarin.Forms platform that the Android renderer would provide: platform
// services (main thread, timers, assemblies, theme) and the system resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneStandIn
{
    class PlatformServices : IPlatformServices
    {
        readonly Phone _Phone;
        readonly List<Timer> _Timers = new List<Timer>();

        public PlatformServices(Phone phone)
        {
            _Phone = phone;
        }

        public bool IsInvokeRequired => !_Phone.Main.IsCurrent;

        public OSAppTheme RequestedTheme => _Phone.Theme;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => _Phone.Main.Post(_ => action(), null);

        public Ticker CreateTicker() => new PhoneTicker(_Phone.Main);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Large: return 22;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// The Android platform fetches the stream for the URI. Here every call throws
        /// NotSupportedException, so anything that loads by URI through it fails.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => PhoneDevice.Record("open " + uri);

        public void QuitApplication() => PhoneDevice.Record("quit");

        /// <summary>
        /// Every view measures 100 by 20 whatever its content, where Android measures the native
        /// view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _Phone.Main.Post(__ =>
            {
                if (!callback())
                    timer.Dispose();
            }, null), null, interval, interval);
            lock (_Timers)
                _Timers.Add(timer);
        }

        public void StopTimers()
        {
            lock (_Timers)
            {
                foreach (var timer in _Timers)
                    timer.Dispose();
                _Timers.Clear();
            }
        }
    }

    class PhoneTicker : Ticker
    {
        readonly MainThread _Main;
        bool _Enabled;

        public PhoneTicker(MainThread main)
        {
            _Main = main;
        }

        protected override void EnableTimer()
        {
            _Enabled = true;
            _Main.Post(_ => { if (_Enabled) SendSignals(long.MaxValue / 4); }, null);
        }

        protected override void DisableTimer() => _Enabled = false;
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
