/*
 * Screen placements for an ad view: custom, top or bottom.
 */
namespace AudienceNetwork
{

  public enum AdPosition
  {
    CUSTOM,
    TOP,
    BOTTOM
  }

}
