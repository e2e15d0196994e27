/*
 * Message carrying a single CinematicType for a receiver to play.
 */
using UnityEngine;

public class MessageCinematic : Message
{
    public CinematicType Type;
    
    public MessageCinematic(CinematicType type)
    {
        Type = type;
    }
}
