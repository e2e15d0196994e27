/// <summary>
/// Sent from State_Cast.Exit with the type of the finished order.
/// </summary>
public class MessageOrderComplete : Message
{
	public	OrderType	OrderType;
	
	public	MessageOrderComplete( OrderType orderType )
	{
		OrderType = orderType;
	}
}
