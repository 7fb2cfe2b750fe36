/// <summary>
/// Marks the saved state of an object that a rewind recorder records.
/// </summary>
public interface IObjectState
{
}
