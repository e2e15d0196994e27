/*
 * Drives the stage info HUD with one processor class per stage type, each built around the same
 * GameUI_StageInfo and GUI_Timer. In Init each processor chooses which panels are shown (boss HP
 * bar, mini-game progress bar, tutorial progress) and which timer mode runs. After that it
 * refreshes the bar's text and progress, either from stage messages (birth, death, wave start, end
 * and flee, collect) or by polling the object manager in Update. Init has to run before Update or
 * any handler, because several processors fetch stage data or the object manager there and use
 * them later without checking. An empty handler means that processor ignores the message, and
 * counters live in each instance, except the tutorial key table, which is static.
 */
using System;
using UnityEngine;

/// <summary>
/// Hides the boss, mini-game and tutorial panels and the timer, and does nothing for any message or
/// frame.
/// </summary>
public class StageMessageProcessor_None : StageMessageProcessor
{
    public StageMessageProcessor_None( GameUI_StageInfo info, GUI_Timer timer ) : base( info, timer ) { }
    public override void	Init()
    {
        m_Info.m_BossHPBarPanel.SetActiveRecursively( false );
        m_Info.m_MiniGameProgressPanel.SetActiveRecursively( false );
        m_Info.m_TutorialProgressPanel.SetActiveRecursively( false );
        // Most processors pass -1 as the second timer argument; only the devil room passes a real
        // value (60).
        m_Timer.SetTimerType( TimerType.Hide, -1 );
    }
    public override void	Update() { }
    public override void	OnMessageCastSkill( MessageCastSkill message ) { }
    public override void	OnMessageHit( MessageHit message ) { }
    public override void	OnMessageBirth( MessageBirth message ) { }
    public override void	OnMessageDead( MessageDead message ) { }
    public override void	OnMessageWaveStart( MessageWaveStart message ) { }
    public override void	OnMessageWaveFlee( MessageWaveFlee message ) { }
    public override void	OnMessageWaveEnd( MessageWaveEnd message ) { }
    public override void	OnMessageCollect( MessageCollect message ) { }
}

/// <summary>
/// Shows a tutorial caption for each wave. It hides the boss and mini-game panels but leaves the
/// tutorial panel as it is.
/// </summary>
public class StageMessageProcessor_Tutorial : StageMessageProcessor
{
    
    /// <summary>
    /// Static, so every tutorial instance shares one table, and each Init replaces it. It has ten
    /// slots, but Init fills only slots 0 to 5, so slots 6 to 9 keep the int default of 0.
    /// </summary>
    static int[] m_TutorialTextKeys;
    
    public StageMessageProcessor_Tutorial( GameUI_StageInfo info, GUI_Timer timer ) : base( info, timer ) { }
    
    public override void	Init()
    {
        // 0-5번
        m_TutorialTextKeys = new int[ 10 ];
        // Turns the text names TEXT_TUTORIAL_TITLE_1 to _6 into integer keys in slots 0 to 5. For
        // example, i = 0 builds "TEXT_TUTORIAL_TITLE_1" into slot 0.
        for( int i = 0; i < 6; ++i )
        {
            string key = "TEXT_TUTORIAL_TITLE_" + (i+1);
            m_TutorialTextKeys[ i ] = KeyChain.StringKeyToIntKey( key );
        }
        
        m_Info.m_BossHPBarPanel.SetActiveRecursively( false );
        m_Info.m_MiniGameProgressPanel.SetActiveRecursively( false );
        m_Timer.SetTimerType( TimerType.Hide, -1 );
    }
    public override void	Update(){}
    public override void	OnMessageBirth( MessageBirth message ){}
    public override void	OnMessageDead( MessageDead message ){}
    public override void	OnMessageCastSkill( MessageCastSkill message ){}
    public override void	OnMessageHit( MessageHit message ){}
    public override void	OnMessageWaveStart( MessageWaveStart message )
    {
        // The wave index is used directly as the slot number, so wave 0 shows title 1. An index of
        // 10 or more throws out of range, and 6 to 9 look up key 0.
        m_Info.m_TutorialProgressBar.Text = MakeString( message.WaveIndex );
    }
    public override void	OnMessageWaveFlee( MessageWaveFlee message ){}
    public override void	OnMessageWaveEnd( MessageWaveEnd message ){}
    public override void	OnMessageCollect( MessageCollect message ){}
    
    /// <summary>
    /// Depends on Init having filled the static key table first.
    /// </summary>
    static string	MakeString( int currentWave )
    {
        return TextDB.FindText( m_TutorialTextKeys[ currentWave ] );
    }

}

/// <summary>
/// Shows wave progress as "WAVE n / total", using the wave list of the current stage's data.
/// </summary>
public class StageMessageProcessor_Normal : StageMessageProcessor
{
    /// <summary>
    /// Set in Init, and read by the wave handlers without a null check.
    /// </summary>
    private Data_Stage	m_StageData;

