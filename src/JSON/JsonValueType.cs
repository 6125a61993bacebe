using JSON;

namespace JSON
{
    /// <summary>
    /// data type convert for JSON
    /// </summary>
    public enum JsonValueType
    {
        /// <summary>
        /// Members have no explicit values, so reordering them changes their underlying integers.
        /// </summary>
        STRING,
        NUMBER,
        OBJECT,
        ARRAY,
        BOOLEAN,
        NULL,
        UNDEFINED
    }
}
