/*
 * A pooled floating text that drifts vertically by Speed pixels per update while its alpha drops
 * by 2 each update. When nearly transparent it returns itself to the pool and asks the arena to
 * check completion.
 */
using IxmeLio.Xna;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace IxmeLio.Gravitas
{
	public class FloatyMessage : IPoolable
	{
		public StringBuilder Message = new StringBuilder("+1", 32);
        public Color Color;
        public int Speed = -1;
        public MessageSize Size = MessageSize.Normal;
        public Vector2 WorldPosition;
        public int Value;
        public int DrawLayer;

        public PoolState PoolState { get; set; }

		public void Update(float elapsed)
		{
            // Centering runs only while alpha is 255; since alpha then drops at once, a message
            // starting fully opaque is centered on its first update. From 255 it is released after
            // 127 updates, at alpha 1.
            if (this.Color.A >= 255)
            {
                this.updateOffset();
            }
			this.Color.A -= 2;
            this.WorldPosition.Y += this.Speed;
			if (this.Color.A <= 2)
			{
				this.PoolState = PoolState.Reserved;
                ArenaStatic.CheckComplete();
			}
		}

        protected void updateOffset()
        {
            this.WorldPosition -= GravitasGame.ScreenManager.MenuInfoFont.MeasureString(Message) / 2f;
        }

		public void Draw(SpriteBatch spriteBatch)
		{
			spriteBatch.DrawString(GravitasGame.ScreenManager.MenuInfoFont, this.Message, this.WorldPosition, this.Color);
		}

        public static int DrawLayerCount = 2;
	}
}