    public StageMessageProcessor_Normal( GameUI_StageInfo info, GUI_Timer timer ) : base( info, timer ) { }
    public override void	Init(){
        // Looked up from the global stage ID once per Init, so a stage change needs another Init.
        m_StageData = DataDB.FindStageData( GlobalVariables.StageID );
        
        m_Info.m_BossHPBarPanel.SetActiveRecursively( false );
        m_Info.m_TutorialProgressPanel.SetActiveRecursively( false );
        m_Info.m_MiniGameProgressPanel.SetActiveRecursively( true );
        m_Info.m_MiniGameProgressBar.FaceTexture = "ui_count_root";
        // Starts at "WAVE 0 / total" with an empty bar, before any wave has begun.
        m_Info.m_MiniGameProgressBar.Text = MakeWaveString( 0, m_StageData.WaveDatas.Count );
        m_Info.m_MiniGameProgressBar.Progress = 0;
        m_Timer.SetTimerType( TimerType.StageTime, -1 );
    }
    public override void	Update(){}
    public override void	OnMessageCastSkill( MessageCastSkill message ){}
    public override void	OnMessageHit( MessageHit message ){}
    public override void	OnMessageBirth( MessageBirth message ){}
    public override void	OnMessageDead( MessageDead message ){}
    public override void	OnMessageWaveStart( MessageWaveStart message )
    {
        int		totalWaveCount = m_StageData.WaveDatas.Count;
        // With no waves, the division below would produce an infinite progress, so the handler
        // leaves the bar untouched.
        if( totalWaveCount == 0 )
            return;
        
        MessageWaveStart		waveMessage = (MessageWaveStart)message;
        // WaveIndex is zero-based, hence the +1. For example, index 2 of 5 waves gives progress 3
        // / 5 = 0.6 and the text "WAVE 3 / 5".
        float					progress = (float)(waveMessage.WaveIndex + 1) / (float)totalWaveCount;
        
        m_Info.m_MiniGameProgressBar.Progress = progress;
        m_Info.m_MiniGameProgressBar.Text = MakeWaveString( waveMessage.WaveIndex+1, totalWaveCount );
                                    
    }
    public override void	OnMessageWaveFlee( MessageWaveFlee message )
    {
        // Stops any running effect on the fleeing message, then starts effect 0 again for this
        // flee.
        m_Info.m_FleeingMessage.StopEffect();
        m_Info.m_FleeingMessage.StartEffect( 0 );
    }
    public override void	OnMessageWaveEnd( MessageWaveEnd message )
    {
        int		totalWaveCount = m_StageData.WaveDatas.Count;
        if( totalWaveCount == 0 )
            return;
        
        MessageWaveEnd		waveMessage = (MessageWaveEnd)message;
        // The last wave's index is total - 1, so with 5 waves the end of index 4 switches the text
        // to "COMPLETED". The >= also catches any larger index. Progress is left where the last
        // wave start set it.
        if( waveMessage.WaveIndex >= totalWaveCount - 1 )
        {// 마지막 웨이브는 COMPLETE 표시
            m_Info.m_MiniGameProgressBar.Text = "COMPLETED";
        }
    }
    public override void	OnMessageCollect( MessageCollect message ){}

    static string	MakeWaveString( int currentWaveCount, int maxWaveCount )
    {
        return "WAVE " + currentWaveCount.ToString() + " / " + maxWaveCount.ToString();
    }
}

/// <summary>
/// Counts enemy units killed while not fleeing, against a goal of 30 shown on the progress bar.
/// </summary>
public class StageMessageProcessor_Mosquito : StageMessageProcessor
{
    
    private int		m_KillCount;
    /// <summary>
    /// Kept as a float so the division in the death handler gives a fraction instead of an integer
    /// quotient.
    /// </summary>
    private float	m_ReachKillCount;

    public StageMessageProcessor_Mosquito( GameUI_StageInfo info, GUI_Timer timer ) : base( info, timer ) { }
    
    public override void	Init()
    {
        m_KillCount = 0;
        m_ReachKillCount = 30f;
        
        m_Info.m_BossHPBarPanel.SetActiveRecursively( false );
        m_Info.m_TutorialProgressPanel.SetActiveRecursively( false );
        m_Info.m_MiniGameProgressPanel.SetActiveRecursively( true );
        m_Info.m_MiniGameProgressBar.FaceTexture = "ui_count_moq";
        m_Info.m_MiniGameProgressBar.Text = MakeString( m_KillCount );
        m_Info.m_MiniGameProgressBar.Progress = 0;
        m_Timer.SetTimerType( TimerType.StageTime, -1 );
    }
    public override void	Update(){}
    public override void	OnMessageBirth( MessageBirth message ){}
    public override void	OnMessageDead( MessageDead message ){
        LogicComponent lc = message.Target;
        
        // Only enemy-owned units count. message.Target is used without a null check.
        if( lc.Owner == OwnerType.Enemy && lc.Type == ObjectType.Unit )
        {
            // Units with no AI are not counted, and neither are units that were fleeing when they
            // died.
            if( lc.AI != null && lc.AI.IsFleeing == false )
            {
                m_KillCount++;
                m_Info.m_MiniGameProgressBar.Text = MakeString( m_KillCount );
                float kill = m_KillCount;
                // For example, 12 kills / 30 gives 0.4. This is not clamped, so kills beyond 30
                // push the progress above 1.
                float progress = kill / m_ReachKillCount;
                m_Info.m_MiniGameProgressBar.Progress = progress;
            }
        }
    }
    public override void	OnMessageCastSkill( MessageCastSkill message ){}
    public override void	OnMessageHit( MessageHit message ){}
    public override void	OnMessageWaveStart( MessageWaveStart message ){}
    public override void	OnMessageWaveFlee( MessageWaveFlee message ){}
    public override void	OnMessageWaveEnd( MessageWaveEnd message ){}
    public override void	OnMessageCollect( MessageCollect message ){}
    
