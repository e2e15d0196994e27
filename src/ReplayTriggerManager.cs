/*
 * Plays back a recorded game. Start saves the current character selection, loads the replay file,
 * installs its characters and stage, then runs Init. Init seeds Random and builds the managers,
 * using the replay camera and game managers. OnDestroy puts the saved selection back. Each
 * LogicUpdate, once the game manager reports it is initialized, issues every recorded order for
 * the current TickCount, updates the GUI and then the objects, and advances TickCount. Messages
 * are processed on every call.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReplayTriggerManager : TriggerManager
{
    /// <summary>
    /// Resolved under persistentDataPath by ReplayPlayer.Begin.
    /// </summary>
    public static string filename = "Replay.xml";

    private List<int> m_OldSelectedCharacters;
    private int m_ReplayCursor;

    void Start()
    {
        // Saved so OnDestroy can restore the selection that was active before playback.
        m_OldSelectedCharacters = UserStatus.SelectedPlayerCharacters;
        ReplayPlayer.Begin(filename);

        // If no file was loaded, this is what an earlier load left, or null if none ever ran.
        UserStatus.SelectedPlayerCharacters = ReplayPlayer.SelectedCharacterList;
        GlobalVariables.StageID = ReplayPlayer.StageID;

        Init();
    }

    void OnDestroy()
    {
        UserStatus.SelectedPlayerCharacters = m_OldSelectedCharacters;
    }

    protected override void Init()
    {
        // Seeded before any objects exist, so random rolls such as the melee slot jitter in
        // Player_PC repeat as recorded.
        Random.seed = ReplayPlayer.RandomSeed;
        Application.targetFrameRate = 30;

        TriggerManager.Instance = this;
        TriggerManager.TickCount = 0;

        // Object Manager
        {
            m_StageObject = new GameObject("Stage");
            m_StageObject.transform.parent = transform.parent.transform;
            m_ObjectManager = TriggerManager.ObjectManagerInstance = gameObject.AddComponent<ObjectManager>();
            m_ObjectManager.Stage = m_StageObject;
        }

        // Camera Manager
        {
            m_CameraManager = TriggerManager.CameraManagerInstance = gameObject.AddComponent<ReplayCameraManager>();
            // Created disabled; its GetVisibleStageCenter returns the recorded centers one by one.
            m_CameraManager.enabled = false;
        }

        // GUI Manager
        {
            GameObject guiManagerPrefab = ResourceManager.CreateObjectByPrefabName("UI_BattleUI");
            m_GUIManager = TriggerManager.GUIManagerInstance = guiManagerPrefab.GetComponent<GUIManager>();
            m_GUIManager.Init();
        }

        // Game Manager
        {
            m_GameManager = TriggerManager.GameManagerInstance = gameObject.AddComponent<ReplayGameManager>();
            m_GameManager.Stage = m_StageObject;
        }

        InitSkillHandler();

        // Register message processors
        {
            RegisterProcessor(typeof(MessageRemove), Process_MessageRemove);
            RegisterProcessor(typeof(MessageSkillHandler), Process_MessageSkillHandler);
            RegisterProcessor(typeof(MessageDead), Process_MessageDead);
            RegisterProcessor(typeof(MessageCorpse), Process_MessageCorpse);
        }
    }

    public override void LogicUpdate()
    {
        if (m_GameManager != null)
        {
            m_GameManager.LogicUpdate();
            if (m_GameManager.IsInitialized)
            {
                // Process replays
                while (true)
                {
                    // Requires OrderList sorted by tick. Example: ticks [5, 5, 9] issue two orders
                    // at tick 5, nothing at ticks 6 to 8 and the third at tick 9. An entry with a
                    // tick already past is never matched, and it blocks every entry after it.
                    if (m_ReplayCursor >= ReplayPlayer.OrderList.Count ||
                        ReplayPlayer.OrderList[m_ReplayCursor].Tick != TickCount)
                        break;

                    Order order = ReplayPlayer.OrderList[m_ReplayCursor];

                    if (order.Type == OrderType.ChangePC)
                    {
                        ChangePC(order.Index);
                    }
                    else if (order.Type == OrderType.Assist)
                    {
                        IssueAssistOrder(order.Index);
                    }
                    else
                    {
                        // A recorded object ID is mapped to the live object; if none is found, the
                        // order is still issued with the target from the file.
                        if (order.ObjectIndex != -1)
                        {
                            LogicComponent targetLC = m_ObjectManager.FindObjectByObjectID(order.ObjectIndex);
                            if(targetLC != null)
                            {
                                order.Target.Object = targetLC;
                            }
                            else
                            {
                                Debug.Log("OBJ NOT FOUND");
                            }
                        }

                        IssueOrder(order);
                    }

                    ++m_ReplayCursor;
                }

                // Update - Code Order Very Important
                if (m_GUIManager != null) m_GUIManager.LogicUpdate();
                if (m_ObjectManager != null) m_ObjectManager.LogicUpdate();

                // Counts only initialized ticks, so recorded ticks line up with the first
                // initialized update.
                ++TickCount;
            }
        }

        // Post Job Update
        ProcessMessage();
    }

}
