namespace GoogleAds {
  using System;
  
  
  /// <summary>
  /// Provides the interface for ad event notifiers.
  /// </summary>
  public interface IAdNotifier {
    
    /// <summary>
    /// FailedToReceiveAd carries error arguments; every other event uses plain AdEventArgs.
    /// </summary>
    event EventHandler<AdEventArgs> ReceivedAd;
    
    event EventHandler<AdErrorEventArgs> FailedToReceiveAd;
    
    event EventHandler<AdEventArgs> ShowingOverlay;
    
    event EventHandler<AdEventArgs> DismissingOverlay;
    
    event EventHandler<AdEventArgs> LeavingApplication;
  }
  
  /// <summary>Represents gender values for gender-based ads.</summary>
  public enum UserGender {
    /// <summary>
    /// Unknown is 0, so a gender that is never set reads as Unknown.
    /// </summary>
    Unknown = 0, 
    Male = 1, 
    Female = 2, 
  }
  
  /// <summary>Error codes for failed ad requests.</summary>
  public enum AdErrorCode {
    /// <summary>
    /// NoError is 0, so a default AdErrorCode means no error.
    /// </summary>
    NoError = 0, 
    
    InvalidRequest = 1, 
    
    NoFill = 2, 
    
    NetworkError = 3, 
    
    InternalError = 4, 
    
    StaleInterstitial = 5, 
    
    Cancelled = 6, 
  }
}
