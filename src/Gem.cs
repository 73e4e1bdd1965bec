/*
 * Defines the gem item: a collectable Item named "Gem" that loads its sprite and pickup sound; it
 * calls no SetValues, so HP, MP and sell value stay 0.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RolePlaying
{
    class Gem : Item
    {
        public Gem(Level level, Vector2 position, int count)
        {
            // Level must be set before LoadContent, which reads Level.Content.
            this.Level = level;
            Position = position;
            Count = count;
            type = KindOfItem.Gem;
            Name = "Gem"; 
            LoadContent();
        }

        public override void LoadContent()
        {
            texture = Level.Content.Load<Texture2D>("Sprites/Gem");
            origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);

            collectedSound = Level.Content.Load<SoundEffect>("Sounds/GemCollected");

        }
    }
}
