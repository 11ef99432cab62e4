using System;
using System.Linq;

namespace JALBETIA.HardwareLayer
{
  /// <summary>
  /// Carries the CAN address of the device that did not answer, so a handler can name the failed
  /// unit.
  /// </summary>
  [Serializable()]
  public class DeviceNotAnsweredException : System.Exception
  {
    /// <summary>
    /// Indicates that a device did not respond to communication requests in the time that is set as MAX_RESPONSETIME and MAX_RETRIES
    /// </summary>
    /// <param name="deviceCanId"></param>
    public DeviceNotAnsweredException(byte deviceCanId)
    {
      // Only this constructor sets the address; the message constructors leave deviceCanID at 0.
      mDeviceCanId = deviceCanId;
    }

    //
    // For guidelines regarding the creation of new exceptionConstants, see
    //    https://learn.microsoft.com/en-us/dotnet/standard/exceptions/how-to-create-user-defined-exceptions
    // and
    //    https://learn.microsoft.com/en-us/dotnet/standard/exceptions/best-practices-for-exceptions
    //

    public DeviceNotAnsweredException(string message) : base(message) { }
    public DeviceNotAnsweredException(string message, Exception innerException) : base(message, innerException) { }

    // A constructor is needed for serialization when an
    // exception propagates from a remoting server to the client.  
    protected DeviceNotAnsweredException(System.Runtime.Serialization.SerializationInfo info,
    System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

    /// <summary>
    /// Set once at construction and only read through deviceCanID afterwards.
    /// </summary>
    private byte mDeviceCanId;

    /// <summary>
    /// CAN ID of the device that did not answer
    /// </summary>
    public byte deviceCanID
    {
      get { return mDeviceCanId; }
    }
  }
}
