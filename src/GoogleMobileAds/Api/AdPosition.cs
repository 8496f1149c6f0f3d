/*
 * Lists the screen anchors for placing an ad, with fixed values from 0 to 6.
 */
namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top = 0,
		Bottom = 1,
		TopLeft = 2,
		TopRight = 3,
		BottomLeft = 4,
		BottomRight = 5,
		Center = 6,
	}
}
