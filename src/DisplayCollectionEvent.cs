/// <summary>
/// Published when the collection opens or closes, so alerts refresh.
/// </summary>
public class DisplayCollectionEvent
{
}
