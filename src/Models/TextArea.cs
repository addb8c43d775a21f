namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// The region of a title or graphic picture where text may go, in the picture's pixels.
    /// </summary>
    public class TextArea
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}
