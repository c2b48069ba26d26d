// Stand-in for the WinRT types the phone code uses (Windows.*): the store, the package, the network
// adapters, the launcher and geocoordinates.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Windows.Foundation
{
    public interface IAsyncOperation<TResult>
    {
        TaskAwaiter<TResult> GetAwaiter();
    }

    /// <summary>An asynchronous operation over a task.</summary>
    internal sealed class AsyncOperation<TResult> : IAsyncOperation<TResult>
    {
        private readonly Task<TResult> task;
        internal AsyncOperation(Task<TResult> task) { this.task = task; }
        public TaskAwaiter<TResult> GetAwaiter() { return task.GetAwaiter(); }
    }
}

namespace Windows.Devices.Geolocation
{
    public class Geocoordinate
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Accuracy { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }
}

namespace Windows.ApplicationModel
{
    public sealed class Package
    {
        private Package() { Id = new PackageId(""); }
        public static Package Current { get; } = new Package();
        public PackageId Id { get; }
    }

    public sealed class PackageId
    {
        internal PackageId(string resourceId) { ResourceId = resourceId; }
        /// <summary>Empty, as on a phone.</summary>
        public string ResourceId { get; }
    }
}

namespace Windows.ApplicationModel.Store
{
    /// <summary>The store's view of this app: its id, and a receipt that shows nothing bought.</summary>
    public static class CurrentApp
    {
        /// <summary>A Guid made from the name of the app's entry assembly: stable, one per app.</summary>
        public static Guid AppId
        {
            get
            {
                string name = Assembly.GetEntryAssembly()?.GetName().Name ?? "";
                return new Guid(MD5.HashData(Encoding.UTF8.GetBytes(name)));
            }
        }

        public static Windows.Foundation.IAsyncOperation<string> GetAppReceiptAsync()
        {
            string receipt = "<Receipt Version=\"1.0\" ReceiptDate=\"" +
                             DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) + "\" />";
            return new Windows.Foundation.AsyncOperation<string>(Task.FromResult(receipt));
        }
    }
}

namespace Windows.Networking.Connectivity
{
    public static class NetworkInformation
    {
        /// <summary>One profile per network interface of this machine that is up and not the loopback.</summary>
        public static IReadOnlyList<ConnectionProfile> GetConnectionProfiles()
        {
            var profiles = new List<ConnectionProfile>();
            foreach (var networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (networkInterface.OperationalStatus != OperationalStatus.Up ||
                    networkInterface.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }
                var address = networkInterface.GetPhysicalAddress().GetAddressBytes();
                var idBytes = address.Length > 0 ? address : Encoding.UTF8.GetBytes(networkInterface.Id);
                profiles.Add(new ConnectionProfile(new NetworkAdapter(new Guid(MD5.HashData(idBytes)))));
            }
            return profiles;
        }
    }

    public sealed class ConnectionProfile
    {
        internal ConnectionProfile(NetworkAdapter networkAdapter) { NetworkAdapter = networkAdapter; }
        public NetworkAdapter NetworkAdapter { get; }
    }

    public sealed class NetworkAdapter
    {
        internal NetworkAdapter(Guid networkAdapterId) { NetworkAdapterId = networkAdapterId; }
        public Guid NetworkAdapterId { get; }
    }
}

namespace Windows.System
{
    public static class Launcher
    {
        /// <summary>What the launcher opened, in order.</summary>
        public static List<Uri> LaunchedUris { get; } = new List<Uri>();

        /// <summary>Records and prints the URI the phone would open; the phone answers true.</summary>
        public static Windows.Foundation.IAsyncOperation<bool> LaunchUriAsync(Uri uri)
        {
            lock (LaunchedUris)
            {
                LaunchedUris.Add(uri);
            }
            Console.WriteLine("Launcher: opening " + uri);
            return new Windows.Foundation.AsyncOperation<bool>(Task.FromResult(true));
        }
    }
}

namespace System.Runtime.InteropServices.WindowsRuntime
{
    /// <summary>The phone code imports this namespace; nothing of it is used.</summary>
    internal static class WindowsRuntimeNamespace { }
}
