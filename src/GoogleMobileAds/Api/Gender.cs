namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Explicit values keep Unknown as the zero default.
	/// </summary>
	public enum Gender
	{
		// Summary:
		//     Unreported gender.
		Unknown = 0,
		// Summary:
		//     Male gender.
		Male = 1,
		// Summary:
		//     Female gender.
		Female = 2,
	}
}
