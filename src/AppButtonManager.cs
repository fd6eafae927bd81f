/// <summary>
/// Adds nothing to GameButtonManager; code fetches buttons by this type to retarget them.
/// </summary>
public class AppButtonManager : GameButtonManager
{
}
