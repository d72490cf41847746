/*
 * Contract every kind of player meets: each carries its slot index, a keyboard flag and keyboard
 * index, and an active flag, and is handed gamepad, keyboard and mouse state together on each
 * Input call. It extends IDisposable, so any player can be released through Dispose.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace IxmeLio.Gravitas
{
    /// <summary>
    /// Interface for any player in the game.
    /// Player's can be either remote AI players, or keyboard players, or gamepad players.
    /// </summary>
    public interface IPlayer : IDisposable
    {
        /// <summary>
        /// The player's index in a game, first player is 0 and counts up from there.
        /// </summary>
        PlayerIndex PlayerIndex { get; set; }
        /// <summary>
        /// Is this player a keyboard player?
        /// </summary>
        bool IsKeyboard { get; set; }
        /// <summary>
        /// Which keyboard (there can be more than one) does this player control with.
        /// </summary>
        int KeyboardIndex { get; set; }
        /// <summary>
        /// Is this player currently in the game?
        /// </summary>
        bool Active { get; set; }
        /// <summary>
        /// Call to tell the player it's time to get input from the GamePad and Keyboard.
        /// </summary>
        /// <param name="gp">GamePadState indicating input</param>
        /// <param name="kb">KeyboardState indicating input</param>
        void Input(GamePadState gp, KeyboardState kb, MouseState mouse);
        /// <summary>
        /// Takes no arguments, so the new window size is not passed in here.
        /// </summary>
        void WindowSizeChanged();
    }
}
