namespace com.MyCommon
{
	/// <summary>
	/// The offer wall that may be shown over matchmaking.
	/// </summary>
	public static class Offers
	{
		/// <summary>
		/// Closes the offer wall. This client opens none, so there is nothing to close.
		/// </summary>
		public static void deactivateOffersUI()
		{
		}
	}
}