    static string	MakeString( int mosquitoCount )
    {
        return mosquitoCount.ToString();
    }
}

/// <summary>
/// Shows how many waves have started, next to a bar that is always full.
/// </summary>
public class StageMessageProcessor_Elephant : StageMessageProcessor
{
    private int		m_WaveCount;
    
    public StageMessageProcessor_Elephant( GameUI_StageInfo info, GUI_Timer timer ) : base( info, timer ) { }
    
    public override void	Init()
    {
        m_WaveCount = 0;
        
        m_Info.m_BossHPBarPanel.SetActiveRecursively( false );
        m_Info.m_TutorialProgressPanel.SetActiveRecursively( false );
        m_Info.m_MiniGameProgressPanel.SetActiveRecursively( true );
        m_Info.m_MiniGameProgressBar.FaceTexture = "ui_count_elephant";
        m_Info.m_MiniGameProgressBar.Text = MakeString( m_WaveCount );
        // Progress is fixed at 1 and never changed later; only the text follows the wave count.
        m_Info.m_MiniGameProgressBar.Progress = 1;
        m_Timer.SetTimerType( TimerType.StageTime, -1 );
    }
    public override void	Update(){}
    public override void	OnMessageBirth( MessageBirth message ){}
    public override void	OnMessageDead( MessageDead message ){}
    public override void	OnMessageWaveStart( MessageWaveStart message )
    {
        // Goes up on every wave start, so the first wave shows "1".
        m_WaveCount++;
        m_Info.m_MiniGameProgressBar.Text = MakeString( m_WaveCount );
    }
    public override void	OnMessageCastSkill( MessageCastSkill message ){}
    public override void	OnMessageHit( MessageHit message ){}
    public override void	OnMessageWaveFlee( MessageWaveFlee message ){}
    public override void	OnMessageWaveEnd( MessageWaveEnd message ){}
    public override void	OnMessageCollect( MessageCollect message ){}
    
    static string	MakeString( int waveCount )
    {
        return waveCount.ToString();
    }
}

/// <summary>
/// Counts spawned units whose AI type is HarubangBonus and shows the count as text over a full bar.
/// </summary>
public class StageMessageProcessor_Dolharubang : StageMessageProcessor
{
    
    private int		m_WaveCount;
    
    public StageMessageProcessor_Dolharubang( GameUI_StageInfo info, GUI_Timer timer ) : base( info, timer ) { }

    public override void	Init()
    {
        m_WaveCount = 0;
        
        m_Info.m_BossHPBarPanel.SetActiveRecursively( false );
        m_Info.m_TutorialProgressPanel.SetActiveRecursively( false );
        m_Info.m_MiniGameProgressPanel.SetActiveRecursively( true );
        m_Info.m_MiniGameProgressBar.FaceTexture = "ui_count_root";
        m_Info.m_MiniGameProgressBar.Text = MakeString( m_WaveCount );
        m_Info.m_MiniGameProgressBar.Progress = 1;
        m_Timer.SetTimerType( TimerType.StageTime, -1 );
    }
    public override void	Update(){}
    public override void	OnMessageBirth( MessageBirth message )
    {
        // Every birth is checked, but only this AI type raises the count.
        if( message.BirthLC.Data.AIType == ObjectAIType.HarubangBonus )
        {
            ++m_WaveCount;
        }
        // The text is rewritten on every birth, even when the count did not change.
        m_Info.m_MiniGameProgressBar.Text = MakeString( m_WaveCount );
    }
    public override void	OnMessageDead( MessageDead message ){}
    public override void	OnMessageWaveStart( MessageWaveStart message ){}
    public override void	OnMessageCastSkill( MessageCastSkill message ){}
    public override void	OnMessageHit( MessageHit message ){}
    public override void	OnMessageWaveFlee( MessageWaveFlee message ){}
    public override void	OnMessageWaveEnd( MessageWaveEnd message ){}
    public override void	OnMessageCollect( MessageCollect message ){}
    
    static string	MakeString( int waveCount )
    {
        return waveCount.ToString();
    }
}

/// <summary>
/// Tracks the UFO's horizontal position as a 0-to-1 bar under a fixed "UFO" label. It also shows a
/// language-specific alert when the stage starts.
/// </summary>
public class StageMessageProcessor_UFO : StageMessageProcessor
{
    private int				m_UFOKillCount;
    private float			m_UFOMoveRatio;
    private LogicComponent	m_UFOLogic;
    private ObjectManager	m_objectManager;
    
    public StageMessageProcessor_UFO( GameUI_StageInfo info, GUI_Timer timer ) : base( info, timer ) { }

