/*
 * Defines a collectable coin item. It stores its level, position and count, then loads its texture
 * and pickup sound from Level.Content.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class Coin : Item
    {
        public Coin(Level level, Vector2 position, int count)
        {           
            this.Level = level;
            this.Position = position;
            this.Count = count;
            type = KindOfItem.Coin;
            Name = "Muenze";
            LoadContent();
        }
        public override void LoadContent()
        {
            texture = Level.Content.Load<Texture2D>("Tiles/Items/coin");
            // The origin is the texture centre. For example, a 32×15 texture gives (16, 7.5), and
            // dividing by 2f keeps the half pixel.
            origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
            collectedSound = Level.Content.Load<SoundEffect>("Sounds/GemCollected");
        }
    }
}
