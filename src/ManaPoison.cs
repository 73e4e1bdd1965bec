using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class ManaPoison : Item
    {
        public ManaPoison(Level level, Vector2 position, int count)
        {           
            this.Level = level;
            this.Position = position;
            this.Count = count;
            type = KindOfItem.ManaPoison;
            Name = "Mana Trank";
            LoadContent();
            // This is the same call shape as HealPoison, but the 50 is passed in the second
            // position and the first stays 0.
            SetValues(0, 50, 0, true, true);
        }
        public override void LoadContent()
        {
            animation = new Animation(Level.Content.Load<Texture2D>("Sprites/Items/mana_bottle/mana_bottle"), 0.1f, true);
            texture = Level.Content.Load<Texture2D>("Tiles/Items/mana_bottle_tex");
            origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
            collectedSound = Level.Content.Load<SoundEffect>("Sounds/GemCollected");
        }
    }
}
