/// <summary>
/// Holds no fields or logic; instances carry no state beyond the empty constructor.
/// </summary>
public class EconomyConstants
{
    public EconomyConstants()
    {
    }
}
