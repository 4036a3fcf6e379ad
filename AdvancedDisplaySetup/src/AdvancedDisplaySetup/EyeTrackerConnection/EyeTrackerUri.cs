using System;

namespace Tobii.EyeX.AdvancedDisplaySetup.EyeTrackerConnection {
  public class EyeTrackerUri { 
    private const string LocalSuffix = ".local.";
    private const string TcpScheme = "tet-tcp://";
    private const string TrueUsbScheme = "tet-usb://";

    private readonly string _connectionString;
    private readonly bool _isTrueUsbEyeTracker;

    private EyeTrackerUri(string connectionString, bool isTrueUsbTracker) {
      _connectionString = connectionString;
      _isTrueUsbEyeTracker = isTrueUsbTracker;
    }

    public string ConnectionString {
      get { return _connectionString; }
    }

    public bool IsTrueUsbEyeTracker
    {
      get { return _isTrueUsbEyeTracker; }
    }

    public static EyeTrackerUri CreateUri(Protocol protocol, string productId) {
      if (protocol == Protocol.TcpIP) {
        return CreateTcpUri(productId);
      }
      return CreateUsbUri(productId);
    }

    public static EyeTrackerUri Parse(string eyeTrackerUri) {
      if (eyeTrackerUri == null) {
        throw new ArgumentNullException("eyeTrackerUri");
      }
      
      if (eyeTrackerUri.StartsWith(TcpScheme, StringComparison.Ordinal)) {
        return new EyeTrackerUri(eyeTrackerUri.Substring(TcpScheme.Length), false);
      }
      
      if (eyeTrackerUri.StartsWith(TrueUsbScheme, StringComparison.Ordinal)) {
        return new EyeTrackerUri(eyeTrackerUri.Substring(TrueUsbScheme.Length), true);
      }

    throw new UriFormatException("Eye tracker URI format is invalid");
    }
    
    public override string ToString() {
      if (_isTrueUsbEyeTracker) {
        return TrueUsbScheme + _connectionString;
      }
      return TcpScheme + _connectionString;
    }
    
    public override bool Equals(object obj) {
      if (obj == null) {
        return false;
      }

      EyeTrackerUri eyetrackerUri = obj as EyeTrackerUri;
      if (eyetrackerUri == null) {
        return false;
      }
      return ConnectionString == eyetrackerUri.ConnectionString && IsTrueUsbEyeTracker == eyetrackerUri.IsTrueUsbEyeTracker;
    }

    public override int GetHashCode() {
      // Hashing only the connection string stays consistent with Equals, because equal values
      // share that string. A TCP address and a USB address with the same string simply collide.
      return ConnectionString.GetHashCode();
    }
    
    /// <summary>
    /// Typed overload that applies the same rule as Equals(object) without the cast.
    /// </summary>
    public bool Equals(EyeTrackerUri eyeTrackerUri) {
      if (eyeTrackerUri == null)
        return false;

      return ConnectionString == eyeTrackerUri.ConnectionString && IsTrueUsbEyeTracker == eyeTrackerUri.IsTrueUsbEyeTracker;
    }

    private static EyeTrackerUri CreateTcpUri(string productId) {
      // The suffix is appended only when an address is built from a product id; Parse keeps
      // exactly the text that follows the scheme.
      return new EyeTrackerUri(productId + LocalSuffix, false);
    }

    private static EyeTrackerUri CreateUsbUri(string productId) {
      return new EyeTrackerUri(productId, true);
    }
  }
}
