/// <summary>
/// Definition of the channel list Select channel
/// </summary>
public enum Channel_Sel
{
    /// <summary>
    /// Manipulated variabe.
    /// </summary>
    MainCalFactor = 0,
    /// <summary>
    /// Regulated controlled variable.
    /// </summary>
    SecondaryCalFactor = 1
}
