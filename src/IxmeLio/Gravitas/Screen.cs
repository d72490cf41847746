/*
 * Screens the game can show. None is 0, so an unset Screen field or default(Screen) means no
 * screen.
 */
namespace IxmeLio.Gravitas
{
    /// <summary>
    /// Defines the different screens that our game may use. Players can play the game 
    /// without the screens necessarily.
    /// </summary>
    public enum Screen
    {
        None,
        About,
        Title,
        Controls,
        MatchOptions,
        BattleResults,
        Stats,
        GameLobby,
        InGameLoading,
        InGame,
        Tutorial,
        Pause,
        PlayerMissing,
        Purchase
    }
}
