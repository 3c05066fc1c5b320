/// <summary>
/// Definition of the channel list Select channel
/// </summary>
public enum Channel_Sel
{
    /// <summary>
    /// Manipulated variabe.
    /// </summary>
    MC = 0,
    /// <summary>
    /// Regulated controlled variable.
    /// </summary>
    RC = 1
}
