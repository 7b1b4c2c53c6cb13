using UnityEngine;

namespace YMMJSONUtils
{
    /// <summary>
    /// Sets floating-point value size when serializing and deserializing.
    /// </summary>
    public enum FloatSize
    {
        /// <summary>
        /// Double is the first member, so it is the default size.
        /// </summary>
        Double,
        Single,
    }
}
