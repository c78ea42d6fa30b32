/*
 * Supplies screen and size values for ads through one shared instance. The static constructor
 * picks the implementation once, before Instance is first used. On platforms other than OSXEditor
 * it uses AdUtilityBridgeAndroid; otherwise it uses this class's fixed values.
 */
using UnityEngine;

namespace AudienceNetwork.Utility
{
  internal class AdUtilityBridge : IAdUtilityBridge
  {

    public static readonly IAdUtilityBridge Instance;

    internal AdUtilityBridge(){}

    static AdUtilityBridge()
    {
      Instance = CreateInstance();
    }

    private static IAdUtilityBridge CreateInstance()
    {
      // Every platform except OSXEditor gets the Android bridge, including other editors.
      if (Application.platform != RuntimePlatform.OSXEditor)
      {
        return new AdUtilityBridgeAndroid();
      }

      return new AdUtilityBridge();
    }

    public virtual double DeviceWidth()
    {
      return 2208;
    }
    public virtual double DeviceHeight()
    {
      return 1242;
    }
    /// <summary>
    /// 1104 and 621 are DeviceWidth 2208 and DeviceHeight 1242 divided by 2.
    /// </summary>
    public virtual double Width()
    {
      return 1104;
    }
    public virtual double Height()
    {
      return 621;
    }
    public virtual double Convert(double deviceSize)
    {
      return 2;
    }
    public virtual void Prepare()
    {
      return;
    }

  }

}
