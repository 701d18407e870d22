namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to the view state.
    /// </summary>
    public class ViewState
    {
        
    }
}
