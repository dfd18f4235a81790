/// <summary>
/// Picks dynamic (0) or static (1) shadowmap handling for light shafts.
/// </summary>
public enum LightShaftsShadowmapMode
{
    Dynamic = 0,
    Static = 1
}
