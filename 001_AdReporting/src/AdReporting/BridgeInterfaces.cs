/*
 * Declares the internal contracts the ad-reporting code uses for platform services: coordinate
 * formatting, logging, a web view, product and device identity, path resolution, ad-request
 * decoration and asynchronous HTTP handling. It also declares two enums, LoaderState and Priority,
 * that give extra names to some of their own values. Callers depend only on these interfaces, so
 * each service can be swapped for another implementation without touching the code that uses it.
 */
namespace AdReporting {
  
  internal interface IGeocoordinateFormatter {
    string FormatCoordinate(global::Windows.Devices.Geolocation.Geocoordinate coordinate);
  }
  
  /// <summary>
  /// Idle, Loading, Ready and Failed take the numbers 0 to 3 from their declaration order, so
  /// reordering them changes the stored values.
  /// </summary>
  internal enum LoaderState {
    
    Idle,
    
    Loading,
    
    Ready,
    
    Failed,

    // The results AdLoaderBase returns, under the states WebAdLoader routes them by.
    Success = Idle,

    /// <summary>
    /// Each alias shares its target's number (Success 0, NoFill 2, NetworkError 3). A switch
    /// therefore cannot list both names as cases, and ToString may print either name.
    /// </summary>
    NoFill = Ready,

    NetworkError = Failed,
  }
  
  internal interface ILogger {
    
    void LogTrace(string message, global::System.Exception exception = null);
    
    void LogDebug(string message, global::System.Exception exception = null);
    
    void LogInfo(string message, global::System.Exception exception = null);
    
    void LogWarn(string message, global::System.Exception exception = null);
    
    void LogError(string message, global::System.Exception exception = null);
    
    void LogFatal(string message, global::System.Exception exception = null);
  }
  
  internal interface IWebView {
    
    global::System.Collections.Generic.IList<global::System.Uri> AllowedScriptNotifyUris {
      get;
      set;
    }
    
    global::System.Uri SourceUri {
      get;
      set;
    }
    
    string SourceCode {
      get;
    }
    
    bool IsScrollDisabled {
      get;
      set;
    }
    
    void Navigate(global::System.Uri uri);
    
    void LoadHtml(string html);
    
    event global::System.EventHandler<global::AdReporting.CancellableUriEventArgs> Navigating;
    
    event global::System.EventHandler<global::AdReporting.UriEventArgs> Navigated;
    
    event global::System.EventHandler<global::AdReporting.TargetUriEventArgs> NavigationFailed;
    
    event global::System.EventHandler<global::AdReporting.SourceUriEventArgs> LoadCompleted;
    
    event global::System.EventHandler<global::AdReporting.TextEventArgs> ScriptNotify;
    
    string InvokeScript(string scriptName, params string[] args);
  }
  
  internal interface IProductInfo {
    
    string UdID {
      get;
    }
    
    string AppId {
      get;
    }
    
    string InstallId {
      get;
    }
    
  }
  
  internal interface IPathResolver {
    
    string ResolvePath(string basePath, string relativePath);
  }
  
  internal interface IDeviceIdentity {
    
    global::System.Guid DeviceId {
      get;
    }
    
    string GetDeviceName();
  }
  
  internal interface IAdRequestDecorator {
    
    void DecorateRequest(global::GoogleAds.AdRequest request, global::System.Collections.Generic.IDictionary<string, object> parameters);
  }

  /// <summary>
  /// The explicit numbers make ordering comparisons meaningful; for example, Critical (4) compares
  /// greater than Medium (2).
  /// </summary>
  internal enum Priority {
    Lowest = 0,
    Low = 1,
    Medium = 2,
    High = 3,
    Critical = 4,

    // The ad events, in the order of IAdNotifier's events.
    ReceivedAd = Lowest,
    /// <summary>
    /// ShowingOverlay takes Medium (2) and skips Low (1), so no event name is an alias for Low.
    /// </summary>
    ShowingOverlay = Medium,
    DismissingOverlay = High,
    LeavingApplication = Critical,
  }

  internal interface IAsyncRequestHandler {
    global::System.Threading.Tasks.Task<global::AdReporting.HttpResponse> HandleAsync(global::AdReporting.HttpRequest request);
  }
}
