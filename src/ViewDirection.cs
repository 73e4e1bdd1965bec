/*
 * Defines the four directions a view can face, with values 0 to 3 in declared order.
 */
namespace RolePlaying
{
    public enum ViewDirection
    {
        Up,
        Down,
        Left,
        Right
    }
}
