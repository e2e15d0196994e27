/*
 * Base for the per-mode handlers that GameUI_StageInfo creates. Each keeps the info panel and
 * timer it was built with, and receives the forwarded stage messages plus a per-frame Update. The
 * constructor calls the virtual Init before the subclass constructor body runs.
 */
using UnityEngine;
public abstract class StageMessageProcessor
{
    protected GameUI_StageInfo m_Info;
    protected GUI_Timer m_Timer;
    public StageMessageProcessor(GameUI_StageInfo info, GUI_Timer timer)
    {
        m_Info = info;
        m_Timer = timer;

        this.Init();
    }
    public abstract void Init();
    public abstract void Update();

    public abstract void OnMessageBirth(MessageBirth message);
    public abstract void OnMessageDead(MessageDead message);
    public abstract void OnMessageCastSkill(MessageCastSkill message);
    public abstract void OnMessageHit(MessageHit message);
    public abstract void OnMessageWaveStart(MessageWaveStart message);
    public abstract void OnMessageWaveFlee(MessageWaveFlee message);
    public abstract void OnMessageWaveEnd(MessageWaveEnd message);
    public abstract void OnMessageCollect(MessageCollect message);
}