    public override void	Init()
    {
        m_objectManager = TriggerManager.ObjectManagerInstance;
        
        m_Info.m_BossHPBarPanel.SetActiveRecursively( false );
        m_Info.m_TutorialProgressPanel.SetActiveRecursively( false );
        m_Info.m_MiniGameProgressPanel.SetActiveRecursively( true );
        m_Info.m_MiniGameProgressBar.FaceTexture = "ui_count_ufo";
        m_Info.m_MiniGameProgressBar.Text = MakeString( 0 );
        m_Info.m_MiniGameProgressBar.Progress = 0;
        m_Timer.SetTimerType( TimerType.StageTime, -1 );

		// This may be null if no object with the UFO ID exists yet. In that case Update searches
		// the enemy list each frame until it finds one.
		m_UFOLogic = m_objectManager.FindObjectByObjectID( KeyChain.SUMMONEE_UFO );
		
		// Korean and Japanese get their own alert texture. Any other language keeps the texture
		// the fleeing message already had.
		if( UserStatus.Language == LanguageType.Ko_KR )
        	m_Info.m_FleeingMessage.renderer.material.mainTexture = Resources.Load("Textures/GUI/ui_alert_ufo_kr",typeof(Texture)) as Texture;
		else if( UserStatus.Language == LanguageType.Ja_JP )
        	m_Info.m_FleeingMessage.renderer.material.mainTexture = Resources.Load("Textures/GUI/ui_alert_ufo_jp",typeof(Texture)) as Texture;
        // Sets effect 0 to run for 2 seconds after a 0.3-second delay, then restarts it straight
        // away so the alert plays at stage start.
        m_Info.m_FleeingMessage.m_EffectTypes[0].m_EffectTime = 2f;
        m_Info.m_FleeingMessage.m_EffectTypes[0].m_EffectDelayTime = 0.3f;
		m_Info.m_FleeingMessage.StopEffect();
        m_Info.m_FleeingMessage.StartEffect( 0 );
    }
    public override void	Update()
    {
        // While there are no enemies, neither the search nor the bar update runs, so the bar keeps
        // its last value.
        if( m_objectManager.EnemyList.Count <= 0 )
            return;
        
        if( m_UFOLogic == null )
        {
            // The loop has no break, so if several enemies carry the UFO ID, the last one in the
            // list is kept.
            foreach( LogicComponent lc in m_objectManager.EnemyList )
            {
                if( lc.Data.ID == KeyChain.SUMMONEE_UFO )
                {
                    m_UFOLogic = lc;
                }
            }
        }
        
        if( m_UFOLogic == null )
            return;
        
        // Maps x to (1024 - x) / 1024: x = 1024 gives 0, x = 512 gives 0.5, x = 0 gives 1. It is
        // not clamped, so x outside 0 to 1024 gives a value outside 0 to 1.
        m_UFOMoveRatio = (1024 - m_UFOLogic.Position.x) / 1024;
        // The percentage is passed in, but MakeString ignores it, so the text stays "UFO".
        m_Info.m_MiniGameProgressBar.Text = MakeString( (m_UFOMoveRatio * 100) );
        m_Info.m_MiniGameProgressBar.Progress = m_UFOMoveRatio;
    }
    public override void	OnMessageBirth( MessageBirth message ){}
    public override void	OnMessageDead( MessageDead message )
    {
        // Checks Target for null before reading its data, and counts only deaths of objects with
        // the UFO ID.
        if( message.Target != null && message.Target.Data.ID == KeyChain.SUMMONEE_UFO)
        {
            m_UFOKillCount++;
        }
    }
    public override void	OnMessageCastSkill( MessageCastSkill message ){}
    public override void	OnMessageHit( MessageHit message ){}
    public override void	OnMessageWaveStart( MessageWaveStart message ){}
    public override void	OnMessageWaveFlee( MessageWaveFlee message ){}
    public override void	OnMessageWaveEnd( MessageWaveEnd message ){}
    public override void	OnMessageCollect( MessageCollect message ){}
    
    /// <summary>
    /// Returns the fixed label "UFO" whatever ratio is passed.
    /// </summary>
    static string	MakeString( float ufoRatio )
    {
        return "UFO";

    }
}

/// <summary>
/// Shows the health of the bus among the player's units as a bar labelled "BUS HP".
/// </summary>
public class StageMessageProcessor_Bus : StageMessageProcessor
{
    /// <summary>
    /// Starts at full, but the bar itself starts at 0 in Init and follows this value only once a
    /// bus is found.
    /// </summary>
    private float			m_BusHealthRatio = 1f;
    private LogicComponent	m_BusLogic;
    private ObjectManager	m_objectManager;
    
    public StageMessageProcessor_Bus( GameUI_StageInfo info, GUI_Timer timer ) : base( info, timer ) { }

    public override void	Init()
    {
        m_objectManager = TriggerManager.ObjectManagerInstance;
        
        m_Info.m_BossHPBarPanel.SetActiveRecursively( false );
        m_Info.m_TutorialProgressPanel.SetActiveRecursively( false );
        m_Info.m_MiniGameProgressPanel.SetActiveRecursively( true );
        m_Info.m_MiniGameProgressBar.FaceTexture = "ui_count_bus";
        m_Info.m_MiniGameProgressBar.Text = MakeString();
        m_Info.m_MiniGameProgressBar.Progress = 0;
        m_Timer.SetTimerType( TimerType.StageTime, -1 );

        // Whatever this lookup returns is kept. Update searches again only while m_BusLogic is
        // null.
        m_BusLogic = m_objectManager.FindObjectByObjectID( KeyChain.SUMMONEE_UFO );
    }
    public override void	Update()
    {
        // The bus is searched for among player units, not enemies. With no player units the bar
        // keeps its last value.
        if( m_objectManager.PlayerUnitList.Count <= 0 )
            return;
        
        if( m_BusLogic == null )
        {
            // As with the UFO search, there is no break, so the last match in the list wins.
            foreach( LogicComponent lc in m_objectManager.PlayerUnitList )
            {
                if( lc.Data.ID == KeyChain.SUMMONEE_Bus)
                {
                    m_BusLogic = lc;
                }
            }
        }
        
        if( m_BusLogic == null )
            return;
        
        // Read again every frame, so the bar follows the bus's current HP over its max HP.
        m_BusHealthRatio = m_BusLogic.HP / m_BusLogic.MaxHP;
        m_Info.m_MiniGameProgressBar.Text = MakeString();
        m_Info.m_MiniGameProgressBar.Progress = m_BusHealthRatio;
    }
    public override void	OnMessageBirth( MessageBirth message ){}
    public override void	OnMessageDead( MessageDead message ){}
    public override void	OnMessageCastSkill( MessageCastSkill message ){}
    public override void	OnMessageHit( MessageHit message ){}
    public override void	OnMessageWaveStart( MessageWaveStart message ){}
    public override void	OnMessageWaveFlee( MessageWaveFlee message ){}
    public override void	OnMessageWaveEnd( MessageWaveEnd message ){}
    public override void	OnMessageCollect( MessageCollect message ){}
    
