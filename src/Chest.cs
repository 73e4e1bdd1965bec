/*
 * Defines a lockable chest whose item list is shown as a second inventory while the player
 * interacts with it. Interaction opens it only if the player holds key 123, the ID that
 * Quest_Beer_For_Wizard hands out. Otherwise the player says an item is needed and the interaction
 * ends at once. Opening and closing write shared InventoryMaster state and the IsOpen flag, which
 * picks the drawn texture.
 */
namespace RolePlaying
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    public class Chest : GameObject
    {
        public Texture2D openTex;

        bool IsOpen;

        public List<Item> Inventory
        {
            get;
            set;
        }


        public Chest(Level level, Vector2 position)
        {
            this.Level = level;
            Position = position;
            type = GameObjectType.Chest;
            LoadContent();
        }

        public override void LoadContent()
        {
            // The list is created here, so every LoadContent call replaces the contents with a
            // fresh list holding one Coin.
            Inventory = new List<Item>();
            texture = Level.Content.Load<Texture2D>("Tiles/Chest/chest_closed");
            openTex = Level.Content.Load<Texture2D>("Tiles/Chest/chest_open");
            origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);

            collectedSound = Level.Content.Load<SoundEffect>("Sounds/GemCollected");


            // Collision box: 1.15 times the texture width, centred, covering the lower half. For a
            // 32x32 texture: width 36, left -2, height 16, top 16.
            int width = (int)(texture.Width * 1.15f);
            int left = (texture.Width - width) / 2;
            int height = (int)(texture.Height * 0.5f);
            int top = texture.Height - height;

            localBounds = new Rectangle(left, top, width, height);

            Inventory.Add(new Coin(Level, new Vector2(0, 0), 1));
        }

        public override void Update(GameTime gameTime)
        {

        }

        public override void StartedInteraction(Player actor, GameTime gameTime)
        {
            if (actor.HasKey(123))
            {
                actor.InventoryIsOpen = true;
                actor.InteractingObject = this;
                InventoryMaster.DisplaySecondInventory = true;
                // SecondInventory receives this list reference, so changes made through it change
                // the chest's Inventory.
                InventoryMaster.SecondInventory = Inventory;
                IsOpen = true;
            }

            else
            {
                actor.Say_ItemNeeded();
                // StopInteract calls StoppedInteraction, which closes the inventory view again.
                StopInteract(actor, gameTime);
            }
        }

        public override void StoppedInteraction(Player actor, GameTime gameTime)
        {
            actor.InventoryIsOpen = false;
            InventoryMaster.DisplaySecondInventory = false;
            IsOpen = false;
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            float strLength = Global.debugFont.MeasureString("Kiste").X;
            // The label x uses integer division of the texture width; the label sits 1.25 texture
            // heights above Position.
            Vector2 strPosition = new Vector2(Position.X + texture.Width / 2 - strLength, Position.Y - (int)((texture.Height) * 1.25f));

            if (PlayerIsNear == true)
            {
                spriteBatch.DrawString(Global.debugFont, "Kiste",
                    strPosition, Color.White, 0.0f, new Vector2(0, 0f), 1.0f, SpriteEffects.None, 0.2f);
            }


            if (IsOpen == true)
            {
                spriteBatch.Draw(openTex, Position, null, Color.White, 0.0f, origin, 1.25f, SpriteEffects.None, 0.20f);
            }

            else
            {
                spriteBatch.Draw(texture, Position, null, Color.White, 0.0f, origin, 1.25f, SpriteEffects.None, 0.20f);
            }
        }
    }
}
