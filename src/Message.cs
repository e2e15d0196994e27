/*
 * Base message carrying a tracing code and its sender, which a handler's Send overwrites.
 */
using UnityEngine;
public class Message
{    
	public int TracingCode = 0;

    private IMessageHandler m_Sender    = default(IMessageHandler);
    public IMessageHandler Sender { get { return m_Sender; } set { m_Sender = value; } }
}
