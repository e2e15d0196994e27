/*
 * Declares callback signatures: parameterless handlers, a handler taking event data, a buff
 * handler, and an in-app-purchase handler receiving an item ID and count.
 */
using UnityEngine;

public delegate void AIStateDelegate();
public delegate void DataEventHandlerFunction(CEvent e);
public delegate void EventHandlerFunction();
public delegate void BuffSkillHandlerDelegate(Buff buff);
public delegate void IAPHandlerDelegate (int gameItemID, int num);
