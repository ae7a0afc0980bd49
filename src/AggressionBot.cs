/// <summary>
/// Three bot aggression settings, named only by number; the code gives them no ordering beyond
/// declaration.
/// </summary>
public enum AggressionBot { no1, no2, no3 };
