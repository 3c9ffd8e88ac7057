/*
 * Kinds of JSON value a node can hold, plus None.
 */
namespace LitJson
{
    public enum JsonType
    {
        None,

        Object,
        Array,
        String,
        Int,
        Long,
        Double,
        Float,
        Boolean
    }
}