    static string	MakeString()
    {
        return "BUS HP";
    }
}

/// <summary>
/// A 60-second countdown stage whose bar shows the game manager's kill count against the stage
/// result target.
/// </summary>
public class StageMessageProcessor_DevilRoom : StageMessageProcessor
{
    private int		m_KillCount;
    
    public StageMessageProcessor_DevilRoom( GameUI_StageInfo info, GUI_Timer timer ) : base( info, timer ) { }

    public override void	Init()
    {
        m_KillCount = 0;
        
        m_Info.m_BossHPBarPanel.SetActiveRecursively( false );
        m_Info.m_TutorialProgressPanel.SetActiveRecursively( false );
        m_Info.m_MiniGameProgressPanel.SetActiveRecursively( true );
        m_Info.m_MiniGameProgressBar.FaceTexture = "ui_count_devil";
        m_Info.m_MiniGameProgressBar.Text = MakeString( m_KillCount );
        m_Info.m_MiniGameProgressBar.Progress = 0;
        // The only processor that uses the countdown timer and gives it a time of 60.
        m_Timer.SetTimerType( TimerType.StageCountDownTime, 60f );
    }
    public override void	Update(){}
    public override void	OnMessageBirth( MessageBirth message ){}
    public override void	OnMessageDead( MessageDead message ){
        LogicComponent lc = message.Target;
        
        if( lc.Owner == OwnerType.Enemy && lc.Type == ObjectType.Unit )
        {
            // Copies the game manager's running kill count, reached through the timer's GUI
            // manager, instead of counting deaths here. The shown value therefore follows the
            // game's own tally.
            m_KillCount = m_Info.m_Timer.m_GUIManager.gameManager.KillCount;
            m_Info.m_MiniGameProgressBar.Text = MakeString( m_KillCount );
            float kill = (float)m_KillCount;
            // For example, 15 kills against a target of 30 gives 0.5. The result is not clamped.
            float progress = kill / (float)m_Info.StageResultCinematicTarget;
            m_Info.m_MiniGameProgressBar.Progress = progress;
        }
    }
    public override void	OnMessageCastSkill( MessageCastSkill message ){}
    public override void	OnMessageHit( MessageHit message ){}
    public override void	OnMessageWaveStart( MessageWaveStart message ){}
    public override void	OnMessageWaveFlee( MessageWaveFlee message ){}
    public override void	OnMessageWaveEnd( MessageWaveEnd message ){}
    public override void	OnMessageCollect( MessageCollect message ){}
    
    static string	MakeString( int devilCount )
    {
        return devilCount.ToString();
    }
}

/// <summary>
/// Shows how many enemy units are alive, on a scale of 20, as "n / 20".
/// </summary>
public class StageMessageProcessor_Crowd : StageMessageProcessor
{
    private int		m_UnitCount;
    
    public StageMessageProcessor_Crowd( GameUI_StageInfo info, GUI_Timer timer ) : base( info, timer ) { }
    
    public override void	Init()
    {
        m_UnitCount = 0;
        
        ObjectManager	scene = TriggerManager.ObjectManagerInstance;
        // Seeded from the size of the whole enemy list. Unlike the handlers below, this does not
        // filter by owner or object type.
        m_UnitCount = scene.EnemyList.Count;
        
        m_Info.m_BossHPBarPanel.SetActiveRecursively( false );
        m_Info.m_TutorialProgressPanel.SetActiveRecursively( false );
        m_Info.m_MiniGameProgressPanel.SetActiveRecursively( true );
        m_Info.m_MiniGameProgressBar.FaceTexture = "ui_count_root";
        m_Info.m_MiniGameProgressBar.Text = MakeString( m_UnitCount );
        // For example, 5 units gives 0.25 and "5 / 20". The result is not clamped, so more than 20
        // units pushes the bar past 1.
        m_Info.m_MiniGameProgressBar.Progress = ((float)m_UnitCount) / 20f;
        m_Timer.SetTimerType( TimerType.StageTime, -1 );
    }
    public override void	Update(){}
    public override void	OnMessageBirth( MessageBirth message )
    {
        LogicComponent	unitLC = message.BirthLC;    // 태어난(나타난) 유닛 로직
        
        // The same owner and type test as in the death handler, so births and deaths move the same
        // count.
        if( unitLC.Owner == OwnerType.Enemy && unitLC.Type == ObjectType.Unit )
        {
            m_UnitCount++;
            m_Info.m_MiniGameProgressBar.Text = MakeString( m_UnitCount );
            m_Info.m_MiniGameProgressBar.Progress = ((float)m_UnitCount) / 20f;
        }
    }
    public override void	OnMessageDead( MessageDead message )
    {
        LogicComponent	unitLC = message.Target;    // 죽은 유닛 로직
        
        if( unitLC.Owner == OwnerType.Enemy && unitLC.Type == ObjectType.Unit )
        {
            // Counts down for each enemy unit death, mirroring the birth handler.
            m_UnitCount--;
            m_Info.m_MiniGameProgressBar.Text = MakeString( m_UnitCount );
            m_Info.m_MiniGameProgressBar.Progress = ((float)m_UnitCount) / 20f;
        }
    }
    public override void	OnMessageCastSkill( MessageCastSkill message ){}
    public override void	OnMessageHit( MessageHit message ){}
    public override void	OnMessageWaveStart( MessageWaveStart message ){}
    public override void	OnMessageWaveFlee( MessageWaveFlee message ){}
    public override void	OnMessageWaveEnd( MessageWaveEnd message ){}
    public override void	OnMessageCollect( MessageCollect message ){}
    
