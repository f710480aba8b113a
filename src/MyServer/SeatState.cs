/*
 * Two seat states; Free, being zero, is the default value.
 */
namespace MyServer
{
    public enum SeatState
    {
        Free, Occuped
    }
}
