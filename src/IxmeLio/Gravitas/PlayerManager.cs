/*
 * Tracks who is playing. Gamepad players join by pressing Start on an unclaimed pad, keyboard
 * players by pressing 1 or 2, and the handler creates each one. Update must run once per frame: it
 * first applies removals queued by RemovePlayer, then refreshes pad connection state, takes new
 * joins, and finally gives every player its input. PlayersChanged subscribers hear about joins and
 * removal passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace IxmeLio.Gravitas
{
    public class PlayerManager
    {
        protected IPlayerManagerHandler handler;

        public List<IPlayer> Players = new List<IPlayer>();

        public List<PlayerIndex> ActivePads = new List<PlayerIndex>();
        public bool[] IsKeyboardActive = new bool[10];
        public bool KeysHeld;

        public event Action PlayersChanged;

        protected PlayerIndex[] allPads = new PlayerIndex[] { PlayerIndex.One, PlayerIndex.Two, 
            PlayerIndex.Three, PlayerIndex.Four};
        /// <summary>
        /// Removals are queued here and applied at the start of Update, so RemovePlayer can be
        /// called while Players is being iterated without breaking the foreach.
        /// </summary>
        protected List<IPlayer> toRemove = new List<IPlayer>();

        public PlayerManager(Game game, IPlayerManagerHandler handler)
        {
            this.handler = handler;
        }

        public void RemovePlayer(IPlayer player)
        {
            toRemove.Add(player);
        }

        /// <summary>
        /// Frees the player's keyboard slot or pad so it can join again, then disposes the player.
        /// It sets KeysHeld so a number key that is still held does not rejoin at once.
        /// PlayersChanged fires on every pass, even when nothing was queued.
        /// </summary>
        protected void removePlayers()
        {
            foreach(IPlayer player in toRemove)
            {
                if (player.IsKeyboard)
                {
                    IsKeyboardActive[player.KeyboardIndex] = false;
                }
                else
                {
                    ActivePads.Remove(player.PlayerIndex);
                }
                Players.Remove(player);
                player.Dispose();
                KeysHeld = true;
            }
            onPlayersChanged();
            toRemove.Clear();
        }

        public void Update(bool noStorageDevice = false)
        {
            // While the Guide overlay is shown nothing is processed, including queued removals and
            // input.
            if (Guide.IsVisible)
            {
                return;
            }

            removePlayers();

            foreach (IPlayer player in Players)
            {
                if (!player.IsKeyboard)
                {
                    GamePadState state = InputManager.GamePadState(player.PlayerIndex);
                    player.Active = state.IsConnected;
                    // PlayerDeactivated is called on every Update while the pad stays
                    // disconnected, not just once.
                    if (!player.Active)
                    {
                        handler.PlayerDeactivated(player);
                    }
                }
            }

            //Check for unclaimed pads
            foreach (PlayerIndex index in allPads)
            {
                GamePadState state = InputManager.GamePadState(index);
                // The ActivePads check stops a held Start button from creating a second player for
                // the same pad.
                if (state.IsConnected && state.Buttons.Start == ButtonState.Pressed && !ActivePads.Contains(index))
                {
                    //Found a new pad
                    IPlayer player = handler.CreateGamePadPlayer(index);

                    ActivePads.Add(index);
                    Players.Add(player);

                    onPlayersChanged();
                }
            }

            KeyboardState keyState = new KeyboardState();
            MouseState mouseState = new MouseState();
            foreach (IPlayer player in Players)
            {
                //do nothing atm
            }
                //Try to pick up any new keyboard players
                keyState = Keyboard.GetState();
                {
                    //Try to pick up any new Keyboard players
                    if (!KeysHeld)
                    {
                        // Only one keyboard player can join per frame. KeysHeld stays set until
                        // both 1 and 2 are released, so holding a key never adds repeats. Only
                        // slots 0 and 1 are ever claimed here.
                        if (keyState.IsKeyDown(Keys.D1) && !IsKeyboardActive[0])
                        {
                            KeysHeld = true;
                            IPlayer player = handler.CreateKeyboardPlayer(0);
                            IsKeyboardActive[0] = true;
                            Players.Add(player);
                            onPlayersChanged();
                        }
                        else if (keyState.IsKeyDown(Keys.D2) && !IsKeyboardActive[1])
                        {
                            KeysHeld = true;
                            IPlayer player = handler.CreateKeyboardPlayer(1);
                            IsKeyboardActive[1] = true;
                            Players.Add(player);
                            onPlayersChanged();
                        }
                    }

                    if (!keyState.IsKeyDown(Keys.D1) && !keyState.IsKeyDown(Keys.D2))
                    {
                        KeysHeld = false;
                    }

                    mouseState = Mouse.GetState();
                    //Provide input to all keyboard players over events
                    foreach (IPlayer player in Players)
                    {
                        if (player.IsKeyboard)
                        {
                            // Keyboard players get an empty pad state with the shared keyboard and
                            // mouse. Pad players get their own pad and an empty keyboard and
                            // mouse, so each reads only its own device.
                            player.Input(new GamePadState(), keyState, mouseState);
                        }
                        else
                        {
                            player.Input(InputManager.GamePadState(player.PlayerIndex), 
                                new KeyboardState(), new MouseState());
                        }
                    }
                }
        }

        protected void onPlayersChanged()
        {
            // The null check covers the case with no subscribers, where invoking the event would
            // throw.
            if (PlayersChanged != null)
            {
                PlayersChanged();
            }
        }

        public void WindowSizeChanged()
        {
            // Forwards the resize to every player, in join order.
            foreach (IPlayer player in Players)
            {
                player.WindowSizeChanged();
            }
        }
    }
}