    static string	MakeString( int unitCount )
    {
        return unitCount.ToString() + " / 20";
    }
}

/// <summary>
/// Shows the combined HP of all living boss units as one boss bar, with the timer hidden.
/// </summary>
public class StageMessageProcessor_Boss : StageMessageProcessor
{
    private ObjectManager	m_ObjectManager;
   
    public StageMessageProcessor_Boss( GameUI_StageInfo info, GUI_Timer timer ) : base( info, timer ) { }
    
    public override void	Init()
    {
        m_ObjectManager = TriggerManager.ObjectManagerInstance;
        
        m_Info.m_BossHPBarPanel.SetActiveRecursively( true );
        m_Info.m_BossHPBar.Progress = 1.0f;
        m_Info.m_MiniGameProgressPanel.SetActiveRecursively( false );
        m_Info.m_TutorialProgressPanel.SetActiveRecursively( false );
        m_Timer.SetTimerType( TimerType.Hide, -1 );
    }
    public override void	Update()
    {
        float totalHp = 0;
        float totalMaxHp = 0;
        
        foreach( LogicComponent LC in m_ObjectManager.EnemyList )
        {
            // Skips dead objects and any object type that sorts below Unit in the enum, so this
            // test depends on the enum's order.
            if( LC.Type < ObjectType.Unit || LC.IsAlive == false )
                continue;

            // The as cast gives null when the data is not Data_Unit, and ud.IsBoss would then
            // throw. Every living enemy that passes the test above must therefore carry Data_Unit
            // data.
            Data_Unit ud = LC.Data as Data_Unit;
            
            if( ud.IsBoss )
            {
                totalHp += LC.HP;
                totalMaxHp += LC.MaxHP;
            }
        }
        
        // For example, two bosses at 300/500 and 200/500 give 500 / 1000 = 0.5. With no living
        // boss the total max is 0, and the bar shows 0 instead of dividing.
        m_Info.m_BossHPBar.Progress = totalMaxHp == 0 ? 0f : totalHp / totalMaxHp;
    }
    public override void	OnMessageBirth( MessageBirth message ){}
    public override void	OnMessageDead( MessageDead message ){}
    public override void	OnMessageCastSkill( MessageCastSkill message ){}
    public override void	OnMessageHit( MessageHit message ){}
    public override void	OnMessageWaveStart( MessageWaveStart message ){}
    public override void	OnMessageWaveFlee( MessageWaveFlee message ){}
    public override void	OnMessageWaveEnd( MessageWaveEnd message ){}
    public override void	OnMessageCollect( MessageCollect message ){}
}

/// <summary>
/// Works like the boss processor for the HP bar, but runs the wave timer and writes a level and
/// round label on the boss bar for each wave start.
/// </summary>
public class StageMessageProcessor_Toilet : StageMessageProcessor
{
    private ObjectManager	m_ObjectManager;
    /// <summary>
    /// Not reset in Init, so it starts at 0 only for a new instance.
    /// </summary>
    private int				m_RoundCount;
    
    public StageMessageProcessor_Toilet( GameUI_StageInfo info, GUI_Timer timer ) : base( info, timer ) { }
    
    public override void	Init()
    {
        m_ObjectManager = TriggerManager.ObjectManagerInstance;
        
        m_Info.m_BossHPBarPanel.SetActiveRecursively( true );
        m_Info.m_BossHPBar.Progress = 1.0f;
        m_Info.m_MiniGameProgressPanel.SetActiveRecursively( false );
        m_Info.m_TutorialProgressPanel.SetActiveRecursively( false );
        m_Timer.SetTimerType( TimerType.WaveTime, -1 );
    }
    public override void	Update()
    {
        float totalHp = 0;
        float totalMaxHp = 0;
        
        foreach( LogicComponent LC in m_ObjectManager.EnemyList )
        {
            if( LC.Type < ObjectType.Unit || LC.IsAlive == false )
                continue;

            Data_Unit ud = LC.Data as Data_Unit;
            
            if( ud.IsBoss )
            {
                totalHp += LC.HP;
                totalMaxHp += LC.MaxHP;
            }
        }
        
        m_Info.m_BossHPBar.Progress = totalMaxHp == 0 ? 0f : totalHp / totalMaxHp;
    }
    public override void	OnMessageBirth( MessageBirth message ){}
    public override void	OnMessageDead( MessageDead message ){}
    public override void	OnMessageCastSkill( MessageCastSkill message ){}
    public override void	OnMessageHit( MessageHit message ){}
    public override void	OnMessageWaveStart( MessageWaveStart message ){
        m_RoundCount++;
        // Round numbers start at 1 on the first wave start.
        m_Info.m_BossHPBar.Text = MakeString(m_RoundCount);
    }
    public override void	OnMessageWaveFlee( MessageWaveFlee message ){}
    public override void	OnMessageWaveEnd( MessageWaveEnd message ){}
    public override void	OnMessageCollect( MessageCollect message ){}

