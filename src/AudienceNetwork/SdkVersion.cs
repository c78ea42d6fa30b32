using UnityEngine;
using AudienceNetwork;

namespace AudienceNetwork
{
  /// <summary>
  /// The build string is a fixed literal, so changing the bundled SDK means editing it here.
  /// </summary>
  public static class SdkVersion
  {

    /**
     * @returns the string representation of the SDK build.
     */
    public static string Build
    {
      get
      {
        return "5.2.0";
      }
    }

  }

}
