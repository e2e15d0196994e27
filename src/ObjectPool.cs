/*
 * Keeps pools of ready-made GameObjects keyed by name, parked under one "Pool" root placed at x =
 * -10000. Init must run first, because reservations parent new copies to the root it creates.
 * ReserveStage sizes the pools from a stage's waves and preloads their sounds. GetByPrefabName
 * pops a copy, making one more when its pool is empty, and Return pushes it back. Each copy is
 * renamed to its pool key and Return finds the pool by that name, so a renamed copy is not taken
 * back.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool
{
    public static readonly Vector3 ObjectPoolPosition = new Vector3(0, 0, 0);

    /// <summary>
    /// Parent of every idle copy; null until Init.
    /// </summary>
    static GameObject m_PoolObject = null;

    static Dictionary<string, List<GameObject>> m_ReservedInstances = null;
    public static Dictionary<string, List<GameObject>> ReservedInstances { get { return m_ReservedInstances; } }

    /// <summary>
    /// Count used when a reservation asks for 0; Init sets it to 1 and ReserveStage raises it to
    /// the busiest wave's total plus 7.
    /// </summary>
    static int m_MaxObjectCount;

    // 풀 초기화
    public static void Init()
    {
        m_PoolObject = new GameObject("Pool");
        m_PoolObject.transform.localPosition = new Vector3(-10000, 0, 0);
        m_ReservedInstances = new Dictionary<string, List<GameObject>>();
        m_MaxObjectCount = 1;
    }

    // 오브젝트 id로 예약.
    public static void ReserveByObjectID(int id, int reserveCount)
    {
        // Unknown IDs are ignored. The object's prefab gets reserveCount copies, and each skill
        // preload entry reserves Amount × reserveCount, so a count of 3 with Amount 2 gives 6;
        // object preloads recurse through this method.
        Data_Object objData = DataDB.FindObjectData(id);
        if (objData == null) return;
        // A count of 0 means m_MaxObjectCount, which also applies when a preload product comes out
        // as 0 in the recursive calls.
        if (reserveCount == 0)
        {
            reserveCount = m_MaxObjectCount;
        }
        
        ReserveByPrefabName(objData.Prefab, reserveCount);

        foreach (Data_Skill skillData in objData.Skills)
        {
            foreach (Data_SkillPreloadTable preloadData in skillData.PreloadTable)
            {
                if (preloadData.PrefabID.Length != 0)
                {
                    ReserveByPrefabName(preloadData.PrefabID, preloadData.Amount * reserveCount);
                }
                if (preloadData.ObjectID.Length != 0)
                {
                    ReserveByObjectID(KeyChain.StringKeyToIntKey(preloadData.ObjectID), preloadData.Amount * reserveCount);
                }
            }
        }
    }

    // 인스턴스 이름으로 예약
    public static void ReserveByPrefabName(string name, int reserveCount)
    {
        // A missing prefab only logs and reserves nothing. New copies are appended to the name's
        // list, so repeated reservations add up rather than replace.
        GameObject prefab = ResourceManager.FindPrefabByName(name);
        if (prefab == null)
        {
            Debug.Log("Prefab not found: " + name);
            return;
        }
        if (reserveCount == 0)
        {
            reserveCount = m_MaxObjectCount;
        }

        if (m_ReservedInstances == null)
        {
            m_ReservedInstances = new Dictionary<string, List<GameObject>>();
        }
        if (!m_ReservedInstances.ContainsKey(name))
        {
            m_ReservedInstances[name] = new List<GameObject>();
        }
        List<GameObject> instances = m_ReservedInstances[name];


        for (int i = 0; i < reserveCount; i++)
        {
            GameObject instance = Object.Instantiate(prefab) as GameObject;
            // Naming the copy after its key lets Return route it back to this list.
            instance.name = name;
            instance.transform.parent = m_PoolObject.transform;
            instance.transform.localPosition = ObjectPoolPosition;
            // Look for Animation component
            Animation animation = instance.GetComponent<Animation>();
            if (animation != null)
            {
                // BasedOnClipBounds lets an animation stop updating while its clip bounds are off
                // screen.
                animation.cullingType = AnimationCullingType.BasedOnClipBounds;
            }
            instances.Add(instance);
        }
    }

    // pc 예약.
    public static void ReservePlayer()
    {
        // Reserves one copy of each selected player character with its skill preloads; slots
        // holding -1 are skipped.
        if (m_ReservedInstances == null)
        {
            m_ReservedInstances = new Dictionary<string, List<GameObject>>();
        }
        for (int i = 0; i < UserStatus.SelectedPlayerCharacters.Count; i++)
        {
            if (UserStatus.SelectedPlayerCharacters[i] != -1)
            {
                ReserveByObjectID(UserStatus.SelectedPlayerCharacters[i], 1);
            }
        }
    }

    // 스테이지 예약.
    public static void ReserveStage(Data_Stage stageData)
    {
        // For waves {A:3, B:2} and {A:5}, A gets 5 and B gets 2; both wave totals are 5, so
        // m_MaxObjectCount becomes 12 for the count-0 reservations below.
        if (m_ReservedInstances == null)
        {
            m_ReservedInstances = new Dictionary<string, List<GameObject>>();
        }
        Dictionary<int, int> reserveCount = new Dictionary<int, int>();
        m_MaxObjectCount = 0;

        foreach (Data_Wave waveData in stageData.WaveDatas)
        {
            Dictionary<int, int> waveReserve = new Dictionary<int, int>();

            foreach (Data_Spawning spawningData in waveData.SpawnDatas)
            {
                if (waveReserve.ContainsKey(spawningData.ObjectID))
                {
                    waveReserve[spawningData.ObjectID] += spawningData.Amount;
                }
                else
                {
                    waveReserve.Add(spawningData.ObjectID, spawningData.Amount);
                }
            }
            int count = 0;
            foreach (KeyValuePair<int, int> pair in waveReserve)
            {
                // Across waves, each ID keeps its largest single-wave amount, not the sum.
                if (reserveCount.ContainsKey(pair.Key))
                {
                    if (reserveCount[pair.Key] < pair.Value)
                        reserveCount[pair.Key] = pair.Value;
                }
                else
                {
                    reserveCount.Add(pair.Key, pair.Value);
                }

                count += pair.Value;
            }
            if (m_MaxObjectCount < count)
            {
                m_MaxObjectCount = count;
            }
        }
        // m_MaxObjectCount is final before any reservation below, so every count-0 call uses this
        // value.
        m_MaxObjectCount += 7;

        foreach (KeyValuePair<int, int> pair in reserveCount)
        {
            ReserveByObjectID(pair.Key, pair.Value);
        }

        ReserveByPrefabName("EFFECT_HIT", 0);
        ReserveByPrefabName("EFFECT_HEAL", 0);
        ReserveByPrefabName("EFFECT_STUN", 0);

        ReserveByPrefabName("DROP_CASH", 0);
        ReserveByPrefabName("DROP_GOLD", 3);
        ReserveByPrefabName("DROP_CRYSTAL", 3);
        ReserveByPrefabName("DROP_SACK", 5);

        ReserveByPrefabName("EFFECT_OUCH", 1);
		ReserveByPrefabName("EFFECT_CRITICAL", 0);
        ReserveByPrefabName("EFFECT_TAG", 1);

        ReserveByPrefabName("UI_EnemyMarker", 0);

        ReserveByPrefabName("FX_Shadow", 0);

        ReserveByPrefabName("Profile_HpBar", 0);

        ReservePlayer();

        //음향 적용.
        foreach (string key in m_ReservedInstances.Keys)
        {
            // Sounds load for every reserved key, including names reserved before this stage.
            List<Data_Audio> audiolist = DataDB.FindAudioListByModelID(key);
            if (audiolist != null)
            {
                foreach (Data_Audio audiodata in audiolist)
                {
                    ResourceManager.LoadAudioClip(AudioClipType.SFX_SequenceBind, audiodata.ResourceName);
                }
            }
        }
    }

    /// <summary>
    /// Pops the most recently returned copy. A missing or empty pool first gets one new copy, added
    /// to the same list object that instances refers to. If the prefab cannot be found, nothing is
    /// added and the indexing below throws.
    /// </summary>
    public static GameObject GetByPrefabName(string name, bool enableSound)
    {
        if (m_ReservedInstances == null || !m_ReservedInstances.ContainsKey(name))
        {
            ReserveByPrefabName(name, 1);
        }
        List<GameObject> instances = m_ReservedInstances[name];

        if (instances.Count == 0)
        {
            ReserveByPrefabName(name, 1);
        }
        GameObject result = instances[instances.Count - 1];
        instances.RemoveAt(instances.Count - 1);

        // 음향 설정
        if (enableSound == true)
        {
            AnimationEventManager animManager = result.GetComponent<AnimationEventManager>();
            if (animManager != null)
            {
                animManager.IsEnabled = true;
            }
        }
        return result;
    }
    
    public static void Return(GameObject returnedInstance)
    {
        // Objects whose name has no pool are left as they are, neither parked nor destroyed.
        // Accepted ones get scale 1, go back under the root at ObjectPoolPosition, lose their
        // sound events and are pushed onto their list.
        string name = returnedInstance.name;
        if (m_ReservedInstances == null || !m_ReservedInstances.ContainsKey(name))
        {
            return;
        }
		
		// 사망시 캐릭터의 절대 사이즈를 1f로 변경.
		returnedInstance.transform.localScale = new Vector3(1f,1f,1f);
        returnedInstance.transform.parent = m_PoolObject.transform;
        returnedInstance.transform.localPosition = ObjectPoolPosition;
        AnimationEventManager animManager = returnedInstance.GetComponent<AnimationEventManager>();
        if (animManager != null)
        {
            animManager.IsEnabled = false;
        }
        List<GameObject> instances = m_ReservedInstances[name];
        instances.Add(returnedInstance);
    }
}
