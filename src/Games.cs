/// <summary>
/// Game variants numbered from zero in declaration order: NLH 0, LH 1, PLO 2, PLO8B 3.
/// </summary>
public enum Games
{
    NLH=0,
    LH,
    PLO,
    PLO8B
}