    /// <summary>
    /// Joins the localized level label, the global enemy level and the localized round label. For
    /// example, count 3 with enemy level 1 gives lvString + " 1  /  " + roundString + " 3".
    /// </summary>
    public static string	MakeString( int count )
    {
        // LV 1  /  ROUND 3
        string	lvString = TextDB.FindText( KeyChain.TEXT_Attribute_Short_Lv );
        string roundString = TextDB.FindText( KeyChain.TEXT_UI_Round );
        return lvString + " " + GlobalVariables.EnemyLevel + "  /  " + roundString + " " + count;
    }
}

/// <summary>
/// Keeps a net score from collected food drops and shows it as a percentage of 30.
/// </summary>
public class StageMessageProcessor_EatItems : StageMessageProcessor
{
    private const int	m_MaxCount = 30;
    private int			m_EatCount = 0;
    
    public StageMessageProcessor_EatItems( GameUI_StageInfo info, GUI_Timer timer ) : base( info, timer ) { }

    public override void	Init()
    {
        m_EatCount = 0;
        
        m_Info.m_BossHPBarPanel.SetActiveRecursively( false );
        m_Info.m_TutorialProgressPanel.SetActiveRecursively( false );
        m_Info.m_MiniGameProgressPanel.SetActiveRecursively( true );
        m_Info.m_MiniGameProgressBar.FaceTexture = "ui_count_food";
        m_Info.m_MiniGameProgressBar.Text = MakeString( m_EatCount );
        m_Info.m_MiniGameProgressBar.Progress = 0;
        m_Timer.SetTimerType( TimerType.StageTime, -1 );
    }
    public override void	Update(){}
    public override void	OnMessageBirth( MessageBirth message ){}
    public override void	OnMessageDead( MessageDead message ){}
    public override void	OnMessageCollect( MessageCollect message )
    {
        // Each ID check is independent. Edible drops add 1, 2 or 3 and inedible drops take away 1
        // or 2. Other IDs leave the score as it is, but still refresh the bar.
        if( message.CollectedObject.Data.ID == KeyChain.DROP_Edible1 )
        {
            ++m_EatCount;
        }
        if( message.CollectedObject.Data.ID == KeyChain.DROP_Edible2 )
        {
            m_EatCount += 2;
        }
        if( message.CollectedObject.Data.ID == KeyChain.DROP_Edible3 )
        {
            m_EatCount += 3;
        }
        if( message.CollectedObject.Data.ID == KeyChain.DROP_Inedible1 )
        {
            --m_EatCount;
        }
        if( message.CollectedObject.Data.ID == KeyChain.DROP_Inedible2 )
        {
            m_EatCount -= 2;
        }
        // The score is floored at 0 but has no upper cap; only the bar's progress is clamped.
        if( m_EatCount < 0 )
            m_EatCount = 0;

        m_Info.m_MiniGameProgressBar.Text = MakeString( m_EatCount );
        // For example, a score of 12 gives 12 / 30 = 0.4. A score of 45 clamps the bar to 1, while
        // the text still shows 150%.
        m_Info.m_MiniGameProgressBar.Progress = Mathf.Clamp( (float)m_EatCount / (float)m_MaxCount, 0f, 1f );
    }
    public override void	OnMessageWaveStart( MessageWaveStart message ){}
    public override void	OnMessageCastSkill( MessageCastSkill message ){}
    public override void	OnMessageHit( MessageHit message ){}
    public override void	OnMessageWaveFlee( MessageWaveFlee message ){}
    public override void	OnMessageWaveEnd( MessageWaveEnd message ){}
    
    static string	MakeString( int eatCount )
    {
        // Rounded up, so a score of 7 gives 7 / 30 * 100 = 23.3 and the text "24%".
        return Mathf.CeilToInt( ((float)eatCount / (float)m_MaxCount * 100f) ).ToString() + "%";
    }
}

/// <summary>
/// Works like the toilet processor, showing boss HP and a level and round label, but hides the
/// timer and resets the round count in each Init.
/// </summary>
public class StageMessageProcessor_Infinite : StageMessageProcessor
{
    private ObjectManager	m_ObjectManager;
    private int				m_RoundCount;
    
    public StageMessageProcessor_Infinite( GameUI_StageInfo info, GUI_Timer timer ) : base( info, timer ) { }
    
