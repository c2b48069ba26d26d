namespace GoogleAds {
  /// <summary>Provides support for different ad formats and sizes.</summary>
  public enum AdFormats {
    /// <summary>
    /// Values are explicit, so their numbers stay fixed if members are reordered.
    /// </summary>
    Banner = 0, 
    
    SmartBanner = 1, 
  }
  
  /// <summary>Provides support for different ad formats and sizes.</summary>
  public interface IAdFormat {
    
    string Format {
      get;
    }
    
  }
}
