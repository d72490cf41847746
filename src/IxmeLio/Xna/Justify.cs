/*
 * Where text sits relative to the point it is drawn at (see XnaExtensions.TextDrawJustified).
 */
namespace IxmeLio.Xna
{
    public enum Justify
    {
        /// <summary>Top-left corner at the point, as Left and TopLeft.</summary>
        None,
        Left,
        /// <summary>Right edge at x, top at y.</summary>
        Right,
        /// <summary>Centred on both axes.</summary>
        Center,
        /// <summary>Centred on x, top at y.</summary>
        HorizontalCenter,
        /// <summary>A block of lines centred on the point, each line centred.</summary>
        CenterMiddle,
        TopLeft,
        /// <summary>Bottom-right corner at the point.</summary>
        BottomRight
    }
}
