/*
 * Defines a Boy non-player character. The constructor stores the level, player, position and name,
 * marks the NPC as a Boy that does not stand still, then calls LoadContent. LoadContent loads the
 * standing and three walking animations from a fixed sprite folder and fills the four dialogue
 * slots by calling the Load_Dial overrides. It then starts the idle animation. Every asset comes
 * through Level.Content, so Level must be set before any loader runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace RolePlaying
{
    class Boy : NPC
    {
        public Boy(Level level, Player _player, Vector2 position, string spriteSet, string name)
        {           
            this.Level = level;
            this.Position = position;
            this.Name = name;
            player = _player;
            typeNPC = KindOfNPC.Boy;
            StandStill = false;
            RandomSeed = 23;
            // This call comes last because LoadContent and the dialogue loaders all read
            // Level.Content, which is only assigned above.
            LoadContent(spriteSet);
        }
        public override Dialogue Load_Dial_SayName()
        {
            Dialogue dial_name = new Dialogue() { sender = this, Sound = Level.Content.Load<SoundEffect>("Sounds/dia/teacher/sayName"), Text = "Ich bin der Junge." };
            return dial_name;
        }
        public override Dialogue Load_Dial_SayHello()
        {
            Dialogue dial_hello = new Dialogue() { IsFirstTalk = true, sender = this, Sound = Level.Content.Load<SoundEffect>("Sounds/dia/teacher/hello"), Text = "Sei gegruesst!" };
            return dial_hello;
        }
        public override Dialogue Load_Dial_SayGoodBye()
        {
            // Of the four dialogues, only the goodbye sets isFinalDialogue and only the hello sets
            // IsFirstTalk.
            Dialogue dial_bye = new Dialogue();
            dial_bye.isFinalDialogue = true;
            dial_bye.sender = this; dial_bye.Sound = Level.Content.Load<SoundEffect>("Sounds/dia/teacher/bye");
            dial_bye.Text = "Ich verabschiede mich." ;
            return dial_bye;
        }
        public override Dialogue Load_Dial_Player_SayName()
        {
            Dialogue dial_player_hello = new Dialogue() { Sound = Level.Content.Load<SoundEffect>("Sounds/dia/teacher/player_hello"), Text = "Warte mal!" };
            return dial_player_hello;
        }

        public override void LoadContent(string spriteSet)
        {
            // The argument is overwritten here, so the spriteSet passed to the constructor has no
            // effect on which textures load.
            spriteSet = "Sprites/NPC/Boy//";
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "standing"), 0.1f, true);
            walk_Animation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_left"), 0.1f, true);
            walk_upAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_up"), 0.1f, true);
            walk_downAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "walk_down"), 0.1f, true);
            Dial_Bye = Load_Dial_SayGoodBye();
            Dial_Hello = Load_Dial_SayHello();
            Dial_Name = Load_Dial_SayName();
            Dial_Player_Hello = Load_Dial_Player_SayName();
            // This runs after idleAnimation is assigned, so the sprite starts on the standing
            // animation.
            sprite.PlayAnimation(idleAnimation);
        }
    }
}
