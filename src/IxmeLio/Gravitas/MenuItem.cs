/*
 * Every selectable entry across the title, about, controls, results, stats, match option, pause
 * and purchase screens.
 */
namespace IxmeLio.Gravitas
{
    /// <summary>
    /// Defines an item or 3-D object a user has the potential to select.
    /// </summary>
    public enum MenuItem
    {
        /// <summary>
        /// Values count up from 0 in declaration order, so inserting a member shifts every later
        /// number, including any value stored or cast as an int.
        /// </summary>
        TitleScreenBattleMode,
        TitleScreenTrainingMode,
        TitleScreenPuzzleMode,
        TitleScreenStats,
        TitleScreenAbout,
        TitleScreenControls,
        TitleScreenExit,
        TitleScreenTutorial,
        AboutScreenBack,
        ControlsScreenBack,
        BattleResultsScreenStats,
        BattleResultsScreenTitle,
        StatsScreenTitle,
        MatchOptionsScreenStart,
        PauseMenuExit,
        MatchOptionAimLine,
        MatchOptionGravityMap,
        MatchOptionScoreLimit,
        MatchOptionRoundLimit,
        MatchOptionTimeLimit,
        MatchOptionAIPlayers,
        MatchOptionShotTimeLimit,
        PurchaseScreenBuy,
        PurchaseScreenContinue
    }
}
