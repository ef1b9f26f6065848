/// <summary>
/// The police enemies: the mower's body, behaviour tree and flying flag.
/// </summary>
public class Police : chucaoji
{
}
