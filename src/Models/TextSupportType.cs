namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// The text a graphic can hold.
    /// </summary>
    public enum TextSupportType
    {
        None,
        SingleLine,
        MultiLine
    }
}
