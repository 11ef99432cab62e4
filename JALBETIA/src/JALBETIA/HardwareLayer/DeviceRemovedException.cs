using System;
using System.Linq;

namespace JALBETIA.HardwareLayer
{
  /// <summary>
  /// Unlike DeviceNotAnsweredException this holds no CAN address, because the connection through
  /// the USB adapter is gone, not one device's reply.
  /// </summary>
  [Serializable()]
  public class DeviceRemovedException : System.Exception
  {
    /// <summary>
    /// Indicates that the device not available any more via the USB dongle.
    /// Possible causes: device removed, device crashed, unplugged USB dongle
    /// </summary>
    
    //
    // For guidelines regarding the creation of new exceptionConstants, see
    //    https://learn.microsoft.com/en-us/dotnet/standard/exceptions/how-to-create-user-defined-exceptions
    // and
    //    https://learn.microsoft.com/en-us/dotnet/standard/exceptions/best-practices-for-exceptions
    //

    public DeviceRemovedException() : base() { }
    public DeviceRemovedException(string message) : base(message) { }
    /// <summary>
    /// Pass the original failure as innerException so its type and stack trace stay visible to the
    /// handler.
    /// </summary>
    public DeviceRemovedException(string message, Exception innerException) : base(message, innerException) { }

    // A constructor is needed for serialization when an
    // exception propagates from a remoting server to the client.  
    protected DeviceRemovedException(System.Runtime.Serialization.SerializationInfo info,
    System.Runtime.Serialization.StreamingContext context) : base(info, context) {  }
  }
}
