namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// The corner of the picture where a graphic is placed.
    /// </summary>
    public enum GraphicLocation
    {
        LeftTop,
        RightTop,
        LeftBottom,
        RightBottom
    }
}
