namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Represents a set of input parameters for navigating to a view.
    /// </summary>
    public class ViewArgs
    {
    }
}
