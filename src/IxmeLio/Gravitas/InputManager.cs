using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace IxmeLio.Gravitas
{
    /// <summary>
    /// Gamepad state access
    /// </summary>
    public class InputManager
    {
        //Get the current gamepad state of any player index
        public static GamePadState GamePadState(PlayerIndex pi)
        {
            return GamePad.GetState(pi);
        }
    }
}
