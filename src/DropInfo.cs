/// <summary>
/// Value type pairing a drop id with its grade.
/// </summary>
public struct DropInfo
{
    public int dropId;
    public int dropGrade;

    public DropInfo(int id, int grade)
    {
        dropId = id;
        dropGrade = grade;
    }
}
