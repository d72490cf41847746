namespace EasyStorage
{
    /// <summary>
    /// Denotes a language specifier for the save device prompt messages.
    /// </summary>
    public enum Language
    {
        /// <summary>
        /// German
        /// </summary>
        German,
        /// <summary>
        /// Spanish
        /// </summary>
        Spanish,
        /// <summary>
        /// French
        /// </summary>
        French,
        /// <summary>
        /// Italian
        /// </summary>
        Italian,
        /// <summary>
        /// Japanese
        /// </summary>
        Japanese,
        /// <summary>
        /// English
        /// </summary>
        English
    }
}
