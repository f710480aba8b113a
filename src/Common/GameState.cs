/*
 * Five game states, numbered from zero in the order declared.
 */
namespace Common
{
    public enum GameState
    {
        WaitingForConfigure, WaitingForPlayers, Starting, Running, End
    }
}
