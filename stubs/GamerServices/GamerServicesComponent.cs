/*
 * Stands in for Microsoft.Xna.Framework.GamerServices.GamerServicesComponent (XNA's gamer services,
 * absent from MonoGame). The game adds it to its components; here it has nothing to pump.
 */
namespace Microsoft.Xna.Framework.GamerServices
{
    using Microsoft.Xna.Framework;

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
