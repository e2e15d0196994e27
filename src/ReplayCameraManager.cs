/*
 * Returns recorded camera centers in order, one entry per call.
 */
using UnityEngine;

public class ReplayCameraManager : CameraManager
{
    private int m_CameraCursor;

    public override LogicalVector2 GetVisibleStageCenter()
    {
        return ReplayPlayer.CameraList[m_CameraCursor++];
    }
}
