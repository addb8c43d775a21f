namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// Where a library item comes from.
    /// </summary>
    public enum SourceType
    {
        Undefined,
        Internal,
        AppDefault,
        Import,
        Image,
        IMAGE = Image,
        Img2Mpeg,
        Snapshot,
        Video,
        CustomizeMix,
        RedirectLoad
    }
}
