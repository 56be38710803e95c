/// <summary>
/// An empty class with only a parameterless constructor.
/// </summary>
public class RecordStore
{
    public RecordStore()
    {
    }    
}
