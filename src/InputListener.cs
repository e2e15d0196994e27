/*
 * Marks an object with the listener type that touch raycasts read back.
 */
using UnityEngine;

public class InputListener : MonoBehaviour
{
    public InputListenerType m_Type = InputListenerType.Background;
}
