/// <summary>
/// Enumerates four quest log entries, numbered from zero in declared order.
/// </summary>
public enum QuestLogItem
{
    LookIntoSun,
    BlowUpAsteroid,
    LookAtHologramPlanet,
    PressExitButton
}
