/*
 * A component that draws one texture, untinted, at its position and does nothing on Update.
 * Rectangle gives its bounds from the position, cut down to whole pixels, and the texture's full
 * size, so (10.7, 5.2) with a 64 by 64 texture gives (10, 5, 64, 64).
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RolePlaying
{
    public class Sprite : Component
    {
       
         protected Texture2D _texture;

         public Vector2 Position { get; set; }


         public Rectangle Rectangle
         {
             get
             {
                 return new Rectangle((int)Position.X, (int)Position.Y, _texture.Width, _texture.Height);
             }
         }

         public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
         {
             spriteBatch.Draw(_texture, Position, Color.White);
         }

         public Sprite(Texture2D texture)
         {
             _texture = texture;
         }

         public override void Update(GameTime gameTime)
         {
         }
    }
}
