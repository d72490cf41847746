/*
 * Screen regions a HUD may occupy: four corners, two inner top spots, and the middle of the top,
 * bottom, left and right edges.
 */
namespace IxmeLio.Gravitas
{
    /// <summary>
    /// Describes which part of the screen an HUD is busy with.
    /// </summary>
    public enum HudPosition
    {
        TopLeft,
        TopLeftInner,
        TopRight,
        TopRightInner,
        BottomLeft,
        BottomRight,
        TopMiddle,
        BottomMiddle,
        MiddleLeft,
        MiddleRight
    }
}
