/*
 * Defines an Orc non-player character, set up the same way as the Boy. The constructor stores
 * level, player, position and name, then calls LoadContent. LoadContent loads the animations from
 * the Orc_Knight sprite folder, fills the four dialogue slots through the Load_Dial overrides and
 * starts the idle animation. All assets come from Level.Content, which must be assigned first.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class Orc : NPC
    {

       public Orc(Level level, Player _player, Vector2 position, string spriteSet, string name)
        {           
            this.Level = level;
            this.Position = position;
            this.Name = name;
            player = _player;
            typeNPC = KindOfNPC.Orc;
            StandStill = false;
            RandomSeed = 67;
            // This call must come after Level is set, because every loader reached from here reads
            // Level.Content.
            LoadContent(spriteSet);
        }
       public override Dialogue Load_Dial_SayName()
       {
           Dialogue dial_name = new Dialogue() { sender = this, Sound = Level.Content.Load<SoundEffect>("Sounds/dia/doggo/sayName"), Text = "Wau wau." };
           return dial_name;
       }
       public override Dialogue Load_Dial_SayHello()
       {
           // Only this greeting sets IsFirstTalk, and only the goodbye below sets isFinalDialogue.
           Dialogue dial_hello = new Dialogue() { IsFirstTalk = true, sender = this, Sound = Level.Content.Load<SoundEffect>("Sounds/dia/doggo/hello"), Text = "Wau wau!" };
           return dial_hello;
       }
       public override Dialogue Load_Dial_SayGoodBye()
       {
           Dialogue dial_bye = new Dialogue();
           dial_bye.isFinalDialogue = true;
           dial_bye.sender = this; dial_bye.Sound = Level.Content.Load<SoundEffect>("Sounds/dia/doggo/bye");
           dial_bye.Text = "Wau wau!";
           return dial_bye;
       }
       public override Dialogue Load_Dial_Player_SayName()
       {
           Dialogue dial_player_hello = new Dialogue() { Sound = Level.Content.Load<SoundEffect>("Sounds/dia/doggo/player_hello"), Text = "Hey!" };
           return dial_player_hello;
       }
         
       public override void LoadContent(string spriteSet)
       {
           // Overwriting the parameter means every Orc loads from this folder, whatever spriteSet
           // the caller passed.
           spriteSet = "Sprites/NPC/Orc_Knight//";
           idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "standing"), 0.1f, true);
           walk_Animation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_left"), 0.1f, true);
           walk_upAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_up"), 0.1f, true);
           walk_downAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_down"), 0.1f, true);
           Dial_Bye = Load_Dial_SayGoodBye();
           Dial_Hello = Load_Dial_SayHello();
           Dial_Name = Load_Dial_SayName();
           Dial_Player_Hello = Load_Dial_Player_SayName();
           // Called once idleAnimation exists, so a new Orc starts on its standing animation.
           sprite.PlayAnimation(idleAnimation);
       }
    }
}
