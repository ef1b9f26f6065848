using Animancer;

/// <summary>
/// A clip with the name AnimationCollictiones plays it by.
/// </summary>
[System.Serializable]
public class MyClipTransition
{
    public string Name;
    public ClipTransition Clip;
}
