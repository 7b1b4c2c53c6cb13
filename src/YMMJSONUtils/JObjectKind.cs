namespace YMMJSONUtils
{
    /// <summary>
    /// Type of the JSON object instance. Set when creating objects.
    /// </summary>
    public enum JObjectKind
    {
        /// <summary>
        /// Object is the first member, so an unset kind reads as Object.
        /// </summary>
        Object,
        Array,
        String,
        Number,
        Boolean,
        Null,
    }
}
