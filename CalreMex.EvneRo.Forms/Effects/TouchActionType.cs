namespace CalreMex.EvneRo.Forms.Effects
{
    public enum TouchActionType
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Exited,
        Cancelled
    }

    /// <summary>
    /// The sender is the element the TouchEffect is attached to.
    /// </summary>
    public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);
}
