namespace CalreMex.EvneRo.Localization
{
    /// <summary>
    /// Holds one shared LocalizedResources, created once when the type initializes, never replaced.
    /// </summary>
    public class LocalizedResourcesInstance
    {
        /// <summary>
        /// Instances add nothing; readers reach the resources through the static property.
        /// </summary>
        public LocalizedResourcesInstance()
        {
        }

        /// <summary>
        /// Implements a static instance of the localized resource set.
        /// </summary>
        public static LocalizedResources LocalizedResources { get; } = new LocalizedResources();
    }
}
