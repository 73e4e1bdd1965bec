/*
 * Holds one armor piece's text, slot, defense and durability values plus four facing textures; the
 * enum lists the four slots.
 */
namespace RolePlaying
{
    #region ArmorItem struct
    public struct ArmorItem
    {
        public string name;
        public string description;
        public ArmorType type;
        public int defensePoint;
        public int durability;
        /// <summary>
        /// Textures come one per facing direction: back, front, left and right.
        /// </summary>
        public Microsoft.Xna.Framework.Graphics.Texture2D backTex;
        public Microsoft.Xna.Framework.Graphics.Texture2D frontTex;
        public Microsoft.Xna.Framework.Graphics.Texture2D leftTex;
        public Microsoft.Xna.Framework.Graphics.Texture2D rightTex;
    }
    #endregion

    public enum ArmorType
    {
        helmet,
        chestplate,
        leggins,
        boots
    }
}
