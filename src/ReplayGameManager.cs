/*
 * Game manager whose BeginReplayRecorder override does nothing.
 */
using UnityEngine;

public class ReplayGameManager : GameManager
{
    protected override void BeginReplayRecorder()
    {
    }
}
