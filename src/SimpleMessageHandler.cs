/*
 * Plain-class twin of MessageHandler, usable where no component is attached. Messages queue on
 * Receive and are handled only in ProcessMessage by exact runtime type. Its ID comes from
 * MessageHandler.MessageHandlerCreationCount, so IDs are distinct across both handler kinds.
 */
using System.Collections.Generic;
using System;


using UnityEngine;
using System.Collections;
public class SimpleMessageHandler : IMessageHandler, System.IEquatable<IMessageHandler>
{
	// 메세지를 받을 대상들
	private List<IMessageHandler> m_RegisterList = default(List<IMessageHandler>);

	// 메세지를 처리할 함수들
	protected Dictionary<Type, MessageProcessDelegate> m_MessageProcessors = default(Dictionary<Type, MessageProcessDelegate>);

	// 메세지 저장 큐
	protected Queue<Message> m_MessageQueue = new Queue<Message>();
	
	/// <summary>
	/// Shares the component handler's static counter instead of keeping its own.
	/// </summary>
	private uint m_MessageHandlerID = MessageHandler.MessageHandlerCreationCount++;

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

		// A handler already in the list is not added twice.
		if(!m_RegisterList.Contains(handler))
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
        // Adding a second processor for the same type throws.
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

        // All receivers share one message object, whose Sender is overwritten on each Send.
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
        // Without processors the queue is simply emptied.
        if (m_MessageProcessors == null)
        {
            Clear();
            return;
        }
		
		while(m_MessageQueue.Count != 0){
            Message message = m_MessageQueue.Dequeue();

            // Only an exact type match dispatches; other messages are dequeued and lost.
            Type messageType = message.GetType();

            MessageProcessDelegate messageProccessor = null;
            if (m_MessageProcessors.TryGetValue(messageType, out messageProccessor))
            {
                messageProccessor(message);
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
		// Throws on a null other; otherwise equality is decided by ID alone.
		return GetMessageHandlerID() == other.GetMessageHandlerID();
	}
}