    public override void	Init()
    {
        m_ObjectManager = TriggerManager.ObjectManagerInstance;
        
        // Reset here, so calling Init again restarts the round label at 1 on the next wave.
        m_RoundCount = 0;
        
        m_Info.m_BossHPBarPanel.SetActiveRecursively( true );
        m_Info.m_BossHPBar.Progress = 1.0f;
        m_Info.m_MiniGameProgressPanel.SetActiveRecursively( false );
        m_Info.m_TutorialProgressPanel.SetActiveRecursively( false );
        m_Timer.SetTimerType( TimerType.Hide, -1 );
    }
    public override void	Update()
    {
        float totalHp = 0;
        float totalMaxHp = 0;
        
        foreach( LogicComponent LC in m_ObjectManager.EnemyList )
        {
            if( LC.Type < ObjectType.Unit || LC.IsAlive == false )
                continue;

            Data_Unit ud = LC.Data as Data_Unit;
            
            if( ud.IsBoss )
            {
                totalHp += LC.HP;
                totalMaxHp += LC.MaxHP;
            }
        }
        
        m_Info.m_BossHPBar.Progress = totalMaxHp == 0 ? 0f : totalHp / totalMaxHp;
    }
    public override void	OnMessageBirth( MessageBirth message ){}
    public override void	OnMessageDead( MessageDead message ){}
    public override void	OnMessageCastSkill( MessageCastSkill message ){}
    public override void	OnMessageHit( MessageHit message ){}
    public override void	OnMessageWaveStart( MessageWaveStart message ){
        m_RoundCount++;
        m_Info.m_BossHPBar.Text = MakeString(m_RoundCount);
    }
    public override void	OnMessageWaveFlee( MessageWaveFlee message ){}
    public override void	OnMessageWaveEnd( MessageWaveEnd message ){}
    public override void	OnMessageCollect( MessageCollect message ){}
    
    public static string	MakeString( int count )
    {
        // LV 1  /  ROUND 3
        string	lvString = TextDB.FindText( KeyChain.TEXT_Attribute_Short_Lv );
        string roundString = TextDB.FindText( KeyChain.TEXT_UI_Round );
        return lvString + " " + GlobalVariables.EnemyLevel + "  /  " + roundString + " " + count;
    }
}

/// <summary>
/// A fruit race out of 40 that starts at 20. Fruit picked up by the player raises the score and
/// fruit picked up by enemies lowers it.
/// </summary>
public class StageMessageProcessor_EatFaster : StageMessageProcessor
{
    private const int	m_MaxCount = 40;
    private int			m_EatCount = 0;
    
    public StageMessageProcessor_EatFaster( GameUI_StageInfo info, GUI_Timer timer ) : base( info, timer ) { }
    
    public override void	Init()
    {
        // Starts halfway, 20 / 40 = 0.5, which matches the initial progress set below.
        m_EatCount = 20;
        
        m_Info.m_BossHPBarPanel.SetActiveRecursively( false );
        m_Info.m_TutorialProgressPanel.SetActiveRecursively( false );
        m_Info.m_MiniGameProgressPanel.SetActiveRecursively( true );
        m_Info.m_MiniGameProgressBar.FaceTexture = "ui_count_fruit";
        m_Info.m_MiniGameProgressBar.Text = MakeString( m_EatCount );
        m_Info.m_MiniGameProgressBar.Progress = 0.5f;
        m_Timer.SetTimerType( TimerType.StageTime, -1 );
    }
    public override void	Update(){}
    public override void	OnMessageBirth( MessageBirth message ){}
    public override void	OnMessageDead( MessageDead message ){}
    public override void	OnMessageCollect( MessageCollect message )
    {
        if( message.CollectedObject.Data.ID == KeyChain.DROP_Fruit1 ||
            message.CollectedObject.Data.ID == KeyChain.DROP_Fruit2 ||
            message.CollectedObject.Data.ID == KeyChain.DROP_Fruit3 ||
            message.CollectedObject.Data.ID == KeyChain.DROP_Fruit4 )
        {
			// A player pickup adds 2 and an enemy pickup takes away 1. Any other owner, or any
			// item that is not fruit, leaves the score unchanged.
			if( message.Collector.Owner == OwnerType.Player )
            {
                m_EatCount += 2;
            	}
			else if( message.Collector.Owner == OwnerType.Enemy )
            {
                --m_EatCount;
            	}
        }
        // Floored at 0, with no upper cap on the score itself.
        if( m_EatCount < 0 )
            m_EatCount = 0;

        m_Info.m_MiniGameProgressBar.Text = MakeString( m_EatCount );
        // For example, 30 / 40 gives 0.75. Scores of 40 or more clamp the bar to 1.
        m_Info.m_MiniGameProgressBar.Progress = Mathf.Clamp( (float)m_EatCount / (float)m_MaxCount, 0f, 1f );
    }
    public override void	OnMessageWaveStart( MessageWaveStart message ){}
    public override void	OnMessageCastSkill( MessageCastSkill message ){}
    public override void	OnMessageHit( MessageHit message ){}
    public override void	OnMessageWaveFlee( MessageWaveFlee message ){}
    public override void	OnMessageWaveEnd( MessageWaveEnd message ){}
    
    static string	MakeString( int eatCount )
    {
        // The same rounded-up percentage as the food stage, but out of 40: 30 gives "75%", and 13
        // gives 32.5, shown as "33%".
        return Mathf.CeilToInt( ((float)eatCount / (float)m_MaxCount * 100f) ).ToString() + "%";
    }
}
