namespace GameDefines
{
	/// <summary>
	/// The "paymentGateway" field of a receipt sent for verification: Google Play in English or in
	/// another language, or Amazon.
	/// </summary>
	public enum PaymentGateway
	{
		GoogleEn,
		GoogleGl,
		Amazon,
	}
}
