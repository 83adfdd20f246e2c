/*
 * Each test makes one Setup in a using block. The constructor starts the server from data.json or
 * an edited copy, adds middleware that logs request paths and can fail chosen ones, and points
 * App._BaseApiUrl at it. It then resets secure storage, network and recorded actions, and starts
 * the app, signing in unless told not to. App statics and PhoneDevice are shared by all tests, so
 * the assembly attribute turns off parallel runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using GallaTra;
using Microsoft.AspNetCore.Builder;
using PhoneStandIn;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GallaTra.Tests
{
    /// <summary>
    /// The server stand-in on a free loopback port and the app on a new phone, as the README's
    /// start does it; the secure storage and the device's record start empty.
    /// </summary>
    public sealed class Setup : IDisposable
    {
        public const string UserName = "teacher";
        public const string Password = "teacher1405";
        readonly WebApplication _Server;
        /// <summary>
        /// Resolved from the server's services on each read, so tests see the live data the API
        /// changes.
        /// </summary>
        public ApiServer.Store Store => (ApiServer.Store)_Server.Services.GetService(typeof(ApiServer.Store));
        public Phone Phone { get; private set; }
        /// <summary>
        /// Locked when written because requests can arrive on several threads.
        /// </summary>
        public List<string> Requests { get; } = new List<string>();

        /// <summary>
        /// Requests whose path ends with Failing get a 500, or lose their connection when Dropped.
        /// </summary>
        public string Failing { get; set; }
        public bool Dropped { get; set; }

        /// <summary>
        /// The data callback edits the parsed seed JSON, which is then written to a temp file so
        /// the shared data.json is left unchanged.
        /// </summary>
        public Setup(bool signIn = true, Action<JsonNode> data = null, OSAppTheme theme = OSAppTheme.Light)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "data.json");
            if (data != null)
            {
                var seed = JsonNode.Parse(File.ReadAllText(path));
                data(seed);
                path = Path.GetTempFileName();
                File.WriteAllText(path, seed.ToJsonString());
            }
            // Port 0 lets the OS choose a free port, which is then read back from _Server.Urls.
            _Server = ApiServer.Server.Create(new[] { "--urls", "http://127.0.0.1:0", "--data", path });
            // Added before StartAsync so every request passes through it; a path matches when it
            // ends with Failing.
            _Server.Use(async (context, next) =>
            {
                lock (Requests)
                    Requests.Add(context.Request.Path);
                if (Failing == null || !context.Request.Path.Value.EndsWith(Failing))
                    await next();
                else if (Dropped)
                    context.Abort();
                else
                    context.Response.StatusCode = 500;
            });
            _Server.StartAsync().Wait();
            App._BaseApiUrl = _Server.Urls.First() + "/";
            // Removing these keys keeps remembered credentials and the last message id from one
            // test from leaking into the next.
            foreach (var key in new[] { "userNameTea", "passTea", "latestMessageIdTea" })
                SecureStorage.Remove(key);
            PhoneDevice.Network = NetworkAccess.Internet;
            lock (PhoneDevice.Actions)
                PhoneDevice.Actions.Clear();
            Start(theme);
            if (signIn)
                SignIn();
        }

        /// <summary>
        /// Disposes any running phone and launches a new App, which is how tests simulate
        /// restarting the app against the same server.
        /// </summary>
        public void Start(OSAppTheme theme = OSAppTheme.Light)
        {
            Phone?.Dispose();
            Phone = new Phone { Theme = theme }.Start(() => new App());
        }

        /// <summary>
        /// Remember toggles the switch once, so it must be off at the start.
        /// </summary>
        public void SignIn(string password = Password, bool remember = false)
        {
            Phone.Type("txtUsername", UserName);
            Phone.Type("txtPassword", password);
            if (remember)
                Phone.Toggle("swRememberMe");
            Phone.Tap("btnLogin");
        }

        /// <summary>
        /// nth picks the nth Label with that name, counting from 1.
        /// </summary>
        public string Text(string name, int nth = 1) => Phone.Run(() => Phone.Find<Label>(name, nth).Text);

        /// <summary>
        /// The phone is stopped before the server so the app's requests end first.
        /// </summary>
        public void Dispose()
        {
            Phone.Dispose();
            _Server.StopAsync().Wait();
        }
    }
}
