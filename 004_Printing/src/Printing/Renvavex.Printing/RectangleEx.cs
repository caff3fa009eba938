/*
 * Returns a copy of a RectangleF moved down by a length; the struct is passed by value, so callers
 * must reassign the result.
 */
namespace Renvavex.Printing
{
    using System.Drawing;

    public static class RectangleFEx
    {
        public static RectangleF MoveY(this RectangleF rect, float length)
        {
            rect.Y += length;
            return rect;
        }
    }
}
