/// <summary>
/// The machines of the game.
/// </summary>
public enum MachineType
{
    Excavator,
    Dumper,
    MobileCrane,
    Drill
}
