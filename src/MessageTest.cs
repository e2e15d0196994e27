/*
 * Message subclass with no members of its own; its distinct runtime type gives it a separate
 * processor slot in the handlers.
 */
using UnityEngine;

public class MessageTest : Message
{
	public MessageTest():
	base(){}
}
