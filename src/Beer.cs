/*
 * Defines the beer item: a collectable, eatable and tradeable Item named "Bier" that loads its own
 * sprite and pickup sound and fixes its stats at 20 HP, 10 MP and a sell value of 5.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RolePlaying
{
    class Beer : Item
    {
        public Beer(Level level, Vector2 position, int count)
        {
            // Level is set before LoadContent because loading reads Level.Content.
            this.Level = level;
            Position = position;
            Count = count;
            type = KindOfItem.Beer;
            Name = "Bier";
            LoadContent();
            SetValues(20, 10, 5, true, true);
        }

        public override void LoadContent()
        {
            texture =  Level.Content.Load<Texture2D>("Tiles/Items/Beer");
            origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);

            collectedSound = Level.Content.Load<SoundEffect>("Sounds/GemCollected");
        }
    }
}
