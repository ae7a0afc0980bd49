namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Explicit values fix the numbers seen when casting to int.
	/// </summary>
	public enum AdPosition
	{
		// Summary:
		//     The top of the screen.
		Top = 0,
		// Summary:
		//     The bottom of the screen.
		Bottom = 1,
	}
}
