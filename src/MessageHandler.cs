/*
 * Component form of a publish–subscribe handler. Send puts the same message instance into the
 * queue of each registered handler. ProcessMessage later drains this handler's own queue and calls
 * the delegate registered for each message's exact runtime type. Receive only queues, so nothing
 * runs until the owner calls ProcessMessage. IDs come from a static counter that
 * SimpleMessageHandler also uses, and Equals compares those IDs.
 */
using System.Collections.Generic;
using System;

using UnityEngine;
using System.Collections;
public class MessageHandler : MonoBehaviour, IMessageHandler, System.IEquatable<IMessageHandler>
{
	// 메세지를 받을 대상들
	private List<IMessageHandler> m_RegisterList = default(List<IMessageHandler>);

	// 메세지를 처리할 함수들
	protected Dictionary<Type, MessageProcessDelegate> m_MessageProcessors = default(Dictionary<Type, MessageProcessDelegate>);

	// 메세지 저장 큐
	protected Queue<Message> m_MessageQueue = new Queue<Message>();
	
	/// <summary>
	/// The field initializer draws the next value from the static counter, so each instance gets a
	/// distinct ID in creation order.
	/// </summary>
	private uint m_MessageHandlerID = MessageHandlerCreationCount++;
    public static uint MessageHandlerCreationCount = 0;

    // --------------------------------------------------------------------------------------
    // Registration & Processor Sctup

    public void Register(IMessageHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        if (m_RegisterList == null)
        {
            m_RegisterList = new List<IMessageHandler>();
        }

        // Registering the same handler again is ignored.
        if (!m_RegisterList.Contains(handler))
        {
            m_RegisterList.Add(handler);
        }
    }

    public void Unregister(IMessageHandler handler)
    {
        if (handler == null)
        {
            return;
        }

        if (m_RegisterList == null)
        {
            return;
        }
        
        m_RegisterList.Remove(handler);
    }

    public void RegisterProcessor(Type messageType, MessageProcessDelegate processDelegate)
    {
        if (m_MessageProcessors == null)
        {
            m_MessageProcessors = new Dictionary<Type, MessageProcessDelegate>(20);
        }
        // Dictionary.Add throws if a processor for this type is already registered.
        m_MessageProcessors.Add(messageType, processDelegate);
    }

    // --------------------------------------------------------------------------------------
    // Message Bypassing		

    public void Send(Message message)
    {
        if (m_RegisterList == null)
        {
            return;
        }

        // Every receiver gets the same instance, so Sender is whoever sent it last.
        message.Sender = this; // 발신자 체크 : 본인 객체를 스스로 추가해줌.

        for (int index = 0; index < m_RegisterList.Count; ++index)
        {
            m_RegisterList[index].Receive(message);
        }
    }

    public void Receive(Message message)
    {
        m_MessageQueue.Enqueue(message);
    }

    public void ProcessMessage()
    {
        // With no processors registered, queued messages are discarded instead of kept.
        if (m_MessageProcessors == null)
        {
            Clear();
            return;
        }
		
        // Count is checked each pass, so messages queued by a processor during this call are
        // handled in the same call.
        while (m_MessageQueue.Count != 0)
        {
            Message message = m_MessageQueue.Dequeue();
            
            // Lookup is by exact runtime type, so a subclass is not handled by its base type's
            // processor, and unmatched messages are dropped.
            Type messageType = message.GetType();

            MessageProcessDelegate messageProcessor = null;
            if (m_MessageProcessors.TryGetValue(messageType, out messageProcessor))
            {
                messageProcessor(message);
            }
        }
    }

    public void Clear()
    {
        while (m_MessageQueue.Count != 0)
        {
            m_MessageQueue.Dequeue();
        }
    }
	
    public uint GetMessageHandlerID(){
        return m_MessageHandlerID;	
    }
	
    public bool Equals(IMessageHandler other) {
        // A null other throws, because its ID is read without a check.
        return GetMessageHandlerID() == other.GetMessageHandlerID();
    }
}
