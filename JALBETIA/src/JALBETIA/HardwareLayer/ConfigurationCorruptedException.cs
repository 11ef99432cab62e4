using System;

namespace JALBETIA.HardwareLayer
{
  /// <summary>
  /// The unit answered, but its module information could not be read, so its configuration
  /// can't be trusted.
  /// </summary>
  [Serializable()]
  public class ConfigurationCorruptedException : System.Exception
  {
    public ConfigurationCorruptedException() : base() { }
  }
}
