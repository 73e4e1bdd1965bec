/*
 * Defines the key item, named "Schluessel", which carries a KeyID; the chest asks the player for
 * key 123, and the wizard quest hands out a Key built with that ID.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RolePlaying
{
    class Key : Item
    {
        public Key(Level level, Vector2 position, int count, int ID)
        {
            // Level must be set before LoadContent, which reads Level.Content.
            this.Level = level;
            Position = position;
            Count = count;
            type = KindOfItem.Key;
            Name = "Schluessel";
            KeyID = ID;
            LoadContent();
        }

        public override void LoadContent()
        {
            texture = Level.Content.Load<Texture2D>("Tiles/Items/Key");
            origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);

            collectedSound = Level.Content.Load<SoundEffect>("Sounds/GemCollected");
        }
    }
}
