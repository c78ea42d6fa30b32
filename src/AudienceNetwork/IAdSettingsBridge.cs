/*
 * Internal contract for ad settings: test devices, URL prefix, child-directed flag, bidder token.
 */
namespace AudienceNetwork
{
  internal interface IAdSettingsBridge
  {


      void AddTestDevice(string deviceID);

      void SetUrlPrefix(string urlPrefix);

      void SetIsChildDirected(bool childDirected);

      string GetBidderToken();
  }

}
