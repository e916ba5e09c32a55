/// <summary>
/// The tutorial's progress. The game's code here has no tutorial steps, so every player counts as
/// having completed it and the features that wait for it (store markers, arena promotion popup,
/// crate notification reminder) are on.
/// </summary>
public class TutorialManager : Singleton<TutorialManager>
{
    public bool TutorialComplete
    {
        get { return true; }
    }
}
