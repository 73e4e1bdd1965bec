/*
 * Defines a collectible hair item that loads the key texture and gem sound, bobs over time, adds
 * its count to the collecting player's inventory while queuing a sound, and can draw a red name
 * label above itself.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class Hair : Item
    {
        public Hair(Level level, Vector2 position, int count, int ID)
        {
            Level = level;
            Position = position;
            Count = count;
            type = KindOfItem.Hair;
            Name = "Haare";
            KeyID = ID;
            // LoadContent reads Level.Content, so Level must be assigned before this call.
            LoadContent();
        }
        public override void LoadContent()
        {
            texture = Level.Content.Load<Texture2D>("Tiles/Items/Key");
            origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);
            collectedSound = Level.Content.Load<SoundEffect>("Sounds/GemCollected");
        }

        public override void Update(GameTime gameTime)
        {
            // The X term offsets each item's phase so items at different X positions bob out of
            // step.
            double time = gameTime.TotalGameTime.TotalSeconds * 3.0 + Position.X * -0.75f;
            // Bounce swings within ±18% of the texture height; a 32-pixel texture gives about
            // ±5.76 pixels.
            bounce = ((float)Math.Sin(time) * 0.18f) * texture.Height;

        }
        public override void OnCollected(Player collectedBy)
        {
            collectedBy.AddToInventory(this, Count);
            DialogueMaster.AddSoundToQue(collectedSound);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            float nameWidth = Global.debugFont.MeasureString(Name).X;
            // The label is centred horizontally on Position and sits 1.05 texture heights above
            // it.
            Vector2 namePos = new Vector2(Position.X - nameWidth / 2, Position.Y - texture.Height * 1.05f);
            // The centred origin makes Position the sprite's centre rather than its top-left
            // corner.
            spriteBatch.Draw(texture, Position, null, Color.White, 0.0f, origin, 1.0f, SpriteEffects.None, 0.2f);
            if (DisplayName == true)
            {
                spriteBatch.DrawString(Global.debugFont, Name, namePos, Color.Red, 0.0f, new Vector2(0, 0), 1.0f, SpriteEffects.None, 0.2f);
            }
        }
    }
}
