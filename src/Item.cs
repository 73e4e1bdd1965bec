/*
 * Base class for pickups and inventory items. Subclasses set Level, position, count and type, then
 * load a texture and pickup sound; SetValues fills the stats. In the world an item bobs vertically
 * through Update and is drawn as a texture or an animation, with an optional name label. Once
 * collected, it is added to the player's inventory and its sound is queued in DialogueMaster. Use
 * applies its HP and MP to the player.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RolePlaying
{
    public abstract class Item
    {

        public readonly Color   Color = Color.Blue;
        
        public Texture2D        texture;

        Animation               _animation;

        public AnimationPlayer  sprite;

        public Vector2          origin;

        public float            bounce;

        public bool             IsAnimated;


        private Vector2         basePosition;

        public SoundEffect      collectedSound;

        public KindOfItem       type;

        private Level           _level;


        /// <summary>
        /// Assigning any animation sets IsAnimated; this setter never clears it.
        /// </summary>
        public Animation animation
        {
            get
            {
                return _animation;
            }

            set
            {
                _animation = value;
                IsAnimated = true;
            }
        }

        /// <summary>
        /// Fixed radius that does not depend on the texture size.
        /// </summary>
        public Circle BoundingCircle
        {
            get
            {
                return new Circle(Position, 21.333334f);
            }
        }

        /// <summary>
        /// Reads add the bounce offset to the stored base position; writes set only the base.
        /// </summary>
        public Vector2 Position
        {
            get
            {
                return basePosition + new Vector2(0.0f, bounce);
            }

            set
            {
                basePosition = value;
            }
        }

        public int HP //teilt Leben zu/ab
        {
            get;
            set;
        }

        public int MP //teilt Mana zu/ab
        {
            get;
            set;
        }

        public int SellValue
        {
            get;
            set;
        }

        public bool DisplayName
        {
            get;
            set;
        }

        public int KeyID
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public int Count
        {
            get;
            set;
        }

        public bool PlayerIsNear
        {
            get;
            set;
        }

        public bool Tradeable
        {
            get;
            set;
        }

        public bool Eatable
        {
            get;
            set;
        }

        public Level Level
            {
                get
                {
                    return _level;
                }

                set
                {
                    _level = value;
                }
            }


        #region Methoden

        public abstract void LoadContent();

        /// <summary>
        /// The sound goes through AddSoundToQue, so it is dropped if the last queued entry has the
        /// same sound.
        /// </summary>
        public virtual void OnCollected(Player collectedBy)
        {
            collectedBy.AddToInventory(this, Count);
            DialogueMaster.AddSoundToQue(collectedSound);
        }

        /// <summary>
        /// Argument order: HP, MP, sell value, eatable, tradeable; the beer passes 20, 10, 5, true,
        /// true.
        /// </summary>
        public void SetValues(int _HP, int _MP, int _SellValue, bool _eatable, bool _tradeable)
        {
            HP = _HP;
            MP = _MP;
            SellValue = _SellValue;
            Eatable = _eatable;
            Tradeable = _tradeable;
        }

        public virtual void Update(GameTime gameTime)
        {
            // sprite must be set before Update runs, even for items drawn only as a texture.
            sprite.PlayAnimation(animation);

            // The phase depends on x, so items side by side bob out of step. The amplitude is 0.18
            // texture heights: a 32-pixel texture moves up to 5.76 pixels each way.
            double time = gameTime.TotalGameTime.TotalSeconds * 3.0f + Position.X * -0.75f;

            bounce = ((float)Math.Sin(time) * 0.18f) * texture.Height;
        }

        public void Use(GameTime gameTime, Player actor, int count)
        {
            // Eating example: a beer adds 20 HP and 10 MP to the actor and removes count beers;
            // the item type picks the sound.
            if(Eatable == true)
            {
                switch (type)
                {
                    case KindOfItem.HealPoison:
                        DialogueMaster.AddSoundToQue(Global.Sound_AddHeal);
                        break;
                    case KindOfItem.ManaPoison:
                        DialogueMaster.AddSoundToQue(Global.Sound_AddMana);
                        break;
                    default:
                        DialogueMaster.AddSoundToQue(actor.Sound_Swallow);
                        break;
                }

                actor.HP += HP;
                actor.MP += MP;
                actor.RemoveItem(type, count);
            }

            else
            {
                // Non-eatable items only queue the actor's failure line.
                DialogueMaster.AddDialogueToQue(actor.Dial_Fail());
            }
        }

        public void Draw_Texture(SpriteBatch spriteBatch)
        {
            // The label is centred on Position horizontally and sits 1.05 texture heights above
            // it.
            float strLength = Global.debugFont.MeasureString(Name).X;
            Vector2 strPosition = new Vector2(Position.X - strLength / 2.0f, Position.Y - texture.Height * 1.05f);

            spriteBatch.Draw(texture, Position, null, Color.White, 0.0f, origin, 1.0f, SpriteEffects.None, 0.2f);

            if (DisplayName == true)
            {
                spriteBatch.DrawString(Global.debugFont, Name,
                    strPosition, Color.Red, 0.0f, new Vector2(0, 0f), 1.0f, SpriteEffects.None, 0.2f);
            }
        }

        public void Draw_Animation(SpriteBatch spriteBatch, GameTime gameTime)
        {
            float strLength = Global.debugFont.MeasureString(Name).X;
            // The animated label sits higher, 1.55 texture heights above Position, so texture must
            // still be loaded.
            Vector2 strPosition = new Vector2(Position.X - strLength / 2.0f, Position.Y - texture.Height * 1.55f);

            sprite.Draw(gameTime, spriteBatch, Position, SpriteEffects.None);
            if (DisplayName == true)
            {
                spriteBatch.DrawString(Global.debugFont, Name,
                    strPosition, Color.Red, 0.0f, new Vector2(0, 0f), 1.0f, SpriteEffects.None, 0.2f);
            }
        }

        #endregion
    }
}
