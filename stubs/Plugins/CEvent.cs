// Stands in for the native dialog plugin's event object: who sent it and what it carries.
public class CEvent
{
	public object dispatcher;
	public object data;

	public CEvent(object dispatcher, object data)
	{
		this.dispatcher = dispatcher;
		this.data = data;
	}
}
