/// <summary>
/// A save record handed to the load and save callbacks; Type tells them which record it is.
/// </summary>
public interface IKeyValueStorage
{
	KeyValueType Type { get; }
}
