/// <summary>
/// Character numbers of the two secret characters, as FillSpots and the unlocks count them (1 to 12).
/// </summary>
public enum character_names
{
    _8chy = 11,
    _hurby = 12
}
