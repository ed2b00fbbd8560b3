namespace Cylavia.CC.EMF.Framework.CustomControls.Controls
{
    /// <summary>
    /// A rectangle in pixels, given by its edges.
    /// </summary>
    public class Rect
    {
        public float Left { get; set; }

        public float Top { get; set; }

        public float Right { get; set; }

        public float Bottom { get; set; }
    }
}
