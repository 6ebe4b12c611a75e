/// <summary>
/// Element of an attack, matched against tower types when deciding whether a hit is blocked.
/// </summary>
public enum AttackType
{
    Fire,
    Water,
    Nature
}
