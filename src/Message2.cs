using UnityEngine;

/// <summary>
/// Carries the logic component that has just come into existence.
/// </summary>
public class MessageBirth : Message
{
    public LogicComponent BirthLC;

    public MessageBirth(LogicComponent birthLC)
    {
        BirthLC = birthLC;
    }
}

/// <summary>
/// Message sent when something hits another one.
/// </summary>
public class MessageHit : Message
{
    /// <summary>
    /// Source dealt the hit and Target received it.
    /// </summary>
    public LogicComponent Source;
    public LogicComponent Target;

    public ImpactType ImpactType;
    /// <summary>
    /// Damage is the amount this hit deals. IsCritical marks whether it was a critical hit.
    /// </summary>
    public float Damage;
    public bool IsCritical;

    public MessageHit(LogicComponent source, LogicComponent target, ImpactType impactType, float damage, bool isCritical)
    {
        Source = source;

        Target = target;

        ImpactType = impactType;

        Damage = damage;

        IsCritical = isCritical;
    }
}

/// <summary>
/// Message sent to indicate a wave has began.
/// </summary>
public class MessageWaveStart : Message
{
    /// <summary>
    /// WaveIndex is passed in alongside WaveData so receivers need not look it up.
    /// </summary>
    public int WaveIndex;
    public Data_Wave WaveData;

    public MessageWaveStart(int index, Data_Wave waveData)
    {
        WaveIndex = index;
        WaveData = waveData;
    }
}

/// <summary>
/// Message sent to indicate a wave has finished in time.
/// </summary>
public class MessageWaveFlee : Message
{
    public int WaveIndex;
    public Data_Wave WaveData;

    public MessageWaveFlee(int index, Data_Wave waveData)
    {
        WaveIndex = index;
        WaveData = waveData;
    }
}

/// <summary>
/// Message sent to indicate a wave has ended.
/// </summary>
public class MessageWaveEnd : Message
{
    public int WaveIndex;
    public Data_Wave WaveData;

    public MessageWaveEnd(int index, Data_Wave waveData)
    {
        WaveIndex = index;
        WaveData = waveData;
    }
}

/// <summary>
/// Collector is null when the pickup is reported without a collecting object.
/// </summary>
public class MessageCollect : Message
{
    public LogicComponent Collector;
    public LogicComponent_DropObject CollectedObject;

    /// <summary>
    /// Use this overload when there is no collector, so Collector is explicitly null.
    /// </summary>
    public MessageCollect(LogicComponent_DropObject collectedObject)
    {
        CollectedObject = collectedObject;

        Collector = null;
    }

    public MessageCollect(LogicComponent collector, LogicComponent_DropObject collectedObject)
    {
        CollectedObject = collectedObject;

        Collector = collector;
    }
}

/// <summary>
/// Message that is sent when an object changes owner.
/// </summary>
public class MessageOwnerChange : Message
{
    /// <summary>
    /// OldOwner and NewOwner are stored as given, and nothing here requires them to differ.
    /// </summary>
    public OwnerType OldOwner;
    public OwnerType NewOwner;
    public LogicComponent Logic;

    public MessageOwnerChange(OwnerType oldOwner, OwnerType newOwner, LogicComponent logic)
    {
        OldOwner = oldOwner;

        NewOwner = newOwner;

        Logic = logic;
    }
}
