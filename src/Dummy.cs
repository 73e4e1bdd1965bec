/*
 * Defines a Dummy item of type KindOfItem.Beer, built the same way as the coin. The constructor
 * stores level, position and count, then LoadContent loads the coin texture and pickup sound.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class Dummy : Item
    {
        public Dummy(Level level, Vector2 position, int count)
        {
            this.Level = level;
            this.Position = position;
            this.Count = count;
            type = KindOfItem.Beer;
            Name = "Dummy";
            LoadContent();
        }
        public override void LoadContent()
        {
            texture = Level.Content.Load<Texture2D>("Tiles/Items/coin");
            // Places the origin at the texture centre, as the other items do.
            origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
            collectedSound = Level.Content.Load<SoundEffect>("Sounds/GemCollected");
        }
    }
}
