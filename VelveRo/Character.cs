/*
 * Builds a game character from a stats text file, texture assets and combo files, then advances
 * and draws it each update. The file constructor reads stats, frame counts, hit-frame tables and
 * attacks line by line from CharInfo, then loads numbered textures from Art\Characters and combo
 * abilities from their own files. act is the per-update driver: it ticks stun, cooldowns and
 * active combos, then applies knockback and melee or ranged hits. When blocks are present it goes
 * on to gravity, collision, movement and regeneration, and calls animate to choose the frame. AI,
 * when called, builds a target list, picks the nearest target on X, escapes hazards or chases, and
 * attacks in range. Shared flags such as isAttack, isJump, isCrouch, velocity, animFrame,
 * animTimer and atkNumber tie act, animate, collisionRect and draw together, and generateDRMString
 * and setFromDRMString write and read a comma-separated record of the character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Geometry;

namespace VelveRo
{
    /// <summary>
    /// All playable or NPC Characters extend this class
    /// </summary>
    public class Character
    {
        /// <summary>
        /// Nearest target chosen by pickTarget from targets; moveToTarget, targetInRange and
        /// xDistanceToTarget dereference it without a null check, and AI only reaches them once
        /// targets is non-empty. When targets later empties, the old reference stays set.
        /// </summary>
        Character currTarget = null; //CURRENT TARGET
        /// <summary>
        /// Cleared and refilled on every AI call by buildTargetList: living, targetable players
        /// first, then map enemies on another team. Entries are stored untyped and read back as
        /// Character by pickTarget.
        /// </summary>
        ArrayList targets = new ArrayList(); //LIST OF POSSIBLE TARGTES
        /// <summary>
        /// Counts only the players added by buildTargetList on its latest call; map enemies are not
        /// included.
        /// </summary>
        int livePlayerCount = 0; //NUMBER OF LIVING PLAYERS ON THE MAP
        /// <summary>
        /// Plain texture stretched over rectangles for the debug hitbox, the velocity line and the
        /// HUD bar outline and fills; the file constructor loads it from the GUI square, the other
        /// constructor takes it from the caller, and clone passes it on.
        /// </summary>
        Texture2D hitBox = null;
        public Texture2D HUD;   //HEADS UP DISPLAY
        /// <summary>
        /// The image currently drawn for the Character!
        /// </summary>
        public Texture2D image;
        /// <summary>
        /// The frame rate of each attack animation!
        /// </summary>
        public int[] atkFrameRate;

        /// <summary>
        /// Scratch string holding the last value read from a character or combo file!
        /// </summary>
        public string dummyString = "";
        /// <summary>
        /// The current Level of the Character
        /// </summary>
        public int charLevel = 1;
        /// <summary>
        /// The current amount of XP the character has earned!
        /// </summary>
        public float xpEarned = 0;
        /// <summary>
        /// The amount of XP required to level up!
        /// </summary>
        public float xpNeeded = 100;
        /// <summary>
        /// A value used to boost the player's Max HP by!
        /// </summary>
        public int hpGainPerLevel = 0;
        /// <summary>
        /// A value used to boost the player's Max MP by!
        /// </summary>
        public int mpGainPerLevel = 0;

        /// <summary>
        /// Controls all the different abilities!
        /// </summary>
        public ComboHandler comboHandler = null;
        /// <summary>
        /// The combo lines read from the character file!
        /// </summary>
        public List<string> comboString = new List<string>();
        /// <summary>
        /// List of playable character's abilities!
        /// </summary>
        public Ability[] combo = null;
        /// <summary>
        /// INDEXES THE ABILITIES THAT ARE ACTIVE!
        /// </summary>
        public List<int> activeCombo = new List<int>(); //INDEXES THE ABILITIES THAT ARE ACTIVE
        /// <summary>
        /// CONTROLS HOW LONG THEY ARE ACTIVE!
        /// </summary>
        public List<int> comboTimer = new List<int>();  //CONTROLS HOW LONG THEY ARE ACTIVE
        /// <summary>
        /// The basic "Character" Attack! X in most cases!!
        /// </summary>
        public Ability[] defaultAction = null;
        /// <summary>
        /// The second attack!  Some like this better than X!
        /// </summary>
        public Ability[] secondaryAction = null;
        /// <summary>
        /// THIS ONE IS NOT USED AT THIS MOMENT
        /// </summary>
        public Ability[] tertiaryAction = null;
        /// <summary>
        /// mana drain Used for the Default Action!
        /// </summary>
        public float defaultActionManaDrain = 0;
        /// <summary>
        /// Mana Drain Used for the Secondary Action!
        /// </summary>
        public float secondaryActionManaDrain = 0;
        /// <summary>
        /// Mana Drain used for the Tertiary Action! (which israrely used)!
        /// </summary>
        public float tertiaryActionManaDrain = 0;
        /// <summary>
        /// depricated I think
        /// </summary>
        public int beatFrame = 1;
        /// <summary>
        /// How long does it take to turn around before you can actually change directions?!
        /// </summary>
        public int turnaroundDelay = 10;
        /// <summary>
        /// The maximum turn around delay!
        /// </summary>
        public int turnaroundDelayMax = 10;
        /// <summary>
        /// The mirage "after image" Duration Timer
        /// </summary>
        public int mirageDur = 0;
        /// <summary>
        /// Delay until the next stun star effect is spawned!
        /// </summary>
        public int stunEffectDelay = 0;
        /// <summary>
        /// The color of the mirage "Afterimages"
        /// </summary>
        public Color mirageCol = Color.White;
        /// <summary>
        /// The tint color the Character is drawn with!
        /// </summary>
        public Color tintColor = Color.White;
        /// <summary>
        /// Stores wether character sprites have slightly different collision boxes on certain frames for certain animations
        /// </summary>
        public int[][][] attackHitboxAdjustments = null;
        /// <summary>
        /// This is the "nickname" or FileName of the Character(sometimes byt would likely be used in menus or wherever)
        /// </summary>
        public string name = "";
        /// <summary>
        /// This is the "Actual" Display name of the character, where "name" is used to generate file locations.
        /// </summary>
        public string displayName = "";
        /// <summary>
        /// General Movement Speed of the Character!
        /// </summary>
        public float speed = 6f;
        /// <summary>
        /// The original Movement Speed.  Used when the Character is stunned.
        /// </summary>
        public float fullSpeed = 6f;
        /// <summary>
        /// The Current position of the Character!
        /// </summary>
        public Vector2 position = new Vector2(0, 0);
        /// <summary>
        /// All of the Character's Attack and Movement Animations
        /// </summary>
        public Texture2D[][] WalkAtkE = null;
        /// <summary>
        /// All of the Character's Attack and Movement Animations
        /// </summary>
        public Texture2D[][] WalkAtkW = null;
        /// <summary>
        /// All of the Character's Attack and Movement Animations
        /// </summary>
        public Texture2D[] StunE = null;
        /// <summary>
        /// All of the Character's Attack and Movement Animations
        /// </summary>
        public Texture2D[] StunW = null;

        /// <summary>
        /// The Direction The Character's Sprite is facing!  E IS EAST (RIGHT) W IS WEST (LEFT).
        /// </summary>
        public char facing = 'E';
        /// <summary>
        /// Moves the character to match the surface/block it is standing on...this is effectively a desired 
        /// Y position or velocity to "correct" the Y value of the character.  Y = 0 indicates the cpu is currently 
        /// Actively in the trajectory/jump arc!
        /// </summary>
        public Vector2 velocity;
        /// <summary>
        /// Max Jump Speed of the character.  Each class or character has a Jump speed.
        /// </summary>
        public float jumpSpeed = 8f;
        /// <summary>
        /// Controls if the character may jump again mid-air!
        /// </summary>
        public bool canDoubleJump = false;
        /// <summary>
        /// Used for various functions including, the Jumping physics and jump graphics and mirage effect.
        /// </summary>
        public bool hasDoubleJumped = false;
        /// <summary>
        /// Psuedo random number
        /// </summary>
        public System.Random random = new System.Random();
        /// <summary>
        /// Determinds if the character is a ranged unit!!!!
        /// </summary>
        public bool isRanged = false;
        /// <summary>
        /// the total distance of a knockback attack!
        /// </summary>
        public float knockbackDist = 0;
        /// <summary>
        /// The incraments for a single frame of knockback recoil!
        /// </summary>
        public float knockbackInc = 0;
        /// <summary>
        /// The direction Character is knockedback from an attack or hazard!
        /// </summary>
        public char knockbackDir = 'E';
        /// <summary>
        /// List of all of the character's available attacks!
        /// </summary>
        public Attack[] atk = null;
        /// <summary>
        /// Controls the Crouching Attacks if they are available for the character!
        /// </summary>
        public Attack[] crouchAtk = null;
        /// <summary>
        /// Controls the Jumping Attacks if they are available for the character!
        /// </summary>
        public Attack[] jumpAtk = null;
        /// <summary>
        /// Controls the Fall Attacks if they are available for the character!
        /// </summary>
        public Attack[] fallAtk = null;
        /// <summary>
        /// Counts how long the character has been idle!
        /// </summary>
        public int idleTime = 0;
        /// <summary>
        /// The idle time after which the idle animation is played!
        /// </summary>
        public int idlePoint = 500;

        /// <summary>
        /// The cpu's current animation frame!
        /// </summary>
        public int animFrame = 1;
        /// <summary>
        /// The number of draw calls before the CPU decides to cycle to the next animation!  
        /// </summary>
        public int animTimer = 3;
        /// <summary>
        /// The default frame Rate of the character's movement or walking Cycle!
        /// </summary>
        public int frameRate = 1;
        /// <summary>
        /// The Frame rate of the death animation cycling.
        /// </summary>
        public int deathFrameRate = 10;
        /// <summary>
        /// The Idle animation frame rate.  If the character has been idle too long...turn on the Idle cycle!
        /// </summary>
        public int idleFrameRate = 10;
        /// <summary>
        /// Knockback Animation Frame Rate!
        /// used for hurting animation when "stunned" by an attack?
        /// </summary>
        public int knockbackFrameRate = 4;
        /// <summary>
        /// Is the character Jumping?  
        /// </summary>
        public bool isJump = false;
        /// <summary>
        /// Is the character landed on a Surface/block?
        /// </summary>
        public bool isLanded = false;
        /// <summary>
        /// If the character is standing on a passable Block, they are able to dropthrough those blocks
        /// By PressDown and pressing Jump once.
        /// </summary>
        public bool isDropThrough = false;
        /// <summary>
        /// Is the character attacking?!
        /// </summary>
        public bool isAttack = false;
        /// <summary>
        /// Is the Character in a Crouch Position!  True = yes.
        /// </summary>
        public bool isCrouch = false;
        /// <summary>
        /// Has the Character's health reach 0 yet or have they been defeated?
        /// </summary>
        public bool isDead = false;
        /// <summary>
        /// Current Block the Character is standing on!
        /// </summary>
        public Block currBlock = null;
        /// <summary>
        /// How close does the NPC get to a target before they stop on the X Axis???
        /// Some may want to be closer than others!
        /// </summary>
        public float range = 500;
        /// <summary>
        /// Current Health Value!
        /// </summary>
        public float health = 255;
        /// <summary>
        /// Max Health Limmit!
        /// </summary>
        public int maxHealth = 255;
        /// <summary>
        /// Current Mana Value
        /// </summary>
        public float mana = 255;
        /// <summary>
        /// Max Mana Limmit!
        /// </summary>
        public int maxMana = 255;
        /// <summary>
        /// Health regained on every update!
        /// </summary>
        public float healthRegen = 0;
        /// <summary>
        /// Mana regained on every update!
        /// </summary>
        public float manaRegen = 0;
        /// <summary>
        /// The Picture portrait of the Character!
        /// DrawHUD method puts the picture on the HUD as the Face of the Character!
        /// </summary>
        public Texture2D portrait = null;
        /// <summary>
        /// The Picture shown on the character Selection Screen!
        /// </summary>
        public Texture2D charSelImg;
        /// <summary>
        /// Invulnarability Timer...counting down the draw calls until the character is once again subjected to enemy attack!
        /// </summary>
        public int invulTime = 0;
        /// <summary>
        /// Controls how long the determined effect will be enacted for!
        /// </summary>
        public int stunTime = 0;
        /// <summary>
        /// tells the method declaring the flicker to draw or not draw the character...thereby making it look like they are flickering!
        /// </summary>
        public bool isFlicker = false;
        /// <summary>
        /// Allows the game to flicker at specific Draw calls...but can go out of control if it is continuously ran!
        /// </summary>
        public int flickerDelay = 0;
        /// <summary>
        /// All of hte Character's movement and standing Graphics Files!
        /// </summary>
        public ArrayList WalkE = new ArrayList();
        /// <summary>
        /// All of the character's movement and standing graphics Files!
        /// </summary>
        public ArrayList WalkW = new ArrayList();
        /// <summary>
        /// All of the attack animations the Character has!
        /// </summary>
        public Texture2D[][] AtkE = null;
        /// <summary>
        /// All of the attack animations the Character has!
        /// </summary>
        public Texture2D[][] AtkW = null;
        /// <summary>
        /// All of the attack animations the Character has!
        /// </summary>
        public ArrayList CrouchAtkE = new ArrayList();
        /// <summary>
        /// All of the attack animations the Character has!
        /// </summary>
        public ArrayList CrouchAtkW = new ArrayList();
        /// <summary>
        /// All of the attack animations the Character has!
        /// </summary>
        public ArrayList JumpAtkE = new ArrayList();
        /// <summary>
        /// All of the attack animations the Character has!
        /// </summary>
        public ArrayList JumpAtkW = new ArrayList();
        /// <summary>
        /// All of the Character's knockback and Hit graphics!
        /// </summary>
        public ArrayList RecoilE = new ArrayList();
        /// <summary>
        /// All of the Character's hit and knockback graphics!
        /// </summary>
        public ArrayList RecoilW = new ArrayList();
        /// <summary>
        /// A list of all the Character's Death Animations!
        /// </summary>
        public ArrayList DeathE = new ArrayList();
        /// <summary>
        /// A list of all of the Character's death Animations!
        /// </summary>
        public ArrayList DeathW = new ArrayList();
        /// <summary>
        /// A list of all of the Character's Idle graphics!
        /// </summary>
        public ArrayList IdleE = new ArrayList();
        /// <summary>
        /// A list of all the Character's Idle graphics!
        /// </summary>
        public ArrayList IdleW = new ArrayList();
        /// <summary>
        /// A list of all of the Character's Downward Attack animations!
        /// </summary>
        public ArrayList FallAttackE = new ArrayList();
        /// <summary>
        /// A list of all of the Character's downward Attack Animations!
        /// </summary>
        public ArrayList FallAttackW = new ArrayList();
        /// <summary>
        /// A list of a character's blast animations that play when they are executing a downward attack!
        /// </summary>
        public ArrayList FallAttackBlastE = new ArrayList();
        /// <summary>
        /// A list of a character's blast animations that play when they are executing a downward attack!
        /// </summary>
        public ArrayList FallAttackBlastW = new ArrayList();
        /// <summary>
        /// A List of all the Character's attack blast Graphics!
        /// </summary>
        public ArrayList BlastE = new ArrayList();
        /// <summary>
        /// A list of all the Character's attack blast graphics!
        /// </summary>
        public ArrayList BlastW = new ArrayList();
        /// <summary>
        /// The Character's jumping graphic!
        /// </summary>
        public Texture2D jumpE = null;
        /// <summary>
        /// The Character's jumping graphic!
        /// </summary>
        public Texture2D jumpW = null;
        /// <summary>
        /// A list of all the Character's falling animatiosn!
        /// </summary>
        public ArrayList fallE = new ArrayList();
        /// <summary>
        /// A list of all the Character's falling animations!
        /// </summary>
        public ArrayList fallW = new ArrayList();
        /// <summary>
        /// The Character's Peak jump transition graphic!
        /// </summary>
        public Texture2D peakE = null;
        /// <summary>
        /// The Character's Peak jump transition graphic!
        /// </summary>
        public Texture2D peakW = null;
        /// <summary>
        /// The Character's crouching graphic!
        /// </summary>
        public Texture2D crouchE = null;
        /// <summary>
        /// The Character's crouching graphic!
        /// </summary>
        public Texture2D crouchW = null;
        /// <summary>
        /// A list of all the character's jump attack blast animations!
        /// </summary>
        public ArrayList JumpAtkBlastE = new ArrayList();
        /// <summary>
        /// A list of all the character's jump attack blast animations!!
        /// </summary>
        public ArrayList JumpAtkBlastW = new ArrayList();

        /// <summary>
        /// Helps determine if the character is in the player's team or on the CPU team vice-versa!
        /// </summary>
        public int teamNumber = 1;
        /// <summary>
        /// Controls what Characters are drawn over and below one another!
        /// </summary>
        public float drawDepth = 0.3f;
        /// <summary>
        /// X Offset for the fall Attack blast animation!
        /// </summary>
        protected int fallXBlastOffset = 15;
        /// <summary>
        /// Y Offset for the fall Attack blast animation!
        /// </summary>
        protected int fallYBlastOffset = 15;
        /// <summary>
        /// X Offset for Spawning the downward attack!
        /// </summary>
        protected int fallXBulletOffset = 15;
        /// <summary>
        /// Y Offset for Spawning the downward attack!
        /// </summary>
        protected int fallYBulletOffset = 15;
        /// <summary>
        /// Y Offset for spawning the Y value of the jump attack!
        /// </summary>
        protected int jumpYBulletOffset = 30;
        /// <summary>
        /// X Offset for Spawning the X value of the jump attack!
        /// </summary>
        protected int jumpXBuletOffset = 30;
        /// <summary>
        /// Stores which frame in an animation the character is supposed to "shoot" attacks!  Used in animating attacks!
        /// </summary>
        protected int[][] AtkBlastFrames = null;
        /// <summary>
        /// Stores the animation frames where each attack is "active"!
        /// </summary>
        protected int[][] AtkActFrames = null;
        /// <summary>
        /// Stores the frames for a Fall Attack Blast Animation!  Decides on what Animation Frames are supposed to 
        /// Produce the blast!
        /// </summary>
        protected int[] fallAtkBlastFrames = null;
        /// <summary>
        /// Stores the animation frames where the attack is "active", where the character is "hurting" other enemoes!  needed for when the animation 
        /// has more frames than are applciable for the direct effect of the attack!!!!
        /// </summary>
        protected int[] fallAtkActFrames = null;
        /// <summary>
        /// Stores the animation frame where the jump attack blast will play!
        /// </summary>
        protected int[] jumpAtkBlastFrames = null;
        /// <summary>
        /// Stores the animation frame where the attack is actually "active" or "hurting" other enemies!
        /// </summary>
        protected int[] jumpAtkActFrames = null;
        /// <summary>
        /// Stores the animaton frame where the attack blast should be played by the Cpu!
        /// </summary>
        protected int[] crouchAtkBlastFrames = null;
        /// <summary>
        /// Stores and indexes the animation frame where the Attack is supposed to be active or hurting
        /// other enemies!
        /// </summary>
        protected int[] crouchAtkActFrames = null;
        /// <summary>
        /// Which attack will the character currently play out!
        /// </summary>
        protected int atkNumber = 0;
        /// <summary>
        /// Used to determine which attack in the queue the character is currenlty playing out!
        /// </summary>
        protected int walkAtkNumber = 0;
        
        /// <summary>
        /// This is used to determine wether a Ranged unit has already fired on this frame!
        /// </summary>
        public bool hasFired = false;
        /// <summary>
        /// Y offset to determine where the attack should be Spawned!
        /// </summary>
        public int yBulletOffset = 30;
        /// <summary>
        /// X Offset to determine where to spawn the attack!
        /// </summary>
        public int xBulletOffset = 15;
        /// <summary>
        /// Y Offset for the attack Blast animation, playing at the player's gun!
        /// </summary>
        public int yBlastOffset = 32;
        /// <summary>
        /// X Offset for the attack blast animation that plays when the character Shoots at the 
        /// player's gun!
        /// </summary>
        public int xBlastOffset = 0;
        /// <summary>
        /// Y Blast Offset for the attack Blast animation when the unit is crouching!
        /// </summary>
        public int blastCrouchYOffset = 15;
        /// <summary>
        /// X Blast Offset for the attack blast animation when the unit is crouching!
        /// </summary>
        public int blastCrouchXOffset = 15;
        /// <summary>
        /// Y Bullet Offset when the unit is crouching...used when the character is supposed to Spawn the 
        /// attack when they're crouching!
        /// </summary>
        public int crouchYBulletOffset = 14;
        /// <summary>
        /// X Bullet Offset while crouching, used when Spawning the attack when a character is crouching!
        /// </summary>
        public int crouchXBulletOffset = 30;
        /// <summary>
        /// Y Offset when the character is Jumping
        /// </summary>
        public int jumpYOffset = 0;
        /// <summary>
        /// Which angle (In Degrees From 0 = Sharp Up to 90) the unit's attack will be fired from
        /// while they're standing still!
        /// </summary>
        public float fireAngle = 0;
        /// <summary>
        /// Which angle the attack is supposed to be fired while the unit is jumping!  In Degrees!
        /// </summary>
        public float jumpFireAngle = 0;
        /// <summary>
        /// Which angle the attack is supposed to be fired while the unit is falling!  In Degrees!
        /// </summary>
        public float fallFireAngle = 0;
        /// <summary>
        /// Y Offset for the jump attack blast animation!
        /// </summary>
        public int jumpYBlastOffset = 30;
        /// <summary>
        /// X Offset for the jump attack blast animation!
        /// </summary>
        public int jumpXBlastOffset = 30;
        /// <summary>
        /// How far from the objects left/top/right/bottom borders shoudl the collision rect be placed!
        /// </summary>
        public int topCollisionClip = 0;
        /// <summary>
        /// How far from the objects left/top/right/bottom borders shoudl the collision rect be placed!
        /// </summary>
        public int leftCollisionClip = 0;
        /// <summary>
        /// How far from the objects left/top/right/bottom borders shoudl the collision rect be placed!
        /// </summary>
        public int rightCollisionClip = 0;
        /// <summary>
        /// How far from the objects left/top/right/bottom borders shoudl the collision rect be placed!
        /// </summary>
        public int bottomCollisionClip = 0;
        /// <summary>
        /// This is used to place a line as a visual aid, showing how the character moves!!!
        /// </summary>
        public Line velLine = new Line(Vector2.Zero, Vector2.Zero);
        
        public bool isVisible = true;
        /// <summary>
        /// buildTargetList leaves out any character with this false, so such a character is never
        /// chased or picked by the AI.
        /// </summary>
        public bool isTargetable = true;
        /// <summary>
        /// Tint applied to the HUD frame texture in drawHUD; the character sprite itself uses
        /// tintColor instead.
        /// </summary>
        public Color playerColor = Color.White;
        /// <summary>
        /// drawHUD shows this number over the portrait in game mode 4 while it is above zero;
        /// nothing in this class counts it down.
        /// </summary>
        public int respawnTimer = 0;

        /// <summary>
        /// Counted down by AI once a character outside team 1 has no health; when it reaches zero
        /// the character starts flickering, toggling isFlicker every 5 updates.
        /// </summary>
        public int deadTime = 60;

        /// <summary>
        /// Creates an empty character that only knows its hitbox texture!
        /// </summary>
        /// <param name="hitBox"></param>
        public Character(Texture2D hitBox)
        {
            
            // Only the hit box and XP are set here; name stays empty and every frame list stays
            // empty, so WalkE[0], which collisionRect, land and draw fall back on, must be filled
            // before use, as clone does for the copy it builds.
            this.name = "";
            this.hitBox = hitBox;
            // At charLevel 1 this gives xpEarned 0 and xpNeeded 100.
            setNextXP();
        }

        /// <summary>
        /// Builds a character from CharInfo/&lt;name&gt;/&lt;name&gt;.txt and textures under
        /// Art\Characters\&lt;name&gt;\. The text file is read strictly in sequence: almost every
        /// value follows one or more label lines that are read and discarded, so the file must
        /// match this exact line order, and adding or dropping one line shifts every later value.
        /// Frame counts are kept in locals and used only after the file is closed, when the
        /// numbered textures load; combo abilities load last from their own files.
        /// </summary>
        public Character(ContentManager content, string name)
        {
            this.name = name;
            // Texture names below are this path plus a base name and a 1-based frame number, for
            // example Art\Characters\<name>\E1 for the first east-facing walk frame.
            string path = "Art\\Characters\\" + name + "\\";
            string dummy = "";
            hitBox = content.Load<Texture2D>("Art\\GUI\\Square");
            HUD = content.Load<Texture2D>(path + "HUD");
            //read char info file
            string location = "CharInfo/" + name + "/" + name + ".txt";
            // The path is relative to the working directory; the reader is closed explicitly after
            // the ability lines are read, before any frame textures load.
            System.IO.TextReader read = new System.IO.StreamReader(location);
            // The first line is skipped and the second is taken whole as displayName.
            read.ReadLine(); this.displayName = read.ReadLine();
            
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            speed = (float)Convert.ToDouble(dummy);
            read.ReadLine();
            read.ReadLine();

            dummy = read.ReadLine();
            jumpSpeed = (float)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();

            // Only the exact lowercase text true makes the character ranged; True, TRUE or a
            // trailing space all count as melee. This flag later decides whether each attack
            // becomes an RAttack with a projectile texture.
            if (dummy == "true") isRanged = true;
            else isRanged = false;

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            // dummyString keeps the raw range text; range itself is the X distance targetInRange
            // compares against.
            dummyString = dummy;
            range = (float)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            // Whole-number fields are parsed as double and then cast, which truncates toward zero:
            // 12.9 becomes 12. Health starts full at the new maximum.
            maxHealth = (int)Convert.ToDouble(dummy);
            health = this.maxHealth;

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.maxMana = (int)Convert.ToDouble(dummy);
            mana = this.maxMana;

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.healthRegen = (float)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.manaRegen = (float)Convert.ToDouble(dummy);

            //Load Animation Frame Info
            read.ReadLine();
            // This section opens with one more heading line than the stat section, so three lines
            // are skipped before the walking frame rate.
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.frameRate = (int)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.deathFrameRate = (int)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.idleFrameRate = (int)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.knockbackFrameRate = (int)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            // jumpYOffset raises and shortens collisionRect while isJump is set, and also
            // lengthens the drop when a character bumps the underside of a destructible.
            this.jumpYOffset = (int)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            // Three more heading lines come before the frame counts.
            read.ReadLine();

            //dummy is used for how many frames of usage each animation should have!

            dummy = read.ReadLine();
            // Each count is the number of numbered textures per facing for that animation; 4 loads
            // E1 to E4 and W1 to W4.
            int WalkEFrames = (int)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            int RecoilEFrames = (int)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            int DeathEFrames = (int)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            int IdleEFrames = (int)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            // The jump frame loop further down keeps only the last texture it loads, so this count
            // only picks which numbered jump image is used.
            int JumpEFrames = (int)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            int fallEFrames = (int)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            int JumpAtkEFrames = (int)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            int fallAtkEFrames = (int)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            int crouchAtkEFrames = (int)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            // BlastE and BlastW get this many frames; draw picks one at random on every call while
            // a blast frame is showing.
            int blastEFrames = (int)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            int FallAtkBlastEFrames = (int)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            int JumpAtkBlastEFrames = (int)Convert.ToDouble(dummy);

            //set blast offsets
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            // Blast offsets for jump, fall and crouch attacks, read as X then Y pairs.
            this.jumpXBlastOffset = (int)Convert.ToDouble(dummy);
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.jumpYBlastOffset = (int)Convert.ToDouble(dummy);
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.fallXBlastOffset = (int)Convert.ToDouble(dummy);
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.fallYBlastOffset = (int)Convert.ToDouble(dummy);

            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.blastCrouchXOffset = (int)Convert.ToDouble(dummy);
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.blastCrouchYOffset = (int)Convert.ToDouble(dummy);

            //set jumpatkblast frame index offset
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            // Each frame table has the same layout: a count line, one spare line, then a label
            // line and a value line per entry. A count of 2 followed by values 3 and 5 yields {3,
            // 5}.
            int JumpAtkBlastOffsetFrames = (int)Convert.ToDouble(dummy);
            // A count of zero gives an empty array; the foreach loops in act and draw then just
            // find no matching frame.
            jumpAtkBlastFrames = new int[JumpAtkBlastOffsetFrames];
            read.ReadLine();
            for (int i = 1; i <= JumpAtkBlastOffsetFrames; i++)
            {
                read.ReadLine();
                dummy = read.ReadLine();
                // Stored values are 1-based animation frame numbers, compared directly with
                // animFrame.
                jumpAtkBlastFrames[i-1] = (int)Convert.ToDouble(dummy);
            }
            //set jump act frames
            read.ReadLine();
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            int JumpActFrames = (int)Convert.ToDouble(dummy);
            // act fires a ranged jump attack on any frame listed in this table.
            jumpAtkActFrames = new int[JumpActFrames];
            read.ReadLine();
            for (int i = 1; i <= JumpActFrames; i++)
            {
                read.ReadLine();
                dummy = read.ReadLine();
                jumpAtkActFrames[i-1] = (int)Convert.ToDouble(dummy);
            }

            //set fallatk blast frames
            read.ReadLine();
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            int fallAtkBlastFrames = (int)Convert.ToDouble(dummy);
            // The local count has the same name as the field, so the this. qualifier is what sends
            // the array to the field; without it the name would mean the int local.
            this.fallAtkBlastFrames = new int[fallAtkBlastFrames];
            read.ReadLine();
            for (int i = 1; i <= fallAtkBlastFrames; i++)
            {
                read.ReadLine();
                dummy = read.ReadLine();
                this.fallAtkBlastFrames[i-1] = (int)Convert.ToDouble(dummy);
            }
            //set fallatk act frames
            read.ReadLine();
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            int fallAtkActFrames = (int)Convert.ToDouble(dummy);
            // Same layout and the same field-and-local naming as the fall blast table above.
            this.fallAtkActFrames = new int[fallAtkActFrames];
            read.ReadLine();
            for (int i = 1; i <= fallAtkActFrames; i++)
            {
                read.ReadLine();
                dummy = read.ReadLine();
                this.fallAtkActFrames[i-1] = (int)Convert.ToDouble(dummy);
            }

            //crouchatk blast frames
            read.ReadLine();
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            int crouchAtkBlastFrameCount = (int)Convert.ToDouble(dummy);
            // Crouch tables follow the same count, spare line, label and value layout.
            this.crouchAtkBlastFrames = new int[crouchAtkBlastFrameCount];
            read.ReadLine();
            for (int i = 1; i <= crouchAtkBlastFrameCount; i++)
            {
                read.ReadLine();
                dummy = read.ReadLine();
                this.crouchAtkBlastFrames[i-1] = (int)Convert.ToDouble(dummy);
            }

            //crouchatk act frames
            read.ReadLine();
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            int crouchAtkActFrames = (int)Convert.ToDouble(dummy);
            this.crouchAtkActFrames = new int[crouchAtkActFrames];
            read.ReadLine();
            for (int i = 1; i <= crouchAtkActFrames; i++)
            {
                read.ReadLine();
                dummy = read.ReadLine();
                this.crouchAtkActFrames[i-1] = (int)Convert.ToDouble(dummy);
            }

            //collision rect clipp
            read.ReadLine();
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            // The four clips shrink the box collisionRect builds from the standing frame; a 64
            // pixel wide frame with a left clip of 10 and a right clip of 12 gives a box 42 pixels
            // wide.
            this.topCollisionClip = (int)Convert.ToDouble(dummy);
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.leftCollisionClip = (int)Convert.ToDouble(dummy);
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.rightCollisionClip = (int)Convert.ToDouble(dummy);
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.bottomCollisionClip = (int)Convert.ToDouble(dummy);

            //LOAD ATTACK
            read.ReadLine();
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            // numAtks sizes six parallel arrays that share the attack index: atk, AtkE, AtkW,
            // AtkBlastFrames, AtkActFrames and atkFrameRate. animate walks atkNumber through this
            // range as a chain.
            int numAtks = (int)Convert.ToDouble(dummy);
            atk = new Attack[numAtks];
            AtkE = new Texture2D[numAtks][];
            AtkW = new Texture2D[numAtks][];
            AtkBlastFrames = new int[numAtks][];
            AtkActFrames = new int[numAtks][];
            atkFrameRate = new int[numAtks];

            read.ReadLine();
            // Each attack block lists damage, knockback, invulnerability and stun durations, frame
            // count and textures, blast and active frame tables, blast offsets, frame rate,
            // projectile speed and offsets, and horizontal movement, in that order.
            for (int j = 1; j <= numAtks; j++)
            {
                //damage
                read.ReadLine();
                read.ReadLine();
                dummy = read.ReadLine();
                int damage = (int)Convert.ToDouble(dummy);
                //knockback
                read.ReadLine();
                read.ReadLine();
                dummy = read.ReadLine();
                int knockback = (int)Convert.ToDouble(dummy);
                //invultime
                read.ReadLine();
                read.ReadLine();
                dummy = read.ReadLine();
                int invulDur = (int)Convert.ToDouble(dummy);
                //stundur
                read.ReadLine();
                read.ReadLine();
                dummy = read.ReadLine();
                int stunDur = (int)Convert.ToDouble(dummy);

                //get how many animation frames it has
                read.ReadLine();
                read.ReadLine();
                dummy = read.ReadLine();
                // Sizes this attack's texture rows; animate ends the attack once animFrame passes
                // this count.
                int numAtkAnimFrames = (int)Convert.ToDouble(dummy);

                read.ReadLine();
                // Two lines are skipped before the textures load, and the blast frame count is
                // read straight after them with no label of its own.
                read.ReadLine();

                AtkE[j-1] = new Texture2D[numAtkAnimFrames];
                AtkW[j-1] = new Texture2D[numAtkAnimFrames];

                for (int i = 1; i <= numAtkAnimFrames; i++)
                {
                    // Textures are named Atk<attack>E<frame> and Atk<attack>W<frame>, both
                    // counting from 1, so the third frame of the second attack facing west is
                    // Atk2W3.
                    Texture2D atkTex = content.Load<Texture2D>(path + "Atk" + j + "E" + i);
                    AtkE[j-1][i-1] = atkTex;
                    atkTex = content.Load<Texture2D>(path + "Atk" + j + "W" + i);
                    AtkW[j-1][i-1] = atkTex;
                }
                //get # of blast frames
                dummy = read.ReadLine();
                int atkBlastFrames = (int)Convert.ToDouble(dummy);
                read.ReadLine();
                read.ReadLine();

                AtkBlastFrames[j-1] = new int[atkBlastFrames];

                for (int i = 1; i <= atkBlastFrames; i++)
                {
                    read.ReadLine();
                    dummy = read.ReadLine();
                    this.AtkBlastFrames[j-1][i-1] = (int)Convert.ToDouble(dummy);
                }

                //get # Act Frames
                read.ReadLine();
                read.ReadLine();
                dummy = read.ReadLine();
                int numAtkActFrames = (int)Convert.ToDouble(dummy);
                this.AtkActFrames[j-1] = new int[numAtkActFrames];
                read.ReadLine();
                for (int i = 1; i <= numAtkActFrames; i++)
                {
                    read.ReadLine();
                    dummy = read.ReadLine();
                    this.AtkActFrames[j-1][i-1] = (int)Convert.ToDouble(dummy);
                }

                //get Atk Blast Y OFFSET
                read.ReadLine();
                read.ReadLine();
                dummy = read.ReadLine();
                // These offsets are single character-wide fields rewritten by every attack block,
                // so after the loop they hold the last attack's values; the bullet offsets further
                // down behave the same way.
                yBlastOffset = (int)Convert.ToDouble(dummy);
                //get Atk Blast X OFFSET
                read.ReadLine();
                read.ReadLine();
                dummy = read.ReadLine();
                xBlastOffset = (int)Convert.ToDouble(dummy);
                //get attack framerate
                read.ReadLine();
                read.ReadLine();
                dummy = read.ReadLine();
                // animate reloads animTimer from this value each time a standing attack advances a
                // frame, so a larger number holds each frame longer.
                atkFrameRate[j-1] = (int)Convert.ToDouble(dummy);

                read.ReadLine();
                read.ReadLine();
                // Three lines are skipped ahead of the projectile speed.
                read.ReadLine();
                //projectile speed
                dummy = read.ReadLine();
                int projectileSpeed = (int)Convert.ToDouble(dummy);
                read.ReadLine();
                read.ReadLine();
                //projectile y offset
                dummy = read.ReadLine();
                this.yBulletOffset = (int)Convert.ToDouble(dummy);
                read.ReadLine();

                read.ReadLine();
                dummy = read.ReadLine();
                this.xBulletOffset = (int)Convert.ToDouble(dummy);
                read.ReadLine();

                read.ReadLine();
                dummy = read.ReadLine();
                // Only melee attacks receive this value, through setXMovement; act adds it to
                // velocity.X on each update of a standing attack.
                float xMovement = (float)Convert.ToDouble(dummy);

                // Ranged attacks are built as RAttack templates with the texture ProjectileE<n>
                // and this character passed in, and spawnBullet clones atk[0] for each shot. Melee
                // attacks get a plain Attack with the horizontal movement attached.
                if (this.isRanged)
                {
                    Texture2D bullet = content.Load<Texture2D>(path + "ProjectileE" + j);
                    RAttack a = new RAttack(0, 0, 'E', projectileSpeed, bullet, damage, stunDur, invulDur, knockback, this);
                    atk[j-1] = a;
                }
                else
                {
                    Attack a = new Attack(damage, stunDur, invulDur, knockback);
                    a.setXMovement(xMovement);
                    atk[j-1] = a;
                }
            }

            //fall projectile x offset
            read.ReadLine();
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.fallXBulletOffset = (int)Convert.ToDouble(dummy);
            //fall projectile y offset
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.fallYBulletOffset = (int)Convert.ToDouble(dummy);
            //jump projectile y offset
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.jumpYBulletOffset = (int)Convert.ToDouble(dummy);
            //jump projectile x offset
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.jumpXBuletOffset = (int)Convert.ToDouble(dummy);
            //crouch projectile y offset
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.crouchYBulletOffset = (int)Convert.ToDouble(dummy);
            //crouch projectile x offset
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.crouchXBulletOffset = (int)Convert.ToDouble(dummy);
            //projectile angles
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            // Angles are cast to int before being stored, so fractional degrees are dropped: 22.5
            // becomes 22.
            this.fireAngle = (int)Convert.ToDouble(dummy);
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.jumpFireAngle = (int)Convert.ToDouble(dummy);
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            this.fallFireAngle = (int)Convert.ToDouble(dummy);
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            // Number of combo abilities to load from Combo<n>.txt files once the textures are in.
            int numCombos = (int)Convert.ToDouble(dummy);
            read.ReadLine();
            read.ReadLine();
            dummy = read.ReadLine();
            // Read with Convert.ToInt32 rather than through a double, so this line must be a plain
            // integer; 2.0 throws.
            int numAbilities = Convert.ToInt32(dummy);
            read.ReadLine();
            read.ReadLine();

            // Each ability line is stored as raw text in comboString and followed by one skipped
            // line.
            if (numAbilities > 0)
            {
                for (int i = 0; i < numAbilities; i++)
                {
                    dummy = read.ReadLine();
                    this.comboString.Add(dummy);
                    read.ReadLine();
                }
            }

            read.ReadLine();


            // No more reads follow; everything after this comes from content or from the combo
            // files.
            read.Close();

            //Load the rest of the graphics!
            for (int i = 1; i <= WalkEFrames; i++)
            {
                // WalkE[0] is the standing frame the rest of the class falls back on:
                // collisionRect takes its width from it, and land, crouch and the end of knockback
                // reset image to it.
                WalkE.Add(content.Load<Texture2D>(path + "E" + i));
                WalkW.Add(content.Load<Texture2D>(path + "W" + i));
            }

            for (int i = 1; i <= JumpEFrames; i++)
            {
                // Each pass replaces the previous texture, so after the loop jumpE and jumpW hold
                // the highest numbered jump frame.
                jumpE = content.Load<Texture2D>(path + "JumpE" + i);
                jumpW = content.Load<Texture2D>(path + "JumpW" + i);
            }
            for (int i = 1; i <= fallEFrames; i++)
            {
                fallE.Add(content.Load<Texture2D>(path + "FallE" + i));
                fallW.Add(content.Load<Texture2D>(path + "FallW" + i));
            }
            // Peak and crouch textures are single images loaded regardless of any count, so these
            // assets have to exist for every character.
            peakE = content.Load<Texture2D>(path + "PeakE");
            peakW = content.Load<Texture2D>(path + "PeakW");

            for (int i = 1; i <= blastEFrames; i++)
            {
                BlastE.Add(content.Load<Texture2D>(path + "BlastE" + i));
                BlastW.Add(content.Load<Texture2D>(path + "BlastW" + i));
            }
            crouchE = content.Load<Texture2D>(path + "CrouchE");
            crouchW = content.Load<Texture2D>(path + "CrouchW");

            for (int i = 1; i <= crouchAtkEFrames; i++)
            {
                CrouchAtkE.Add(content.Load<Texture2D>(path + "AtkCrouchE" + i));
                CrouchAtkW.Add(content.Load<Texture2D>(path + "AtkCrouchW" + i));
            }

            for (int i = 1; i <= JumpAtkEFrames; i++)
            {
                JumpAtkE.Add(content.Load<Texture2D>(path + "JumpAtkE" + i));
                JumpAtkW.Add(content.Load<Texture2D>(path + "JumpAtkW" + i));
            }

            for (int i = 1; i <= JumpAtkBlastEFrames; i++)
            {
                JumpAtkBlastE.Add(content.Load<Texture2D>(path + "JumpAtkBlastE" + i));
                JumpAtkBlastW.Add(content.Load<Texture2D>(path + "JumpAtkBlastW" + i));
            }

            for (int i = 1; i <= RecoilEFrames; i++)
            {
                RecoilE.Add(content.Load<Texture2D>(path + "hitE" + i));
                RecoilW.Add(content.Load<Texture2D>(path + "hitW" + i));
            }

            for (int i = 1; i <= DeathEFrames; i++)
            {
                DeathE.Add(content.Load<Texture2D>(path + "DieE" + i));
                DeathW.Add(content.Load<Texture2D>(path + "DieW" + i));
            }

            for (int i = 1; i <= IdleEFrames; i++)
            {
                IdleE.Add(content.Load<Texture2D>(path + "IdleE" + i));
                IdleW.Add(content.Load<Texture2D>(path + "IdleW" + i));
            }

            for (int i = 1; i <= fallAtkEFrames; i++)
            {
                FallAttackE.Add(content.Load<Texture2D>(path + "FallAtkE" + i));
                FallAttackW.Add(content.Load<Texture2D>(path + "FallAtkW" + i));
            }

            for (int i = 1; i <= FallAtkBlastEFrames; i++)
            {
                FallAttackBlastE.Add(content.Load<Texture2D>(path + "FallAtkBlastE" + i));
                FallAttackBlastW.Add(content.Load<Texture2D>(path + "FallAtkBlastW" + i));
            }

            // portrait is drawn by drawHUD; charSelImg is loaded again under the same name further
            // down.
            portrait = content.Load<Texture2D>(path + "Portrait");
            charSelImg = content.Load<Texture2D>(path + "CharSelect");
            // Starting on the first walking frame gives collisionRect and draw a texture before
            // the first animate call; a walk frame count of zero makes this index throw.
            image = (Texture2D)WalkE[0];


            //get the abilities!!!
            comboHandler = new ComboHandler(this);
            // Sized from numCombos; with zero the array is empty and the cooldown and combo loops
            // in act do nothing.
            combo = new Ability[numCombos];

            //load the combo abilities
            if (numCombos > 0)
            {
                for (int c = 1; c <= numCombos; c++)
                {
                    // Only the first digit of c is passed: c = 12 becomes '1' and reloads
                    // Combo1.txt, so only numbers 1 to 9 map to their own file.
                    combo[c-1] = loadAbilFromFile(Convert.ToString(c).ToCharArray()[0], content);
                }
            }
            // fullSpeed keeps the speed read from the file as the baseline value.
            this.fullSpeed = this.speed;
            charSelImg = content.Load<Texture2D>(path + "CharSelect");

            // Resets XP for level 1, giving xpNeeded 100.
            setNextXP();
        }

        /// <summary>
        /// Writes a comma-terminated record: the text Character joined to name, then X, Y,
        /// drawDepth, the four tint bytes, facing, level, earned XP and team, each followed by a
        /// comma, and a closing bar. A character named Hero at 100, 200 with default values gives
        /// CharacterHero,100,200,0.3,255,255,255,255,E,1,0,1,|. setFromDRMString depends on every
        /// field ending in a comma.
        /// </summary>
        public string generateDRMString()
        {
            string returnString = "";
            returnString += "Character"; returnString += name;  returnString += ",";
            returnString = returnString + position.X.ToString() + ",";
            returnString = returnString + position.Y.ToString() + ",";
            returnString = returnString + drawDepth.ToString() + ",";
            returnString = returnString + tintColor.R.ToString() + "," + tintColor.G.ToString() + "," + tintColor.B.ToString() + "," + tintColor.A.ToString() + ",";
            returnString += facing.ToString(); returnString += ",";
            returnString = returnString + charLevel.ToString() + ",";
            returnString = returnString + xpEarned.ToString() + ",";
            returnString = returnString + teamNumber.ToString() + ",";
            returnString += "|";
            return returnString;
        }

        /// <summary>
        /// Picks the concrete type by substring. A SlimeG Character is built from files first as
        /// the default, then each name found in the string replaces it; the checks run in order, so
        /// the last match wins, and a string containing both Black and SlimeG ends as a SlimeG.
        /// Every match constructs a new character from content.
        /// </summary>
        public Character parseDRMString(string InputString, ContentManager content)
        {
            Character returnC = new Character(content, "SlimeG");
            if (InputString.Contains("Mitz"))
            {
                returnC = new Mitz(content);
            }
            if (InputString.Contains("Black"))
            {
                returnC = new Black(content);
            }
            if (InputString.Contains("Nodachi"))
            {
                returnC = new Nodachi(content);
            }
            if (InputString.Contains("SaffronP"))
            {
                returnC = new SaffronP(content);
            }
            if (InputString.Contains("SlimeG"))
            {
                returnC = new SlimeG(content);
            }
            // The chosen character then reads its own fields back from the same string.
            returnC.setFromDRMString(InputString, content);
            return returnC;

        }

        /// <summary>
        /// Reads fields in the order generateDRMString writes them. Each field is gathered one
        /// character at a time until a comma, trimming the input with Substring(1) at every step,
        /// so a field without a trailing comma runs off the end and ElementAt throws. A first field
        /// without the word Character leaves everything unchanged.
        /// </summary>
        public void setFromDRMString(string InputString, ContentManager content)
        {
            //character send a string made up of all components!
            string modInputString = InputString;
            string dummyString = "";
            // This local dummyString hides the field of the same name, so parsing does not touch
            // the field.
            char currChar = modInputString.ToCharArray().ElementAt(0);
                while (currChar != ',')
                {
                    dummyString = dummyString + currChar;
                    modInputString = modInputString.Substring(1);
                    currChar = modInputString.ToCharArray().ElementAt(0);
                }
                // Checked only after the whole first field is consumed, so the scan still needs a
                // comma in the input.
                if (!dummyString.Contains("Character")) return;
            
            //Set Position
            dummyString = "";
            // The comma that ended the previous field is still at the head of the string and is
            // dropped here; each later field repeats this drop, scan and convert pattern.
            modInputString = modInputString.Substring(1);
            currChar = modInputString.ToCharArray().ElementAt(0);
                while (currChar != ',')
                {
                    dummyString = dummyString + currChar;
                    modInputString = modInputString.Substring(1);
                    currChar = modInputString.ToCharArray().ElementAt(0);
                }
            this.position.X = (float)Convert.ToDouble(dummyString);
            dummyString = "";
            modInputString = modInputString.Substring(1);
            currChar = modInputString.ToCharArray().ElementAt(0);
                while (currChar != ',')
                {
                    dummyString = dummyString + currChar;
                    modInputString = modInputString.Substring(1);
                    currChar = modInputString.ToCharArray().ElementAt(0);
                }
            this.position.Y = (float)Convert.ToDouble(dummyString);

            //Set DrawDepth
            dummyString = "";
            modInputString = modInputString.Substring(1);
            currChar = modInputString.ToCharArray().ElementAt(0);
                while (currChar != ',')
                {
                    dummyString = dummyString + currChar;
                    modInputString = modInputString.Substring(1);
                    currChar = modInputString.ToCharArray().ElementAt(0);
                }
            this.drawDepth = (float)Convert.ToDouble(dummyString);
            //Set TintColor
            dummyString = "";
            modInputString = modInputString.Substring(1);
            currChar = modInputString.ToCharArray().ElementAt(0);
                while (currChar != ',')
                {
                    dummyString = dummyString + currChar;
                    modInputString = modInputString.Substring(1);
                    currChar = modInputString.ToCharArray().ElementAt(0);
                }
            // Convert.ToByte needs a value from 0 to 255; a larger one throws OverflowException.
            this.tintColor.R = Convert.ToByte(dummyString);
            dummyString = "";
            modInputString = modInputString.Substring(1);
            currChar = modInputString.ToCharArray().ElementAt(0);
                while (currChar != ',')
                {
                    dummyString = dummyString + currChar;
                    modInputString = modInputString.Substring(1);
                    currChar = modInputString.ToCharArray().ElementAt(0);
                }
            this.tintColor.G = Convert.ToByte(dummyString);
            dummyString = "";
            modInputString = modInputString.Substring(1);
            currChar = modInputString.ToCharArray().ElementAt(0);
                while (currChar != ',')
                {
                    dummyString = dummyString + currChar;
                    modInputString = modInputString.Substring(1);
                    currChar = modInputString.ToCharArray().ElementAt(0);
                }
            this.tintColor.B = Convert.ToByte(dummyString);
            dummyString = "";
            modInputString = modInputString.Substring(1);
            currChar = modInputString.ToCharArray().ElementAt(0);
                while (currChar != ',')
                {
                    dummyString = dummyString + currChar;
                    modInputString = modInputString.Substring(1);
                    currChar = modInputString.ToCharArray().ElementAt(0);
                }
            this.tintColor.A = Convert.ToByte(dummyString);

            dummyString = "";
            modInputString = modInputString.Substring(1);
            currChar = modInputString.ToCharArray().ElementAt(0);
                while (currChar != ',')
                {
                    dummyString = dummyString + currChar;
                    modInputString = modInputString.Substring(1);
                    currChar = modInputString.ToCharArray().ElementAt(0);
                }
            // Convert.ToChar on a string needs exactly one character, so the facing field must be
            // E or W alone.
            this.facing = Convert.ToChar(dummyString);

            dummyString = "";
            modInputString = modInputString.Substring(1);
            currChar = modInputString.ToCharArray().ElementAt(0);
                while (currChar != ',')
                {
                    dummyString = dummyString + currChar;
                    modInputString = modInputString.Substring(1);
                    currChar = modInputString.ToCharArray().ElementAt(0);
                }
            // setLevel only raises the level, calling levelUp until charLevel reaches the stored
            // value; each pass adds the per-level health and mana gains and refills both. A stored
            // level below the current one is ignored.
            this.setLevel(Convert.ToInt32(dummyString));
            dummyString = "";
            modInputString = modInputString.Substring(1);
            currChar = modInputString.ToCharArray().ElementAt(0);
                while (currChar != ',')
                {
                    dummyString = dummyString + currChar;
                    modInputString = modInputString.Substring(1);
                    currChar = modInputString.ToCharArray().ElementAt(0);
                }
            // Read after setLevel, so the XP that levelling reset to zero is replaced by the
            // stored amount.
            this.xpEarned = (float)Convert.ToDouble(dummyString);

            dummyString = "";
            modInputString = modInputString.Substring(1);
            currChar = modInputString.ToCharArray().ElementAt(0);
                while (currChar != ',')
                {
                    dummyString = dummyString + currChar;
                    modInputString = modInputString.Substring(1);
                    currChar = modInputString.ToCharArray().ElementAt(0);
                }
            // The closing bar after the last comma is left unread.
            this.teamNumber = Convert.ToInt32(dummyString);
                           

        }
        /// <summary>
        /// Used on the CPU...but the abstract method will be controlled by the Player character itself, 
        /// Unless we need to assign any special AI properties to the player!!!  THIS IS THE BRAIN!  
        /// OF THE OPERATION!
        /// </summary>
        public virtual void act(int gameMode, bool allyDamage, List<Block> block, ArrayList bullet, List<attackArea> atk, ArrayList destructible, ArrayList mirage, ArrayList effect, Texture2D[] stunGraphics, bool noClip, Map map, Character[] player, float soundVol)
        {
            // Game modes below 3 skip the whole update, so no timer, movement or animation
            // advances.
            if (gameMode < 3) return;

            // velLine runs from the feet to where velocity would carry them this update; the
            // landing checks test it against a 5-pixel strip at a block's top, catching a fast
            // fall that would pass the proximity window in one step.
            velLine = new Line(position, position + velocity);
            
            #region stun effect
            // While stunned, a star sprite using a random stun graphic is spawned at a fixed
            // interval.
            if (stunTime > 0)
            {
                stunEffectDelay--;
                if (stunEffectDelay <= 0)
                {
                    // tempAge is both the star's lifetime and the spacing: 45 divided by 3 gives a
                    // new star every 15 updates.
                    int tempAge = 45;
                    string FilePath = "Art\\Props\\Star1";
                    Texture2D graphic = stunGraphics[random.Next(0, stunGraphics.Count())];
                    // Placed at position.X with its top edge 10 pixels above the top of the
                    // current image.
                    Rectangle loc = new Rectangle((int)(position.X), (int)(position.Y) - image.Height - 10, graphic.Width, graphic.Height);
                    Sprite stunSprite = new Sprite(graphic, FilePath, loc, 0.2f, false);
                    stunSprite.age = tempAge;
                    stunSprite.setRotationInc(5f);
                    stunSprite.setSinMovement(5f, 1f, 0, 1.5707963f);
                    stunSprite.rotation = random.Next(360);
                    effect.Add(stunSprite);
                    stunEffectDelay = tempAge / 3;
                }
                // stunTime counts down once per act call, so stun(30) lasts 30 updates.
                stunTime--;
            }
            #endregion

            #region comboTimer
            // Cooldowns drop by one per update for every ability in combo, active or not. combo
            // must be assigned here; the file constructor always sets it, even to an empty array.
            if (combo.Count() > 0)
            {
                foreach (Ability a in combo)
                {
                    if (a.cooldown > 0)
                    {
                        a.cooldown--;
                    }
                }
            }
            #endregion

            #region comboMechanic
            //tick through any active animations
            if (!isDead)
            {
                //mirage continuation
                if (mirageDur > 0)
                {
                    // Each update with mirageDur positive leaves a copy of the current frame in
                    // the mirage list at depth 0.301 and uses one unit; a double jump sets 35,
                    // giving 35 afterimages.
                    mirageDur--;
                    Sprite tempSprite = new Sprite(image, "",
                        new Rectangle((int)position.X - image.Width/2, (int)position.Y - image.Height, image.Width, image.Height), 0.301f, false);
                    tempSprite.col = mirageCol;
                    mirage.Add(tempSprite);
                }
                // A value of -1 is never decremented, so it adds an afterimage at depth 0.32 on
                // every living update until something else changes mirageDur.
                if (mirageDur == -1)
                {
                    Sprite tempSprite = new Sprite(image, "",
                        new Rectangle((int)position.X - image.Width / 2, (int)position.Y - image.Height, image.Width, image.Height), 0.32f, false);
                    tempSprite.col = mirageCol;
                    mirage.Add(tempSprite);
                }

                // Active combo abilities run only while the character is not stunned.
                if (activeCombo.Count > 0 && stunTime <= 0)
                {
                    // Every active combo number is matched against every ability's comboNumber, so
                    // each matching ability runs once per update.
                    foreach (int activeComboNumber in activeCombo)
                    {
                        if(combo.Count() > 0)
                        foreach (Ability a in combo) 
                        {
                            if (a.comboNumber == activeComboNumber)
                            {
                                // The base act runs first for every match; range and close types
                                // then also run their list-taking act.
                                a.act();
                                //handle range
                                if (a.type == "range")
                                {
                                    // Clearing isAttack keeps the basic attack from running in the
                                    // same update as an ability.
                                    isAttack = false;
                                    ((RangedAction)a).act(bullet);
                                }
                                //handle close
                                if (a.type == "close")
                                {
                                    isAttack = false;
                                    ((CloseAction)a).act(atk);
                                }
                            }
                        }
                    }
                    // comboTimer and activeCombo are parallel lists: the timer at index i belongs
                    // to the combo number at index i, so they must be added to and removed from
                    // together. When a timer reaches zero, every ability with that number is
                    // ended.
                    for (int i = 0; i < comboTimer.Count; i++)
                    {
                        comboTimer[i]--;
                        if (comboTimer[i] <= 0)
                        {
                            int activeComboNumber = activeCombo[i];

                            if(combo.Count() > 0)
                            foreach (Ability a in combo)
                            {
                                if (activeComboNumber == a.comboNumber)
                                {
                                    a.end();
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            #region char Death

            // Death is detected only here: the first update with health at or below zero sets
            // isDead, restarts the animation at frame 1 and returns, skipping turning, movement
            // and gravity for that update.
            if (health <= 0)
            {
                if (!isDead)
                {
                    animFrame = 1;
                    isDead = true;
                    return;
                }
            }
            #endregion

            #region turnaround logic

            // Turning needs turnaroundDelay consecutive updates of movement against the facing;
            // with the maximum of 10, ten updates of leftward velocity while facing east flip
            // facing to west.
            if (!isDead)
            {
                if (velocity.X < 0)
                {
                    if (facing != 'W')
                    {
                        turnaroundDelay--;
                        if (turnaroundDelay <= 0)
                        {
                            facing = 'W';
                            turnaroundDelay = turnaroundDelayMax;
                        }
                    }
                }
                if (velocity.X > 0)
                {
                    if (facing != 'E')
                    {
                        turnaroundDelay--;
                        if (turnaroundDelay <= 0)
                        {
                            facing = 'E';
                            turnaroundDelay = turnaroundDelayMax;
                        }
                    }
                }
                // Moving at no more than a fifth of speed resets the count; with speed 6, anything
                // up to 1.2 restarts the delay.
                if(Math.Abs(velocity.X) <= 0.2 * speed)
                {
                    turnaroundDelay = turnaroundDelayMax;
                }
            }
            #endregion

            #region invul logic

            // Flicker is switched off once invulnerability has run out.
            if (invulTime <= 0)
            {
                isFlicker = false;
            }
            // invulTime keeps falling below zero every update; only its sign matters to this check
            // and to the hit tests.
            invulTime--;

            if (invulTime > 0)
            {
                // While invulnerable the sprite toggles isFlicker every 3 updates.
                flickerDelay--;
                if (flickerDelay <= 0)
                {
                    flickerDelay = 3;
                    isFlicker = !isFlicker;
                }
            }

            #endregion

            #region stun/recoil movement logic

            // Knockback moves the character knockbackDist pixels per update until knockbackInc
            // runs out; knockback(50) gives 10 steps of 5 pixels. knockbackDir must be E or W for
            // the count to fall.
            if (knockbackInc > 0)
            {
                if (knockbackDir == 'E')
                {
                    position.X += knockbackDist;
                    knockbackInc--;
                }
                if (knockbackDir == 'W')
                {
                    position.X -= knockbackDist;
                    knockbackInc--;
                }
            }

            #endregion

            #region act Stuff
            // Basic attack hits are applied only while attacking, alive and not stunned.
            if (isAttack && !isDead && stunTime <= 0)
            {
                if (isRanged)
                {
                    // hasFired limits a ranged character to one shot per animation frame; animate
                    // clears it each time the frame advances.
                    if (!hasFired)
                    {
                        // Standing still on the ground fires on frames from AtkActFrames[0], the
                        // first attack's table, whatever atkNumber is.
                        if (!isJump && !isCrouch && velocity.Y < 1 && velocity.X == 0)
                        {
                            foreach (int beatF in AtkActFrames[0])
                            {
                                if (beatF == animFrame)
                                {
                                    bullet.Add(spawnBullet());
                                    hasFired = true;
                                }
                            }
                        }
                        // Walking fire happens only when walk-attack textures are assigned; the
                        // file constructor does not load them.
                        if (velocity.X != 0)
                        {
                            if (WalkAtkE != null && WalkAtkE.Count() > 0)
                            {
                                foreach (int beatF in AtkActFrames[0])
                                {
                                    if (beatF == animFrame)
                                    {
                                        bullet.Add(spawnBullet());
                                        hasFired = true;
                                    }
                                }
                            }
                        }

                        // Jumping fires on frames listed in jumpAtkActFrames.
                        if (isJump)
                        {
                            foreach (int beatF in jumpAtkActFrames)
                            {
                                if (beatF == animFrame)
                                {
                                    bullet.Add(spawnBullet());
                                    hasFired = true;
                                }
                            }
                        }
                        if (isCrouch)
                        {
                            foreach (int beatF in crouchAtkActFrames)
                            {
                                if (beatF == animFrame)
                                {
                                    bullet.Add(spawnBullet());
                                    hasFired = true;
                                }
                            }
                        }
                        // Falling faster than 1 fires on frames listed in fallAtkActFrames.
                        if (velocity.Y > 1)
                        {
                            foreach (int beatF in fallAtkActFrames)
                            {
                                if (beatF == animFrame)
                                {
                                    bullet.Add(spawnBullet());
                                    hasFired = true;
                                }
                            }
                        }

                    }
                }
                // Melee picks one attack: atk[atkNumber] by default, replaced by the crouch, fall
                // and jump attacks in that order, so the last state that applies wins; jumping
                // while also falling faster than 1 uses jumpAtk[0].
                if (!isRanged)
                {
                    // The cast requires every atk entry used by a melee character to be a
                    // MeleeAttack.
                    MeleeAttack tempMA = (MeleeAttack)this.atk[atkNumber];

                    if (isCrouch && crouchAtk != null)
                    {
                        tempMA = (MeleeAttack)crouchAtk[0];
                    }
                    if (velocity.Y > 1 && fallAtk != null && fallAtk.Count() > 0)
                        tempMA = (MeleeAttack)fallAtk[0];

                    if (isJump && jumpAtk != null && jumpAtk.Count() > 0)
                        tempMA = (MeleeAttack)jumpAtk[0];

                    // A standing attack that is not jumping or crouching and has vertical speed at
                    // most 0.2 adds xMovement to velocity.X every update toward the facing side,
                    // so the lunge keeps building until the attack ends or velocity.X is set
                    // elsewhere.
                    if (isAttack && !isJump && !isCrouch && velocity.Y <= (0.2f))
                    {
                        if (facing == 'E')
                        {
                            velocity.X += tempMA.xMovement;
                        }
                        else
                            velocity.X -= tempMA.xMovement;
                    }

                    // Entry j of actFrames pairs with imgE[j], imgW[j], xOffsets[j] and
                    // yOffsets[j]: on the listed frame, that image's rectangle is the hit area.
                    // The loop stops at the first missing image.
                    for (int j = 0; j < tempMA.actFrames.Count(); j++)
                    {
                        if (tempMA == null || tempMA.imgE[j] == null) break;
                        if (tempMA.actFrames[j] == animFrame)
                        {
                            Texture2D hbE = tempMA.imgE[j];
                            hasFired = true;
                            // Facing east, the area starts xOffsets[j] right of position.X with
                            // its top yOffsets[j] above the feet; facing west it is mirrored so
                            // its right edge sits xOffsets[j] left. At X 300 with offset 20 and a
                            // 40 pixel image, east spans 320 to 360 and west 240 to 280.
                            Rectangle sourceRect = new Rectangle((int)(position.X + tempMA.xOffsets[j]),
                                (int)(position.Y - tempMA.yOffsets[j]), hbE.Width, hbE.Height);
                            if (facing == 'W')
                            {
                                hbE = tempMA.imgW[j];
                                sourceRect = new Rectangle((int)(position.X - tempMA.xOffsets[j] - hbE.Width),
                                (int)(position.Y - tempMA.yOffsets[j]), hbE.Width, hbE.Height);
                            }

                            //players vs CPU AND allyDamage = true
                            if (teamNumber == 1 | allyDamage | gameMode == 4)
                            {
                                // Team 1 attackers, or any attacker when allyDamage is on or in
                                // game mode 4, hit the map's enemies. The condition above uses the
                                // non-short-circuit |, which evaluates every operand but gives the
                                // same result as ||.
                                foreach (Character c in map.enemy)
                                {
                                    if (sourceRect.Intersects(c.collisionRect()))
                                    {
                                        // animate clears charsHit whenever the attack frame
                                        // advances, so it only blocks repeat hits within one
                                        // frame; the target's invulTime, set by invul just below,
                                        // guards across frames.
                                        if (c != this && c.invulTime <= 0 && !tempMA.charsHit.Contains(c))
                                        {
                                            if (!c.isDead)
                                            {
                                                c.damHealth(tempMA.damage);
                                                // Enemies are pushed opposite to their own facing,
                                                // not away from the attacker.
                                                c.knockback(tempMA.knockback);
                                                c.invul(tempMA.invulDur);
                                                c.stun(tempMA.stunDur);
                                                c.OnHit(tempMA, this); OnConnect(tempMA, c);
                                                // XP is added for each enemy hit: a level 4 attacker
                                                // dealing 20 to a level 3 enemy gains (3 - 1) x 20 /
                                                // 10 = 4.
                                                gainXP(tempMA.damage, c.charLevel);
                                                tempMA.charsHit.Add(c);
                                            }
                                        }
                                    }
                                }
                            }

                            //CPU vs players OR allyDamage = true
                            if ((teamNumber != 1 || allyDamage || gameMode == 4))
                            {
                                //Hit the players that are on different team.
                                foreach (Character c in player)
                                {
                                    // Players are hit by attackers outside team 1, or by anyone
                                    // when allyDamage is on or in game mode 4; the attack's owner
                                    // is skipped.
                                    Character playerHit = c;

                                    if (playerHit != null && playerHit != tempMA.owner && playerHit.invulTime <= 0 && !tempMA.charsHit.Contains(playerHit) && !playerHit.isDead)
                                    {
                                        if (sourceRect.Intersects(playerHit.collisionRect()))
                                        {
                                            playerHit.damHealth(tempMA.damage);
                                            // Players are pushed in the attacker's facing
                                            // direction.
                                            playerHit.knockback(tempMA.knockback, facing);
                                            playerHit.invul(tempMA.invulDur);
                                            playerHit.stun(tempMA.stunDur);
                                            playerHit.OnHit(tempMA, this); OnConnect(tempMA, playerHit);

                                            // Only attackers outside team 1 earn XP from hitting
                                            // players.
                                            if (teamNumber != 1)
                                                gainXP(tempMA.damage, playerHit.charLevel);

                                            tempMA.charsHit.Add(playerHit);
                                        }
                                    }
                                }
                            }

                            //CPU/ally Vs Destructibles ALWAYS 
                            if (map.destructible.Count > 0)
                            {
                                // Destructibles are always tested, using map.destructible rather
                                // than the list passed to act; each takes one hit per frame, gated
                                // by its own invulTimer.
                                foreach (Destructible d in map.destructible)
                                {
                                    if (d.health > 0)
                                    {
                                        if (d.collisionRect().Intersects(sourceRect))
                                        {
                                            if (d.invulTimer <= 0 && !tempMA.charsHit.Contains(d))
                                            {
                                                d.damHealth(tempMA.damage);
                                                tempMA.charsHit.Add(d);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            #endregion
            #region gravity affects
            //reset jump state
            if (velocity.Y >= 0)
            {
                // Once vertical speed stops being negative the jump state ends, so isJump marks
                // only the rising part.
                this.isJump = false;
                // Drop-through stays on until fall speed passes 3, which lets the character clear
                // the passable block first.
                if (velocity.Y > 3f)
                {
                    isDropThrough = false;
                }
            }
            //apply gravity
            if (position.Y < map.BG.location.Bottom)
            {
                // Gravity adds 0.2 per update while the feet are above the background's bottom:
                // from rest, ten updates give a fall speed of 2.
                velocity.Y += 0.20f;
            }
            #endregion

            #region block/LandingView collision/movement handling
            // Everything from here to the end of act, including horizontal and vertical movement,
            // regeneration, animate and level-up, runs only when the block list is non-empty.
            if (block.Count > 0)
            {
                foreach (Block b in block)
                {
                    // Passable blocks only catch a character from above; they are ignored with
                    // noClip or while dropping through.
                    if (b.isPassable)
                    {

                        if (!noClip && !isDropThrough)
                        {
                            // Landing window: feet from 5 pixels above to 25 below the block's
                            // top, not rising, and the collision box reaching more than speed plus
                            // 1 pixels past each block edge inward, so a character barely on the
                            // edge slips off.
                            if (position.Y >= b.location().Top - 5 && position.Y < b.location().Top + 25 &&
                                                           collisionRect().Left < b.location().Right - speed - 1 && collisionRect().Right > b.location().Left + speed + 1 && !isJump)
                            {
                                land(b.location().Top);

                                currBlock = b;
                                // A block moving down carries the character down with it; land has
                                // already pinned the feet to the block's top.
                                if (b.velocity().Y > 0)
                                {
                                    position.Y += b.velocity().Y;
                                }

                                //second collision!
                                foreach (Block c in block)
                                {
                                    // Another block whose top lies from 10 pixels above to 5 below
                                    // the feet also lands the character on its own top; currBlock
                                    // stays the first block.
                                    if (c != b)
                                    {
                                        if (position.Y >= c.location().Top - 5 && position.Y < c.location().Top + 10 &&
                                                       collisionRect().Left < c.location().Right - speed - 1 && collisionRect().Right > c.location().Left + speed + 1 && !isJump)
                                        {
                                            land(c.location().Top);
                                            currBlock = b;
                                        }
                                    }
                                }

                                // Horizontal block motion carries the character along.
                                if (b.velocity().X != 0)
                                {
                                    position.X += b.velocity().X;
                                }
                            }

                            //LVC check
                            if (velocity.Y >= 0)
                            {
                                // Line check for fast falls: when the feet are above the block and
                                // velLine crosses its top 5 pixels, the character lands even
                                // though the proximity window missed.
                                if (this.position.X > b.location().Left && this.position.X < b.location().Right)
                                {
                                    if (this.position.Y < b.location().Top && velLine.Intersects(new Rectangle(b.location().X, b.location().Y, b.location().Width, 5)))
                                    {
                                        land(b.location().Top);
                                        currBlock = b;
                                    }
                                }
                            }
                        }
                    }
                    // Solid blocks handle landing, head bumps and side walls.
                    if (!b.isPassable) //This is for standing on or the block, OR hit the side of the block!
                    {
                        if (!noClip)
                        {

                            // Same landing window as passable blocks.
                            if (position.Y >= b.location().Top - 5 && position.Y < b.location().Top + 25 &&
                                                           collisionRect().Left < b.location().Right - speed - 1 && collisionRect().Right > b.location().Left + speed + 1 && !isJump)
                            {

                                if (b.velocity().Y < 0)
                                {
                                    position.Y += b.velocity().Y;
                                }

                                land(b.location().Top);
                                currBlock = b;

                                // A dead body overhanging a block edge gets a speed of 1 pixel
                                // toward the open side, so it slides off instead of resting half
                                // over the edge.
                                if (isDead)
                                {
                                    if(collisionRect().Left < b.location().Left)
                                    {
                                        velocity.X = -1;
                                    }
                                    if(collisionRect().Right > b.location().Right)
                                    {
                                        velocity.X = 1;
                                    }
                                }

                                if (b.sprite.velocity.X != 0)
                                {
                                    position.X += b.sprite.velocity.X;
                                }
                            }
                            else
                            {
                                #region bonk
                                // Head bump: the top of the box is within 25 pixels under the
                                // block's bottom and overlaps it horizontally.
                                if (collisionRect().Top <= b.location().Bottom && collisionRect().Top >= b.location().Bottom - 25 &&
                                                collisionRect().Left < b.location().Right - speed - 1 && collisionRect().Right >= b.location().Left + speed + 1)
                                {
                                    // Any upward speed is replaced with 0.2 so the character
                                    // starts falling.
                                    if (velocity.Y <= 0)
                                    {
                                        velocity.Y = 0.2f; //gravity
                                    }
                                    if (b.velocity().Y == 0)
                                    {
                                        // Under a still block the feet move to bottom plus image
                                        // height plus 1, leaving the top of the image 1 pixel
                                        // below the block.
                                        position.Y = b.location().Bottom + image.Height + 1;
                                    }
                                    // A block moving down pushes the character with it; pressing
                                    // it onto another block's top counts as a crush.
                                    if (b.velocity().Y > 0.1f)
                                    {
                                        position.Y += b.velocity().Y;
                                        foreach (Block c in block)
                                        {
                                            //second collision!
                                            if (c != b)
                                            {
                                                if (position.Y >= c.location().Top - 5 && position.Y < c.location().Top + 10 &&
                                                               collisionRect().Left < c.location().Right - speed - 1 && collisionRect().Right > c.location().Left + speed + 1 && !isJump)
                                                {
                                                    position.Y = c.location().Top;
                                                    isJump = false;
                                                    if (facing == 'E')
                                                    {
                                                        image = (Texture2D)WalkE[0];
                                                    }
                                                    if (facing == 'W')
                                                    {
                                                        image = (Texture2D)WalkW[0];
                                                    }
                                                    //crushed between two blocks
                                                    damHealth(5f);
                                                    // A crush costs 5 health and a knockback of 30
                                                    // spread as 10 steps of 3 pixels, and repeats on
                                                    // every update the squeeze lasts.
                                                    knockback(30f);
                                                }

                                            }
                                        }
                                    }
                                }
                                #endregion
                                // Side walls: the box's left edge up to 15 pixels inside the
                                // block's right edge, with the box reaching more than 11 pixels
                                // below the block's top so standing on it does not count, pushes
                                // the character out so the sprite's left edge meets the block: X
                                // becomes the right edge plus half the image width.
                                if (collisionRect().Left <= b.location().Right && collisionRect().Left > b.location().Right - 15 &&
                                    collisionRect().Top < b.location().Bottom && collisionRect().Bottom > b.location().Top + 11)
                                {
                                    position.X = b.location().Right + image.Width / 2;
                                }
                                else if (collisionRect().Right >= b.location().Left && collisionRect().Right < b.location().Left + 15 &&
                                    collisionRect().Top < b.location().Bottom && collisionRect().Bottom > b.location().Top + 11)
                                {
                                    // Mirror case: X becomes the block's left edge minus half the
                                    // image width.
                                    position.X = b.location().Left - image.Width / 2;
                                }

                                //LVC check
                                else if (velocity.Y >= 0)
                                {
                                    // The line check runs only when neither side wall applied.
                                    if (this.position.X > b.location().Left && this.position.X < b.location().Right)
                                    {
                                        if (this.position.Y < b.location().Top && velLine.Intersects(new Rectangle(b.location().X, b.location().Y, b.location().Width, 5)))
                                        {
                                            land(b.location().Top);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                #region destructibles
                // Destructibles with health left act as solid platforms, using the list passed in;
                // their landing window reaches only 10 pixels below the top.
                if (destructible.Count > 0)
                {
                    foreach (Destructible d in destructible)
                    {
                        if (d.health > 0)
                        {
                            if (position.Y >= d.location.Top - 5 && position.Y < d.location.Top + 10 &&
                                 collisionRect().Left < d.location.Right - speed - 1 && collisionRect().Right > d.location.Left + speed + 1 && !isJump)
                            {
                                land(d.location.Top);
                            }
                            else
                            {
                                if (velocity.Y >= 0)
                                {
                                    if (this.position.X > d.location.Left && this.position.X < d.location.Right)
                                    {
                                        if (this.position.Y < d.location.Top && velLine.Intersects(new Rectangle(d.location.X, d.location.Y, d.location.Width, 5)))
                                        {
                                            land(d.location.Top);
                                        }
                                    }
                                }
                                // Head bumps against a destructible apply only while rising, and
                                // zero the vertical speed.
                                if (collisionRect().Top <= d.location.Bottom && collisionRect().Top > d.location.Bottom - 10 &&
                                    collisionRect().Left < d.location.Right - speed - 1 && collisionRect().Right > d.location.Left + speed + 1 && velocity.Y < 0)
                                {
                                    velocity.Y = 0;
                                    // Feet go below the destructible's bottom by the standing
                                    // frame height plus jumpYOffset.
                                    position.Y = d.location.Bottom + ((Texture2D)WalkE[0]).Height + jumpYOffset;
                                }
                                else if (collisionRect().Left <= d.location.Right && collisionRect().Left > d.location.Right - 10 &&
                                    collisionRect().Top < d.location.Bottom && collisionRect().Bottom > d.location.Top)
                                {
                                    // Side pushes use a 10 pixel window and the same half-width
                                    // placement as blocks.
                                    position.X = d.location.Right + image.Width / 2;
                                }
                                else if (collisionRect().Right >= d.location.Left && collisionRect().Right < d.location.Left + 10 &&
                                    collisionRect().Top < d.location.Bottom && collisionRect().Bottom > d.location.Top)
                                {
                                    position.X = d.location.Left - image.Width / 2;
                                }
                            }
                        }
                    }
                }
                #endregion

                #region misc. gravity stuffs
                //catch characters that fall below the map
                if (position.Y >= map.BG.location.Bottom + 25)
                {
                    // A character more than 25 pixels below the background's bottom is caught
                    // outside game mode 4 and pinned at map.Height plus 100.
                    if (gameMode != 4)
                    {
                        land(map.Height + 100);
                    }
                }
                if (gameMode == 4)
                {
                    // In game mode 4, falling more than 2000 below map.Height deals 1000 damage
                    // and holds the character there.
                    if (position.Y > map.Height + 2000)
                    {
                        damHealth(1000f);
                        position.Y = map.Height + 2000;
                    }
                    // Also in mode 4, being partly outside the background while lower than its top
                    // by an image height costs 5 health per update.
                    if (!map.BG.location.Contains(collisionRect()) && position.Y > map.BG.location.Top + image.Height)
                    {
                        damHealth(5f);
                    }
                }
                #endregion

                // Together with the branch below, horizontal movement is skipped only when
                // crouching, or when not attacking while knockbackInc is above 1. The xMovement
                // lookup runs only while attacking, because && stops at the first false operand.
                if (!isCrouch && (!isAttack || this.atk[this.atkNumber].xMovement != 0) && knockbackInc <= 1)
                {
                    position.X += velocity.X;
                }
                //ATTACK OVERRIDE
                else if(isAttack && !isCrouch)
                {
                    // While attacking and not crouching, this adds velocity when the previous
                    // condition did not, so the character moves once its velocity this update.
                    position.X += velocity.X;
                }

                if (!isDead)
                {
                    // Regeneration goes through the damage methods with negated values, so it is
                    // clamped at the maximum like any heal.
                    damMana(-manaRegen);
                    damHealth(-healthRegen);
                }

                // Vertical movement comes after collisions, so a landing earlier in this update
                // leaves velocity.Y at 0 and the feet on the block's top.
                position.Y += velocity.Y;
                // animate runs once per update, after all state changes, so the frame matches this
                // update's flags.
                animate();

                if (isDead)
                {
                    activeCombo.Clear();
                    comboTimer.Clear();
                    // A dead character halves its horizontal speed every update: 6, 3, 1.5 and so
                    // on.
                    velocity.X /= 2;
                }

                // At most one level is gained per update and leftover XP is dropped: 130 of 100 XP
                // gives level 2 with 0 of 200.
                if(xpEarned >= xpNeeded)
                {
                    levelUp();
                }
            }
            #endregion
        }

        /// <summary>
        /// Raises the character's level and refills health and mana!
        /// </summary>
        public virtual void levelUp()
        {
            // Incremented first so setNextXP computes the threshold from the new level: going from
            // 2 to 3 needs 300 XP.
            this.charLevel++;
            setNextXP();
            maxHealth += hpGainPerLevel;
            maxMana += mpGainPerLevel;
            // Health and mana are refilled to the raised maximums.
            health = maxHealth;
            mana = maxMana;
        }

        /// <summary>
        /// Resets the earned XP and sets the XP needed for the next level!
        /// </summary>
        public void setNextXP()
        {
            // Earned XP always restarts at zero, and the requirement is 100 per level, so level 5
            // needs 500.
            xpEarned = 0;
            xpNeeded = charLevel * 100;
        }

        /// <summary>
        /// Adds XP for damage dealt to a target...targetLevel is the level of the target that was hit.
        /// The higher the character's own level, the less XP it earns!
        /// </summary>
        /// <param name="inputValue"></param>
        /// <param name="targetLevel"></param>
        public void gainXP(float inputValue, float targetLevel)
        {
            // No XP when the target's level is below a quarter of this character's: a level 12
            // attacker gets nothing from targets below level 3, and exactly zero from level 3.
            if (targetLevel - this.charLevel / 4f < 0)
            {
                return;
            }
            // Gain is (targetLevel - charLevel / 4) x damage / 10; a level 4 attacker hitting a
            // level 3 target for 20 gets (3 - 1) x 20 / 10 = 4.
            xpEarned += ((targetLevel - (charLevel / 4f)) * inputValue / 10);
        }

        /// <summary>
        /// Raises the level one step at a time until it matches; a lower value changes nothing.
        /// From 1 to 3 there are two levelUp calls, each adding hpGainPerLevel and mpGainPerLevel
        /// and refilling health and mana, and XP ends at zero.
        /// </summary>
        public void setLevel(int level)
        {
            while(charLevel < level)
            {
                levelUp();
                // levelUp already calls setNextXP, so this repeat gives the same values.
                setNextXP();
            }
        }

        public void setColor(Color color)
        {
            // draw multiplies this tint into the sprite, and isFlicker scales the same color.
            this.tintColor = color;
        } //give the player/enemy a color glow!




        /// <summary>
        /// Adds a spawned bullet to the list of bullets in play!
        /// </summary>
        /// <param name="atk"></param>
        /// <param name="bullet"></param>
        public void fireBullet(RAttack atk, ArrayList bullet)
        {
            // Appends to the same bullet list act and the ranged abilities add to.
            bullet.Add(atk);
        }

        /// <summary>
        /// Used Primarily for Bullet Spawning!  
        /// </summary>
        /// <returns></returns>
        public RAttack spawnBullet()
        {
            // Picks offsets by state, later checks overriding earlier ones: falling faster than 1
            // beats jumping, which beats crouching, which beats standing. Facing west negates the
            // X offset so the shot starts on the other side.
            int xOffset = xBulletOffset;

            if (!isCrouch && !isJump && !(velocity.Y > 1))
            {
                if (facing == 'E') xOffset = xBulletOffset;
                if (facing == 'W') xOffset = -xBulletOffset;
            }
            if (isCrouch)
            {
                if (facing == 'E') xOffset = crouchXBulletOffset;
                if (facing == 'W') xOffset = -crouchXBulletOffset;
            }

            if (isJump)
            {
                if (facing == 'E') xOffset = jumpXBuletOffset;
                if (facing == 'W') xOffset = -jumpXBuletOffset;
            }

            if (velocity.Y > 1)
            {
                if (facing == 'E') xOffset = fallXBulletOffset;
                if (facing == 'W') xOffset = -fallXBulletOffset;
            }


            // The Y offset is subtracted from the feet, so it is a height above them; the same
            // falling, jumping, crouching, standing precedence applies.
            int yOffset = yBulletOffset;
            if (!isCrouch && !isJump)
            {
                yOffset = yBulletOffset;
            }
            if (isCrouch)
            {
                yOffset = crouchYBulletOffset;
            }

            if (isJump)
            {
                yOffset = jumpYBulletOffset;
            }
            if (velocity.Y > 1)
            {
                yOffset = fallYBulletOffset;
            }

            // The angle checks jumping before falling, so a shot while both jumping and falling
            // uses the fall offsets but jumpFireAngle. West mirrors the angle across the vertical:
            // 30 degrees east becomes 180 - 30 = 150 degrees.
            if (!isJump && !(velocity.Y > 1))
            {
                if (facing == 'E')
                {
                    // Each shot clones atk[0], so a ranged character's first attack must be an
                    // RAttack; the file constructor builds every attack that way when isRanged is
                    // set.
                    return ((RAttack)atk[0]).clone(position.X + xOffset, position.Y - yOffset, MathHelper.ToRadians(fireAngle), this);
                }
                else
                {
                    return ((RAttack)atk[0]).clone(position.X + xOffset, position.Y - yOffset, MathHelper.ToRadians(180) - MathHelper.ToRadians(fireAngle), this);
                }
            }
            else
            {
                if (isJump)
                {
                    if (facing == 'E')
                    {
                        return ((RAttack)atk[0]).clone(position.X + xOffset, position.Y - yOffset, MathHelper.ToRadians(jumpFireAngle), this);
                    }
                    else
                    {
                        return ((RAttack)atk[0]).clone(position.X + xOffset, position.Y - yOffset, MathHelper.ToRadians(180) - MathHelper.ToRadians(jumpFireAngle), this);
                    }
                }
                else
                {
                    if (facing == 'E')
                    {
                        return ((RAttack)atk[0]).clone(position.X + xOffset, position.Y - yOffset, MathHelper.ToRadians(fallFireAngle), this);
                    }
                    else
                    {
                        return ((RAttack)atk[0]).clone(position.X + xOffset, position.Y - yOffset, MathHelper.ToRadians(180) - MathHelper.ToRadians(fallFireAngle), this);
                    }
                }
            }
        }

#region AI behavior

        /// <summary>
        /// This is the Character's CPU Brain that controls their decision making...
        /// </summary>
        /// <param name="player"></param>
        /// <param name="map"></param>
        /// <param name="block"></param>
        /// <param name="destructible"></param>
        /// <param name="hazard"></param>
        public virtual void AI(Character[] player, Map map, List<Block> block, ArrayList destructible, ArrayList hazard)
        {
            // A defeated character outside team 1 waits deadTime updates, then toggles isFlicker
            // every 5 updates.
            if (health <= 0 && teamNumber != 1)
            {
                deadTime--;
                if (deadTime <= 0)
                {
                    flickerDelay--;
                    if (flickerDelay <= 0)
                    {
                        flickerDelay = 5;
                        isFlicker = !isFlicker;
                    }
                }
            }

            // Stunned characters stop and do nothing else this update, before the death check.
            if (stunTime > 0) //stunned - do nothing, get to the end of the method
            {
                this.velocity.X = 0;
                return;
            }
            
            // maxHealth / 100 is integer division: with 255 the threshold is 2, so 2 or less
            // counts as dead here, while act waits for 0.
            if(health <= maxHealth/100)
            {
                this.isDead = true;
            }
            // Past this point the character is alive and unstunned; the target list is rebuilt and
            // the nearest target chosen on every call.
            if (isDead) return;
            //populate a list with visible players
            buildTargetList(player, map);

            //if no visible targets are present, chose the closest.  Might be boring otherwise.
            pickTarget();

            //if there are no targets, stop.
            if (targets.Count == 0)
            {
                // No target means standing still; currTarget may still hold an earlier pick but is
                // not read in this branch.
                velocity.X = 0;
            }
            else
            {
                // Face the target; equal X keeps the current facing.
                if (currTarget.position.X < position.X) facing = 'W';
                if (currTarget.position.X > position.X) facing = 'E';

                #region hazard behavior
                // Hazard escape runs before chasing: standing in any hazard sends the character
                // toward the nearest block whose top is above its feet by less than 175 pixels,
                // then jumps.
                if (hazard.Count > 0)
                {
                    foreach (Hazard h in hazard)
                    {
                        // A fresh copy of the block list for each hazard, holding the same blocks.
                        List<Block> modBlocks = new List<Block>();
                        if (block.Count > 0)
                        {
                            foreach (Block b in block)
                            {
                                modBlocks.Add(b);
                            }
                        }

                        if (h.collisionRect().Intersects(this.collisionRect()))
                        {
                            if (modBlocks.Count > 0)
                            {
                                //get the closeset surface to the left or right of you!
                                float distance = 9999.99f;
                                Block modB = null;
                                foreach (Block b in modBlocks)
                                {
                                    // Distance is the horizontal gap to the block's nearest edge,
                                    // or 0 when the block spans position.X.
                                    float modDist = 0;

                                    if (b.location().Left > position.X)
                                    {
                                        if (b.location().Top < position.Y && position.Y - b.location().Top < 175)
                                        {
                                            modDist = b.location().Left - position.X;
                                        }
                                    }
                                    if (b.location().Right < position.X)
                                    {
                                        if (b.location().Top < position.Y && position.Y - b.location().Top < 175)
                                        {
                                            modDist = position.X - b.location().Right;
                                        }
                                    }

                                    if (b.location().Right > position.X && b.location().Left < position.X)
                                    {
                                        if (b.location().Top < position.Y && position.Y - b.location().Top < 175)
                                        {
                                            modDist = 0;
                                        }
                                    }

                                    if (modDist < distance)
                                    {
                                        // Only blocks whose top is above the feet by less than 175
                                        // pixels count; the smallest gap wins, the first one on
                                        // ties.
                                        if (b.location().Top < position.Y && position.Y - b.location().Top < 175)
                                        {
                                            distance = modDist;
                                            modB = b;
                                        }
                                    }
                                }

                                if (modB != null)
                                {
                                    if (modB.location().Left > position.X)
                                    {
                                        facing = 'E';
                                        velocity.X = this.speed;
                                    }
                                    if (modB.location().Right < position.X)
                                    {
                                        facing = 'W';
                                        velocity.X = -this.speed;
                                    }

                                    // Already under the chosen block, the character runs out the
                                    // nearer side of the hazard: a hazard spanning 100 to 300 with
                                    // X at 150 is 50 from the left and 150 from the right, so it
                                    // goes west.
                                    if (modB.location().Right > position.X && modB.location().Left < position.X)
                                    {
                                        //which is closer, the left side of the hazard or the right side???
                                        if (position.X - h.location.Left < h.location.Right - position.X) //you're closer to the left side
                                        {
                                            facing = 'W';
                                            velocity.X = -this.speed;
                                        }
                                        else
                                        {
                                            facing = 'E';
                                            velocity.X = this.speed;
                                        }
                                    }

                                    // Every chosen block already has its top above the feet, so
                                    // this test always holds and jump is requested whenever a
                                    // block was found.
                                    if (modB.location().Top <= position.Y + 5)
                                    {
                                        jump();
                                    }
                                }
                            }

                            // After the first overlapping hazard the method returns, skipping the
                            // chase and the attack for this update.
                            return;
                        }
                    }
                }
                #endregion

                // Chase, then attack once the X distance is within range.
                moveToTarget();

                if (targetInRange()) //STOP IF YOU REACH THE TARGET's X COORDINATE
                    attack();
            }
        }

        /// <summary>
        /// the overall AI for each unit is hardcode by default...
        /// </summary>
        public virtual void moveToTarget()
        {
            // Y grows downward, so this jumps when the target's box bottom is higher than the
            // firing height: with feet at 500 and yBulletOffset 30, a target whose bottom is above
            // 470 triggers it. jump ignores the request unless landed or able to double jump.
            if (currTarget.collisionRect().Bottom < position.Y - yBulletOffset) //JUMP IF YOU ARE BELOW THE TARGET
            {
                jump();
            }

            if (targetInRange())
            {
                // In range the character stops; out of range it stands up and runs at full speed
                // toward the target's X.
                velocity.X = 0;
            }

            if (!targetInRange())
            {
                isCrouch = false;
                if (currTarget.position.X > position.X)
                {
                    velocity.X = speed;
                }
                if (currTarget.position.X < position.X)
                {
                    velocity.X = -speed;
                }
            }

            //CROUCH ON TARGETS BELOW, AND DROP FROM HIGHER PLATFORMS
            if (targetInRange())
            {
                // For a target whose box top is lower than the firing height, drop through the
                // current block if it allows that, otherwise crouch.
                if (currTarget.collisionRect().Top > position.Y - yBulletOffset)
                {
                    if (canDropThrough()) { dropthrough(); }
                    else
                    {
                        isCrouch = true;
                    }
                }
                else
                {
                    isCrouch = false;
                }
            }
        }

        /// <summary>
        /// How closs is the target on the X axis!
        /// </summary>
        /// <returns></returns>
        public float xDistanceToTarget()
        {
            // Only the horizontal gap counts; height difference is ignored.
            float returnValue = 0;
            returnValue = Math.Abs(position.X - currTarget.position.X);
            return returnValue;
        }
        /// <summary>
        /// Is your target close enough to attack?
        /// </summary>
        /// <returns></returns>
        public virtual bool targetInRange() //in range is determined on the X plane
        {
            // With range 500, a target 500 away on X counts as in range and one 501 away does not.
            if (xDistanceToTarget() <= range)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reset, UPDATE THE TARGET LIST!  never know when something important will pop up, so its a constancy must thing...plus the AI Knows
        /// It Only Stops for a short time.
        /// </summary>
        /// <param name="playerList"></param>
        /// <param name="map"></param>
        public void buildTargetList(Character[] playerList, Map map)
        {
             // Players are added whatever their team, as long as they are non-null, alive and
             // targetable; map enemies must also be on another team.
             livePlayerCount = 0;
            //build a list of VISIBLE targets
            targets.Clear();
            // TrimToSize after Clear only shrinks the list's capacity.
            targets.TrimToSize();
            foreach (Character c in playerList)
            {
                if(c != null)
                if (!c.isDead && c.isTargetable)
                {
                    livePlayerCount++;
                    targets.Add(c);
                }
            }

            foreach(Character c in map.enemy)
            {
                if(!c.isDead && c.isTargetable && c.teamNumber != this.teamNumber)
                {
                    targets.Add(c);
                }
            }
        }

        /// <summary>
        /// THE CPU Selects the Shortest distance on the X axis, without any borders, shields, or anything...effectively
        /// X-Ray, Througout the Whole world!
        /// </summary>
        public virtual void pickTarget()
        {
            // Starting from 9999.99, only strictly closer targets replace the pick, so ties keep
            // the earlier entry and players come before enemies. If no target is nearer than
            // 9999.99 on X, currTarget keeps its previous value.
            float dist = 9999.99f;
            //if there are targets, find the closest one
            if (targets.Count > 0)
            {
                float distance = 0;
                foreach (Character p in targets)
                {
                    if (p != null)
                    {
                        distance = 0;
                        distance = Math.Abs(position.X - p.position.X);
                        if (distance < dist)
                        {
                            currTarget = p;
                            dist = distance;
                        }
                    }
                }
            }
        }

        public float getDirectDistanceToPoint(Vector2 point)
        {
            // Straight-line distance from the feet: a point 3 across and 4 down is 5 away.
            float returnValue = 0;
            float distX = Math.Abs(position.X - point.X);
            float distY = Math.Abs(position.Y - point.Y);
            returnValue = (float)Math.Sqrt(((distX * distX) + (distY * distY)));
            return returnValue;
        }

#endregion
#region animate
        /// <summary>
        /// This is a Long wordy Method who's function is to update the animation frames shown to the player EVERY DRAW CALL
        /// </summary>
        public virtual void animate()
        {
            //stun animation
            if (stunTime > 0)
            {
                // Picks one animation per call in priority order: stun, revive, death, active
                // ability, idle, knockback, standing attack, fall attack, jump attack, crouch
                // attack, crouch, peak, jump, fall, walk attack, walk, each earlier branch
                // returning once it sets image. Stun advances every 8 updates and holds the last
                // frame; StunE and StunW are not loaded by the file constructor, so they must be
                // assigned before a character is stunned.
                animTimer--;
                if (animTimer <= 0)
                {
                    if (animFrame < StunE.Count()) //to end of cycle...
                    {
                        animTimer = 8;
                        animFrame++;
                    }
                }
                // Entering stun from a longer animation can leave animFrame past the stun frames,
                // so it is reset to 1.
                if (animFrame > StunE.Count())
                {
                    animFrame = 1;
                }

                if (facing == 'E')
                {
                    image = StunE[animFrame - 1];
                }
                if (facing == 'W')
                {
                    image = StunW[animFrame - 1];
                }
                return;
            }

            //death animation
            if (isDead && this.health >= this.maxHealth / 10f)
            {
                // Dead with health back to at least a tenth of the maximum (25.5 of 255): at
                // animFrame 1 the character revives, with isDead cleared and its feet pinned at
                // the current height; at any later frame the current death frame is shown and
                // held.
                animTimer--;
                if (animFrame <= 1)
                {
                    animFrame = 1;
                    isDead = false;
                    land(position.Y);
                }

                if (facing == 'E')
                {
                    image = (Texture2D)DeathE[animFrame - 1];
                }
                if (facing == 'W')
                {
                    image = (Texture2D)DeathW[animFrame - 1];
                }
                return;
            }

            // Death playback for health at or below maxHealth / 100 (2 of 255) shows one frame per
            // deathFrameRate updates and stops on the last. A dead character with health between
            // the two thresholds, such as 10 of 255, matches neither branch and falls through to
            // the animations below.
            if (isDead && this.health <= this.maxHealth/100)
            {
                animTimer--;
                if (animTimer <= 0)
                {
                    if (animFrame < DeathE.Count) //to end of cycle...
                    {
                        animTimer = this.deathFrameRate;
                        animFrame++;
                    }
                }
                if (animFrame > DeathE.Count)
                {
                    animFrame = DeathE.Count;
                }

                if (facing == 'E')
                {
                    image = (Texture2D)DeathE[animFrame - 1];
                }
                if (facing == 'W')
                {
                    image = (Texture2D)DeathW[animFrame - 1];
                }
                return;
            }

            //act animations

            if (activeCombo.Count > 0)
            {
                // For each active combo number the default, secondary and combo lists are searched
                // in that order; the first animated ability with frames sets the image and ends
                // the call. Here animTimer counts up to the ability's frameRate and resets to 0,
                // unlike the countdown timers elsewhere.
                foreach (int num in activeCombo)
                {
                    if (defaultAction != null)
                        if (defaultAction.Count() > 0)
                        {
                            foreach (Ability a in defaultAction)
                            {
                                Ability someAct = a;
                                if (someAct.comboNumber == num && someAct.isAnim)
                                {
                                    if (someAct.animE.Count() > 0)
                                    {
                                        animTimer++;
                                        if (animTimer >= someAct.frameRate)
                                        {
                                            animTimer = 0;
                                            animFrame++;
                                            // Clearing hasFired on each new frame lets a ranged
                                            // ability fire again on its next listed frame.
                                            hasFired = false;
                                        }

                                        // Ability animations loop back to frame 1 for as long as
                                        // the ability stays active.
                                        if (animFrame > someAct.animE.Count())//anim cycle
                                        {
                                            animFrame = 1;
                                        }

                                        if (facing == 'E')
                                        {
                                            image = someAct.animE[animFrame - 1];
                                        }
                                        if (facing == 'W')
                                        {
                                            image = someAct.animW[animFrame - 1];
                                        }
                                        return;
                                    }

                                }
                            }
                        }

                    if (secondaryAction != null)
                        if (secondaryAction.Count() > 0)
                        {
                            foreach (Ability a in secondaryAction)
                            {
                                Ability someAct = a;
                                    if (someAct.comboNumber == num && someAct.isAnim)
                                    {
                                        if (someAct.animE.Count() > 0)
                                        {
                                            animTimer++;
                                            if (animTimer >= someAct.frameRate)
                                            {
                                                animTimer = 0;
                                                animFrame++;
                                                hasFired = false;
                                            }

                                            if (animFrame > someAct.animE.Count())//anim cycle
                                            {
                                                animFrame = 1;
                                            }

                                            if (facing == 'E')
                                            {
                                                image = someAct.animE[animFrame - 1];
                                            }
                                            if (facing == 'W')
                                            {
                                                image = someAct.animW[animFrame - 1];
                                            }
                                            return;
                                        }

                                    }
                            }
                        }



                    // Combo abilities are checked last, so a default or secondary ability with the
                    // same number and frames sets the image instead.
                    Ability act;
                    if (combo.Count() > 0)
                    {
                        foreach (Ability a in combo)
                        {
                            act = a;
                            if (act.comboNumber == num)
                            {
                                if (act.isAnim)
                                {
                                    if (act.animE.Count() > 0)
                                    {
                                        animTimer++;
                                        if (animTimer >= act.frameRate)
                                        {
                                            animTimer = 0;
                                            animFrame++;
                                            hasFired = false;
                                        }

                                        if (animFrame > act.animE.Count())//anim cycle
                                        {
                                            animFrame = 1;
                                        }

                                        if (facing == 'E')
                                        {
                                            image = act.animE[animFrame - 1];
                                        }
                                        if (facing == 'W')
                                        {
                                            image = act.animW[animFrame - 1];
                                        }
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }


            //idle animation!
            if (velocity.X == 0 && velocity.Y == 0 && !isDead && !isAttack && !isCrouch && stunTime <= 0)
            {
                // idleTime counts updates spent fully still, not attacking, crouching or stunned;
                // after 5 of them atkNumber returns to 0, so the next attack restarts the chain
                // from the first attack.
                idleTime++;
                if (idleTime >= 5)
                {
                    atkNumber = 0;
                }
            }
            else
            {
                idleTime = 0;
            }

            // Past idlePoint updates (500 by default) the idle loop plays, each frame held
            // idleFrameRate updates.
            if (idleTime > idlePoint)
            {
                animTimer--;
                if (animTimer <= 0)
                {
                    animTimer = idleFrameRate;
                    animFrame++;
                }
                if (animFrame > IdleE.Count) //to end of cycle...
                {
                    animFrame = 1;
                }
                if (facing == 'E')
                {
                    image = (Texture2D)IdleE[animFrame - 1];
                }
                if (facing == 'W')
                {
                    image = (Texture2D)IdleW[animFrame - 1];
                }
                return;
            }

            //knockback
            if (knockbackInc == 0)
            {
                // knockbackInc reaches 0 when act takes the last step; setting -1 makes this reset
                // to the standing frame happen once.
                knockbackInc = -1;
                if (facing == 'E')
                {
                    image = (Texture2D)WalkE[0];
                }
                if (facing == 'W')
                {
                    image = (Texture2D)WalkW[0];
                }
            }
            // During knockback the recoil frames loop, each held knockbackFrameRate updates.
            if (knockbackInc > 0)
            {
                animTimer--;
                if (animTimer <= 0)
                {
                    animTimer = knockbackFrameRate;
                    animFrame++;
                }
                if (animFrame > RecoilE.Count)
                {
                    animFrame = 1;
                }
                if (facing == 'E')
                {
                    image = (Texture2D)RecoilE[animFrame - 1];
                }
                if (facing == 'W')
                {
                    image = (Texture2D)RecoilW[animFrame - 1];
                }
                return;
            }

            //attack!
            if (isAttack && !isCrouch && !isJump && !(velocity.Y > 1) && velocity.X == 0)
            {
                // Standing attack: each frame lasts atkFrameRate[atkNumber] updates, and for melee
                // characters each advance clears every attack's charsHit so targets can be hit
                // again on the new frame; the foreach casts every atk entry to MeleeAttack.
                animTimer--;
                if (animTimer <= 0)
                {
                    animTimer = atkFrameRate[atkNumber];
                    animFrame++;
                    hasFired = false;
                    if (!(isRanged))
                    {
                        if (atk.Count() > 0)
                            foreach (MeleeAttack ating in atk)
                            {
                                MeleeAttack someAtk = ating;
                                someAtk.charsHit.Clear();
                            }
                    }

                }
                // Past the last frame the chain moves to the next attack and wraps: with 3 attacks
                // atkNumber goes 0, 1, 2, 0. The attack ends and image keeps the last frame for
                // this update.
                if (animFrame > AtkE[atkNumber].Count()) //to end of cycle...
                {
                    animFrame = 1;
                    atkNumber++;
                    if (atkNumber >= atk.Count())
                    {
                        atkNumber = 0;
                    }
                    isAttack = false;
                    return;
                }
                if (facing == 'E')
                {
                    image = AtkE[atkNumber][animFrame - 1];
                }
                if (facing == 'W')
                {
                    image = AtkW[atkNumber][animFrame - 1];
                }
                return;
            }

            //fall atk animation
            if (isAttack && velocity.Y > 1)
            {
                // The fall attack uses the first attack's frame rate and ends once FallAttackE's
                // frames run out.
                animTimer--;
                if (animTimer <= 0)
                {
                    if (!isRanged)
                    {
                        if (fallAtk != null)
                            if (fallAtk.Count() > 0)
                            {
                                foreach (MeleeAttack ownage in fallAtk)
                                {
                                    MeleeAttack someAtk = ownage;
                                    someAtk.charsHit.Clear();
                                }
                            }
                    }


                    animTimer = atkFrameRate[0];
                    animFrame++;
                    hasFired = false;
                }
                if (animFrame > FallAttackE.Count) //to end of cycle...
                {
                    animFrame = 1;
                    isAttack = false;
                    return;
                }
                if (facing == 'E')
                {
                    image = (Texture2D)FallAttackE[animFrame - 1];
                }
                if (facing == 'W')
                {
                    image = (Texture2D)FallAttackW[animFrame - 1];
                }
                return;
            }

            //jump atk animation
            if (isAttack && isJump)
            {
                // The jump attack follows the same timing rules as the fall attack.
                animTimer--;
                if (animTimer <= 0)
                {
                    if (!isRanged)
                    {
                        if (jumpAtk != null)
                            if (jumpAtk.Count() > 0)
                            {
                                foreach (MeleeAttack ownage in jumpAtk)
                                {
                                    MeleeAttack someAtk = ownage;
                                    someAtk.charsHit.Clear();
                                }
                            }
                    }
                    animTimer = atkFrameRate[0];
                    animFrame++;
                    hasFired = false;
                }
                if (animFrame > JumpAtkE.Count) //to end of cycle...
                {
                    animFrame = 1;
                    isAttack = false;
                    return;
                }
                if (facing == 'E')
                {
                    image = (Texture2D)JumpAtkE[animFrame - 1];
                }
                if (facing == 'W')
                {
                    image = (Texture2D)JumpAtkW[animFrame - 1];
                }
                return;
            }
            //crouchatk animation
            if (isAttack && isCrouch)
            {
                // Crouch attack; for melee characters crouchAtk must be assigned here, since its
                // Count is read without a null check.
                animTimer--;
                if (animTimer <= 0)
                {
                    animTimer = atkFrameRate[0];
                    animFrame++;
                    hasFired = false;
                    if (!isRanged)
                    {
                        if (crouchAtk.Count() > 0)
                            foreach (MeleeAttack ownage in crouchAtk)
                            {
                                MeleeAttack someAtk = ownage;
                                someAtk.charsHit.Clear();
                            }
                    }

                }
                if (animFrame > CrouchAtkE.Count) //to end of cycle...
                {
                    animFrame = 1;
                    isAttack = false;
                    return;
                }
                if (facing == 'E')
                {
                    image = (Texture2D)CrouchAtkE[animFrame - 1];
                }
                if (facing == 'W')
                {
                    image = (Texture2D)CrouchAtkW[animFrame - 1];
                }
                return;
            }
            //crouch
            if (isCrouch && !isJump)
            {
                // Crouching shows a single still frame.
                if (facing == 'E')
                {
                    image = crouchE;
                }
                if (facing == 'W')
                {
                    image = crouchW;
                }
                return;
            }
            //jump
            if (isJump && velocity.Y < 1 && velocity.Y > -1)
            {
                // Near the top of a jump, with vertical speed between -1 and 1, the peak frame
                // shows and animFrame resets to 1.
                animFrame = 1;
                if (facing == 'E')
                {
                    image = peakE;
                }
                if (facing == 'W')
                {
                    image = peakW;
                }
                return;
            }
            // Otherwise, while still flagged as jumping, the single jump frame shows.
            if (isJump)
            {
                if (facing == 'E')
                {
                    image = jumpE;
                }
                if (facing == 'W')
                {
                    image = jumpW;
                }
                return;
            }
            //fall
            if (velocity.Y > 1)
            {
                // This is the only place in animate that clears isLanded; a character that walks
                // off an edge stays marked landed until its fall speed passes 1 and this branch
                // runs.
                isLanded = false;
                animTimer--;
                if (animTimer <= 0)
                {
                    animTimer = frameRate;
                    animFrame++;
                }
                // On wrapping back to frame 1 the call returns without changing image, so the
                // previous frame shows for one more update.
                if (animFrame > fallE.Count) //to end of cycle...
                {
                    animFrame = 1;
                    return;
                }
                if (facing == 'E')
                {
                    image = (Texture2D)fallE[animFrame - 1];
                }
                if (facing == 'W')
                {
                    image = (Texture2D)fallW[animFrame - 1];
                }
                return;
            }
            //walk
                #region walk attack
                //modified walk attack
                if (isAttack && velocity.X != 0 && WalkAtkE != null && WalkAtkE.Count() > 0)
                {
                    // Walk attack needs WalkAtkE frames, which the file constructor does not load;
                    // passing the last frame ends the attack, and the first frame is still drawn
                    // this update.
                    animTimer--;
                    if (animTimer <= 0)
                    {
                        animTimer = atkFrameRate[walkAtkNumber];
                        animFrame++; 
                        hasFired = false;
                        if (!(isRanged))
                        {
                            if (atk.Count() > 0)
                                foreach (Attack ating in atk)
                                {
                                    MeleeAttack someAtk = (MeleeAttack)ating;
                                    someAtk.charsHit.Clear();
                                }
                        }
                    }
                    if (WalkAtkE != null)
                    if (animFrame > WalkAtkE[walkAtkNumber].Count()) //to end of cycle...
                    {
                        animFrame = 1;
                        isAttack = false;
                    }
                    if (facing == 'E')
                    {
                        image = WalkAtkE[walkAtkNumber][animFrame - 1];
                    }
                    if (facing == 'W')
                    {
                        image = WalkAtkW[walkAtkNumber][animFrame - 1];
                    }
                    return;
                }

                #endregion

            // The walk timer counts only while moving horizontally, so a character standing still
            // holds its current walk frame.
            if (velocity.X != 0) animTimer--;

            if (animTimer <= 0)
            {
                animTimer = frameRate;
                animFrame++;
            }
            if (animFrame > WalkE.Count) //to end of cycle...
            {
                animFrame = 1;
            }
            if (facing == 'E')
            {
                image = (Texture2D)WalkE[animFrame - 1];
            }
            else if (facing == 'W')
            {
                // Facing west re-checks against WalkW's own count before indexing.
                if (animFrame > WalkW.Count) //to end of cycle...
                {
                    animFrame = 1;
                }
                image = (Texture2D)WalkW[animFrame - 1];
            }
            else
            {
            }
        }
#endregion
#region rectangles

        /// <summary>
        /// The Character's landing Landpad position based on gravity!
        /// </summary>
        /// <returns></returns>
        public Rectangle LandingRect()
        {
            // A strip directly under the collision box as tall as the current fall speed,
            // truncated: velocity.Y 4.6 gives 4 pixels; while rising the height is negative.
            Rectangle returnRect = Rectangle.Empty;
            returnRect.X = collisionRect().X;
            returnRect.Y = collisionRect().Bottom;
            returnRect.Width = collisionRect().Width;
            returnRect.Height = (int)velocity.Y;
            return returnRect;
        }
        /// <summary>
        /// The Default Location of the character...the Orgin of the Class!
        /// </summary>
        /// <returns></returns>
        public Rectangle location()
        {
            // position is the sprite's bottom centre: a 64 by 80 image at 200, 400 gives a
            // rectangle at 168, 320 sized 64 by 80.
            Rectangle returnRect = new Rectangle((int)position.X - image.Width / 2, (int)position.Y - image.Height, image.Width, image.Height);
            return returnRect;

        }


        /// <summary>
        /// Special Modification to the collision rect per animation frame, so it could have a different form/properties for each animation!  
        /// </summary>
        /// <returns></returns>
        public Rectangle collisionRect()
        {

            // Width always comes from the standing frame WalkE[0], so the box does not widen with
            // wider attack frames; height comes from the current image, except while jumping, when
            // the standing frame's height is used.
            if (image == null) image = (Texture2D)WalkE[0];

            // While jumping the box is raised and shortened by jumpYOffset.
            int jumpOffsetClip = 0;
            if (isJump)
            {
                jumpOffsetClip = jumpYOffset;
            }


            int topYclip = 0;
            int botYclip = 0;
            int rightXclip = 0;
            int leftXclip = 0;

            // Adjustments are indexed by atkNumber, then animFrame - 1, each holding top, right,
            // bottom and left insets at indexes 0 to 3; they apply only while attacking and only
            // to the east-facing box.
            if (attackHitboxAdjustments != null && isAttack)
            {
                topYclip = attackHitboxAdjustments[atkNumber][animFrame - 1][0];
                botYclip = attackHitboxAdjustments[atkNumber][animFrame - 1][2];
                rightXclip = attackHitboxAdjustments[atkNumber][animFrame - 1][1];
                leftXclip = attackHitboxAdjustments[atkNumber][animFrame - 1][3];
            }

            // Example facing east, not jumping: a 64 by 80 standing frame at 200, 400 with left
            // clip 10, right 12, top 8 and bottom 0 gives X 178, Y 328, width 42 and height 72, so
            // the bottom meets the feet.
            if (facing == 'E')
            {
                if (isJump)
                    return new Rectangle((int)position.X - ((Texture2D)WalkE[0]).Width / 2 + leftCollisionClip + leftXclip, (int)position.Y - image.Height - jumpOffsetClip + topCollisionClip + topYclip, ((Texture2D)WalkE[0]).Width - leftCollisionClip - rightCollisionClip - leftXclip - rightXclip, ((Texture2D)WalkE[0]).Height - topCollisionClip - bottomCollisionClip - jumpOffsetClip - botYclip - topYclip);

                else return new Rectangle((int)position.X - ((Texture2D)WalkE[0]).Width / 2 + leftCollisionClip + leftXclip, (int)position.Y - image.Height - jumpOffsetClip + topCollisionClip + topYclip, ((Texture2D)WalkE[0]).Width - leftCollisionClip - rightCollisionClip - rightXclip - leftXclip, image.Height - topCollisionClip - bottomCollisionClip - jumpOffsetClip - topYclip - botYclip);
            }
            else
            {
                // Facing west the standing box uses rightCollisionClip as its left inset,
                // mirroring the clips, while the jumping box keeps the east-facing order.
                if (isJump)
                    return new Rectangle((int)position.X - ((Texture2D)WalkE[0]).Width / 2 + leftCollisionClip, (int)position.Y - image.Height - jumpOffsetClip + topCollisionClip, ((Texture2D)WalkE[0]).Width - leftCollisionClip - rightCollisionClip, ((Texture2D)WalkE[0]).Height - topCollisionClip - bottomCollisionClip - jumpOffsetClip);

                else return new Rectangle((int)position.X - ((Texture2D)WalkE[0]).Width / 2 + rightCollisionClip, (int)position.Y - image.Height - jumpOffsetClip + topCollisionClip, ((Texture2D)WalkE[0]).Width - leftCollisionClip - rightCollisionClip, image.Height - topCollisionClip - bottomCollisionClip - jumpOffsetClip);
            }
        }

        #endregion

        /// <summary>
        /// This is the Debug Draw...which is standard in most games, not just this one.  It is basically content that is removed 
        /// From the game version, but is handy during the design phase!
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="font"></param>
        public void debugDraw(SpriteBatch spriteBatch, SpriteFont font)
        {
            //draw the hitbox
            spriteBatch.Draw(this.hitBox, this.collisionRect(), null, new Color(0.0f, 1.0f, 0.0f) * 0.1f, 0, Vector2.Zero, SpriteEffects.None, 0);
            //draw the stats!
            spriteBatch.DrawString(font, "HEALTH: " + this.health.ToString(), new Vector2(this.position.X, this.position.Y), Color.Red);
            // Debug overlays: the collision box in faint green, health, fire and attack flags
            // under the feet, and both names above the sprite.
            spriteBatch.DrawString(font, "HAS FIRED:    " + this.hasFired.ToString(), new Vector2(this.position.X, this.position.Y + 15), Color.Red);
            spriteBatch.DrawString(font, "IS ATTACKING: " + this.isAttack.ToString(), new Vector2(this.position.X, this.position.Y + 30), Color.Red);

            spriteBatch.DrawString(font, "FILE NAME: " + name, new Vector2(position.X - image.Width / 2, position.Y - image.Height - 12), Color.White);
            spriteBatch.DrawString(font, "DISPLAY NAME: " + displayName, new Vector2(position.X - image.Width / 2, position.Y - image.Height - 24), Color.White);


            //draw the atk hitbox
            if (this.isAttack && !this.isRanged)
            {
                // Draws the melee hit area with the same frame, image and offset pairing as act,
                // but the choice checks fall after jump, as draw does, and at a vertical speed
                // above 0.2, so while falling this box can belong to a different attack than the
                // one act applies.
                if (this.atk != null && atk.Count() > 0)
                {
                    MeleeAttack temp = (MeleeAttack)atk[this.atkNumber];
                    if (this.isCrouch && this.crouchAtk != null)
                    {
                        temp = (MeleeAttack)crouchAtk[0];
                    }
                    if (this.isJump && this.jumpAtk != null && jumpAtk.Count() > 0)
                    {
                        temp = (MeleeAttack)jumpAtk[0];
                    }
                    if (this.velocity.Y > 0.2 && this.fallAtk != null && fallAtk.Count() > 0)
                    {
                        temp = (MeleeAttack)fallAtk[0];
                    }
                    for (int i = 0; i < temp.actFrames.Count(); i++)
                    {
                        if (temp.actFrames[i] == this.animFrame)
                        {
                            if (temp.imgE[i] != null)
                            {
                                Texture2D tempTex = temp.imgE[i];
                                Rectangle rrect = new Rectangle((int)(this.position.X + temp.xOffsets[i]), (int)(this.position.Y - temp.yOffsets[i]), tempTex.Width, tempTex.Height);
                                if (this.facing == 'W')
                                {
                                    tempTex = temp.imgW[i];
                                    rrect = new Rectangle((int)(this.position.X - temp.xOffsets[i] - tempTex.Width), (int)(this.position.Y - temp.yOffsets[i]), tempTex.Width, tempTex.Height);
                                }
                                spriteBatch.Draw(this.hitBox, rrect, Color.White * 0.2f);
                            }
                        }
                    }
                }
            }
            // Also draws velLine, the segment act tests for fast landings.
            velLine.draw(spriteBatch, hitBox, Color.LimeGreen);
        }

        /// <summary>
        /// Each HUD slot is a quarter of the viewport width apart: in a 1280 wide viewport,
        /// playerNum 2 is drawn 640 pixels right of playerNum 0.
        /// </summary>
        public virtual void drawHUD(SpriteBatch spriteBatch, int playerNum, int gameMode, Rectangle viewportRect, SpriteFont menuFont)
        {
            // Bars are 1 pixel per percent: 128 of 255 health gives a 50 pixel red bar. The float
            // division keeps fractions until the final cast.
            int hpPer = (int)((this.health / this.maxHealth) * 100);
            int mpPer = (int)((this.mana / this.maxMana) * 100);
            int num = playerNum; //dummy int
            // Very small layer depths keep portrait, outline, bars and frame in a fixed order
            // among themselves; the frame is tinted with playerColor.
            spriteBatch.Draw(portrait, new Rectangle(viewportRect.X + 75 + (viewportRect.Width / 4 * num), viewportRect.Y + 25, portrait.Width, portrait.Height), null, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.00003f);
            //bar outline
            spriteBatch.Draw(hitBox, new Rectangle(viewportRect.X + 55 + (viewportRect.Width / 4 * num), viewportRect.Y + 30 + (HUD.Height - 35), HUD.Width - 10, 15), null, Color.Black, 0, Vector2.Zero, SpriteEffects.None, 0.000002f);
            //health bar
            spriteBatch.Draw(hitBox, new Rectangle(viewportRect.X + 61 + (viewportRect.Width / 4 * num), viewportRect.Y + 30 + (HUD.Height - 35), hpPer, 7), null, Color.Red, 0, Vector2.Zero, SpriteEffects.None, 0.0000019f);
            //mana bar
            spriteBatch.Draw(hitBox, new Rectangle(viewportRect.X + 61 + (viewportRect.Width / 4 * num), viewportRect.Y + 37 + (HUD.Height - 35), mpPer, 7), null, Color.Blue, 0, Vector2.Zero, SpriteEffects.None, 0.0000019f);
            //HUD
            spriteBatch.Draw(this.HUD, new Rectangle(viewportRect.X + 50 + (viewportRect.Width / 4 * num), viewportRect.Y + 25, HUD.Width, HUD.Height - 10), null, this.playerColor, 0, Vector2.Zero, SpriteEffects.None, 0.000001f);

            // The respawn countdown is drawn twice, light gray and then black one pixel lower
            // right, giving a shadowed number.
            if (gameMode == 4 && this.respawnTimer > 0)
            {
                spriteBatch.DrawString(menuFont, this.respawnTimer.ToString(), new Vector2(viewportRect.X + 85 + (viewportRect.Width / 4 * num), viewportRect.Y + 30), Color.LightGray, 0, Vector2.Zero, 1.3f, SpriteEffects.None, 0.00009f);
                spriteBatch.DrawString(menuFont, this.respawnTimer.ToString(), new Vector2(viewportRect.X + 86 + (viewportRect.Width / 4 * num), viewportRect.Y + 31), Color.Black, 0, Vector2.Zero, 1.3f, SpriteEffects.None, 0.000091f);
            }
        }

        /// <summary>
        /// Base Draw method for a character ALL Method calls in a draw block, i.e. in a .cs level file need to have 
        /// The visible Area to be assigned...this allows the player to move around an area larger than the viewport without 
        /// having a 32 frame rendering problem...
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="visibleArea"></param>
        public virtual void draw(SpriteBatch spriteBatch, Rectangle visibleArea)
        {
            // Falls back to the standing frame when no image is set yet.
            if (image == null)
            {
                this.image = (Texture2D)WalkE[0]; ;
            }
            Color tempColor = this.tintColor;
            // Multiplying the color by 0.1 scales every channel including alpha, so a flickering
            // character is drawn nearly transparent rather than hidden.
            if (this.isFlicker) tempColor = this.tintColor * 0.1f;

            // Drawn from the bottom-centre position, and only when the rectangle touches
            // visibleArea.
            Rectangle dest = new Rectangle((int)position.X - image.Width / 2, (int)position.Y - image.Height, image.Width, image.Height);
            if (visibleArea.Contains(dest) || visibleArea.Intersects(dest))
            {
                spriteBatch.Draw(image, dest, null, tempColor, 0, Vector2.Zero, SpriteEffects.None, this.drawDepth);
            }

            #region drawAttack
            //attack drawing!!
            if (this.isAttack && this.isRanged)
            {
                // A ranged character moving on the ground with no walk-attack frames shows no
                // blast.
                if (velocity.X != 0 && WalkAtkE == null && !isJump && !(velocity.Y >= 1))
                {
                    return;
                }
                // On the ground and not crouching, a random blast frame is drawn on each frame
                // listed in AtkBlastFrames[0]; picking at random on every draw call makes the
                // flash change texture while that frame lasts.
                if (!isCrouch && !isJump && velocity.Y < 1)
                {
                    if (this.AtkBlastFrames[0].Count() > 0)
                    foreach (int beatF in AtkBlastFrames[0])
                    {
                        if (beatF == this.animFrame)
                        {
                            if (this.facing == 'E')
                            {
                                Texture2D tempTex = (Texture2D)BlastE[random.Next(BlastE.Count)];
                                dest = new Rectangle((int)(this.position.X + this.xBlastOffset), (int)(this.position.Y - this.yBlastOffset), tempTex.Width, tempTex.Height);
                                if (visibleArea.Contains(dest) || visibleArea.Intersects(dest))
                                {
                                    spriteBatch.Draw(tempTex, dest, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, this.drawDepth + 0.01f);
                                }
                            }
                            if (this.facing == 'W')
                            {
                                Texture2D tempTex = (Texture2D)BlastW[random.Next(BlastW.Count)];
                                // West mirrors around position.X: the blast's right edge sits
                                // xBlastOffset to the left.
                                dest = new Rectangle((int)(this.position.X - this.xBlastOffset - tempTex.Width), (int)(this.position.Y - this.yBlastOffset), tempTex.Width, tempTex.Height);
                                if (visibleArea.Contains(dest) || visibleArea.Intersects(dest))
                                {
                                    spriteBatch.Draw(tempTex, dest, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, this.drawDepth + 0.01f);
                                }
                            }
                        }
                    }
                }

                #region crouchatk
                // Crouch blasts start past the image's edge on the facing side, shifted by
                // blastCrouchXOffset.
                if (isCrouch)
                {
                    if (AtkBlastFrames[0].Count() > 0)
                    foreach (int beatF in AtkBlastFrames[0])
                    {
                        if (beatF == animFrame)
                        {
                            if (this.facing == 'E')
                            {
                                Texture2D tempTex = (Texture2D)BlastE[random.Next(BlastE.Count)];
                                dest = new Rectangle((int)(this.position.X + this.image.Width / 2 + blastCrouchXOffset), (int)(this.position.Y - this.blastCrouchYOffset), tempTex.Width, tempTex.Height);
                                if (visibleArea.Contains(dest) || visibleArea.Intersects(dest))
                                {
                                    spriteBatch.Draw(tempTex, dest, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, this.drawDepth + 0.01f);
                                }
                            }
                            if (this.facing == 'W')
                            {
                                Texture2D tempTex = (Texture2D)BlastW[random.Next(BlastW.Count)];
                                dest = new Rectangle((int)(this.position.X - this.image.Width / 2 - tempTex.Width - blastCrouchXOffset), (int)(this.position.Y - this.blastCrouchYOffset), tempTex.Width, tempTex.Height);
                                if (visibleArea.Contains(dest) || visibleArea.Intersects(dest))
                                {
                                    spriteBatch.Draw(tempTex, dest, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, this.drawDepth + 0.01f);
                                }
                            }
                        }
                    }
                }
                #endregion

                #region jumpatk
                // Jump blasts also use the first attack's blast table, with the blast's bottom
                // edge jumpYBlastOffset above the feet.
                if (isJump)
                {
                    if (AtkBlastFrames[0].Count() > 0)
                    foreach (int beatF in AtkBlastFrames[0])
                    {
                        if (beatF == animFrame)
                        {
                            if (this.facing == 'E')
                            {
                                Texture2D tempTex = (Texture2D)JumpAtkBlastE[random.Next(JumpAtkBlastE.Count)];
                                dest = new Rectangle((int)(this.position.X + this.jumpXBlastOffset), (int)(this.position.Y - this.jumpYBlastOffset - tempTex.Height), tempTex.Width, tempTex.Height);
                                if (visibleArea.Contains(dest) || visibleArea.Intersects(dest))
                                {
                                    spriteBatch.Draw(tempTex, dest, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, this.drawDepth + 0.01f);
                                }
                            }
                            if (this.facing == 'W')
                            {
                                Texture2D tempTex = (Texture2D)JumpAtkBlastW[random.Next(JumpAtkBlastW.Count)];
                                dest = new Rectangle((int)(this.position.X - this.jumpXBlastOffset - tempTex.Width), (int)(this.position.Y - this.jumpYBlastOffset - tempTex.Height), tempTex.Width, tempTex.Height);
                                if (visibleArea.Contains(dest) || visibleArea.Intersects(dest))
                                {
                                    spriteBatch.Draw(tempTex, dest, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, this.drawDepth + 0.01f);
                                }
                            }
                        }
                    }
                }
                #endregion

                #region fallAtk
                // Fall blasts use fallAtkBlastFrames and the fall offsets.
                if (velocity.Y > 1)
                {
                    if (fallAtkBlastFrames.Count() > 0)
                    foreach (int beatF in fallAtkBlastFrames)
                    {
                        if (beatF == animFrame)
                        {
                            if (this.facing == 'E')
                            {
                                Texture2D tempTex = (Texture2D)FallAttackBlastE[random.Next(FallAttackBlastE.Count)];
                                dest = new Rectangle((int)(this.position.X + this.fallXBlastOffset), (int)(this.position.Y - this.fallYBlastOffset), tempTex.Width, tempTex.Height);
                                if (visibleArea.Contains(dest) || visibleArea.Intersects(dest))
                                {
                                    spriteBatch.Draw(tempTex, dest, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, this.drawDepth + 0.01f);
                                }
                            }
                            if (this.facing == 'W')
                            {
                                Texture2D tempTex = (Texture2D)FallAttackBlastW[random.Next(FallAttackBlastW.Count)];
                                dest = new Rectangle((int)(this.position.X - this.fallXBlastOffset - tempTex.Width), (int)(this.position.Y - this.fallYBlastOffset), tempTex.Width, tempTex.Height);
                                if (visibleArea.Contains(dest) || visibleArea.Intersects(dest))
                                {
                                    spriteBatch.Draw(tempTex, dest, null, Color.White, 0, Vector2.Zero, SpriteEffects.None, this.drawDepth + 0.01f);
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            //Melee Damage Attatck
            if (this.isAttack && !this.isRanged)
            {
                // Melee hit-area images are chosen as in act except that the fall check comes
                // after the jump check, so when both hold the fall attack's images are drawn.
                if (this.atk != null && atk.Count() > 0)
                {
                    MeleeAttack temp = (MeleeAttack)atk[this.atkNumber];
                    if(isCrouch && this.crouchAtk != null)
                    {
                        temp = (MeleeAttack)crouchAtk[0];
                    }
                    if(isJump && this.jumpAtk != null && jumpAtk.Count() > 0)
                    {
                        temp = (MeleeAttack)jumpAtk[0];
                    }
                    if(velocity.Y > 1 && this.fallAtk != null && fallAtk.Count() > 0)
                    {
                        temp = (MeleeAttack)this.fallAtk[0];
                    }
                    for (int i = 0; i < temp.actFrames.Count(); i++)
                    {
                        if (temp.actFrames[i] == this.animFrame)
                        {
                            Texture2D tempTex = temp.imgE[i];
                            Rectangle rrect = new Rectangle((int)(this.position.X + temp.xOffsets[i]), (int)(this.position.Y - temp.yOffsets[i]), tempTex.Width, tempTex.Height);
                            if (this.facing == 'W')
                            {
                                tempTex = temp.imgW[i];
                                rrect = new Rectangle((int)(this.position.X - temp.xOffsets[i] - tempTex.Width), (int)(this.position.Y - temp.yOffsets[i]), tempTex.Width, tempTex.Height);
                            }
                            if (visibleArea.Contains(rrect) || visibleArea.Intersects(rrect))
                            {
                                spriteBatch.Draw(tempTex, rrect, Color.White);
                            }
                        }
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Characters Attack Method Virtual...passes To all sub classes...better not be set, if its not 
        /// Overwritten in an individual subclass.
        /// </summary>
        public virtual void attack()
        {
            // Starts the basic attack only when no attack or combo is running, the character is
            // alive, knockbackInc is at most 1 and attacks exist. animFrame restarts at 1; the
            // first frame's hold time is set only when standing still, otherwise the current
            // animTimer carries over.
            if (!isAttack && !isDead && knockbackInc <= 1 && atk != null && atk.Count() > 0 && activeCombo.Count <= 0)
            {
                isAttack = true;
                animFrame = 1;
                if (velocity.X == 0)
                {
                    animTimer = this.atkFrameRate[atkNumber];
                }
                else
                {
                }
            }
        }
        /// <summary>
        /// This is a default trigger event which is triggered on any Character who is hit by another character!
        /// It is hard coded for each character class!
        /// </summary>
        /// <param name="atk"></param>
        public virtual void OnHit(Attack atk, Character attacker)
        {
        }

        /// <summary>
        /// Called on the attacker right after the target's OnHit when a melee hit lands in act;
        /// empty here.
        /// </summary>
        public virtual void OnConnect(Attack atk, Character target) { }

        /// <summary>
        /// Starts each default ability by type: close and range, matched exactly in lowercase, get
        /// their start call, and any other type acts at once.
        /// </summary>
        public virtual void ActionKeyOnePress()
        {
            if (defaultAction != null)
                if (defaultAction.Count() > 0)
                {
                    foreach (Ability a in defaultAction)
                    {
                        Ability temp = a;
                        if (temp.type == "close")
                        {
                            ((CloseAction)temp).start();
                        }
                        else if (temp.type == "range")
                        {
                            ((RangedAction)temp).start();
                        }
                        else temp.act();
                    }
                }
        }

        /// <summary>
        /// Called for each update the key is held. If any default ability is active, the mana drain
        /// is paid once for the whole list, then every active one acts with the shared bullet or
        /// attack-area list.
        /// </summary>
        public virtual void ActionKeyHold(ArrayList bullet, List<attackArea> atk, ArrayList effect)
        {
            if (defaultAction != null)
                if (defaultAction.Count() > 0)
                {
                    if (mana >= defaultActionManaDrain)
                    {
                        foreach (Ability a in defaultAction)
                        {
                            Ability temp = a;
                            if (activeCombo.Contains(temp.comboNumber))
                            {
                                this.mana -= defaultActionManaDrain;
                                break;
                            }
                        }
                        foreach (Ability a in defaultAction)
                        {
                            Ability temp = a;
                            if (activeCombo.Contains(temp.comboNumber))
                            {
                                if (temp.type == "close")
                                {
                                    ((CloseAction)temp).act(atk);
                                }
                                else if (temp.type == "range")
                                {
                                    ((RangedAction)temp).act(bullet);
                                }
                                else temp.act();
                            }
                        }
                    }

                    // Checked after paying, so a payment that drops mana below the drain ends the
                    // abilities in the same call: mana 5 with a drain of 4 pays down to 1, then 1
                    // is below 4 and every active default ability ends.
                    if (mana < defaultActionManaDrain)
                    {
                        if (activeCombo.Count > 0)
                        {
                            foreach (Ability a in defaultAction)
                            {
                                Ability temp = a;
                                if (activeCombo.Contains(temp.comboNumber))
                                {
                                    temp.end();
                                }
                            }
                        }
                    }
                }
        }
        /// <summary>
        /// Releasing ends every default ability, active or not.
        /// </summary>
        public virtual void ActionKeyRelease()
        {
            if (defaultAction != null)
                if (defaultAction.Count() > 0)
                {
                    foreach (Ability a in defaultAction)
                    {
                        Ability temp = a;
                        temp.end();
                    }
                }

        }

        /// <summary>
        /// Same start rules as the first action key, applied to secondaryAction.
        /// </summary>
        public virtual void SecondActionKeyOnePress()
        {
            if (secondaryAction != null)
                if (secondaryAction.Count() > 0)
                {
                    foreach (Ability a in secondaryAction)
                    {
                        Ability temp = a;
                        if (temp.type == "close")
                        {
                            ((CloseAction)temp).start();
                        }
                        else if (temp.type == "range")
                        {
                            ((RangedAction)temp).start();
                        }
                        else temp.act();
                    }
                }
        }

        /// <summary>
        /// Same single payment and act sequence as the first action key, using
        /// secondaryActionManaDrain.
        /// </summary>
        public virtual void SecondActionKeyHold(ArrayList bullet, List<attackArea> atk, ArrayList effect)
        {
            if (secondaryAction != null)
                if (secondaryAction.Count() > 0)
                {
                    if (mana >= secondaryActionManaDrain)
                    {
                        foreach (Ability a in secondaryAction)
                        {
                            Ability temp = a;
                            if (activeCombo.Contains(temp.comboNumber))
                            {
                                this.mana -= secondaryActionManaDrain;
                                break;
                            }
                        }
                        foreach (Ability a in secondaryAction)
                        {
                            Ability temp = a;
                            if (activeCombo.Contains(temp.comboNumber))
                            {
                                if (temp.type == "close")
                                {
                                    ((CloseAction)temp).act(atk);
                                }
                                else if (temp.type == "range")
                                {
                                    ((RangedAction)temp).act(bullet);
                                }
                                else temp.act();
                            }
                        }
                    }

                    // Same end-on-shortfall check, against the secondary drain.
                    if (mana < secondaryActionManaDrain)
                    {
                        if (activeCombo.Count > 0)
                        {
                            foreach (Ability a in secondaryAction)
                            {
                                Ability temp = a;
                                if (activeCombo.Contains(temp.comboNumber))
                                {
                                    temp.end();
                                }
                            }
                        }
                    }
                }
        }
        /// <summary>
        /// Ends every secondary ability, active or not.
        /// </summary>
        public virtual void SecondActionKeyRelease()
        {
            if (secondaryAction != null)
                if (secondaryAction.Count() > 0)
                {
                    foreach (Ability a in secondaryAction)
                    {
                        Ability temp = a;
                        temp.end();
                    }
                }
        }

        /// <summary>
        /// Toggles crouching while the character is landed!
        /// </summary>
        public void crouch()
        {
            // Toggles crouching. While dropping through the call is ignored, and an airborne
            // character is forced upright, so crouching needs isLanded; standing back up restores
            // the first walking frame.
            if (isDropThrough)
            {
                return;
            }
            if (!isLanded)
            {
                this.isCrouch = false;
                return;
            }
            isCrouch = !isCrouch;
            if (!isCrouch)
            {
                if (facing == 'E')
                {
                    image = (Texture2D)WalkE[0];
                }
                if (facing == 'W')
                {
                    image = (Texture2D)WalkW[0];
                }
            }
        }
        /// <summary>
        /// Knocks the character away from a hazard!
        /// </summary>
        /// <param name="h"></param>
        public void knockback(Hazard h)
        {
            // The hazard's knockback is spread over 10 updates: 25 gives 2.5 pixels per update.
            // This version also ends every combo.
            if (h.knockback == 0) return;
            knockbackInc = 10;

            knockbackDist = h.knockback / knockbackInc;
            // Direction compares X with the hazard's left edge plus half its image width and its
            // right edge minus half; when both tests hold the later one wins and the push is east,
            // and when neither holds the previous direction is kept.
            if (h.collisionRect().Left + h.image.Width / 2 > position.X)
            {
                knockbackDir = 'W';
            }
            if (h.collisionRect().Right - h.image.Width / 2 < position.X)
            {
                knockbackDir = 'E';
            }
            endAllCombos();
        }
        /// <summary>
        /// Knocks the character back in the direction a projectile travels!
        /// </summary>
        /// <param name="b"></param>
        public void knockback(RAttack b)
        {
            // A bullet pushes along its travel: rotation up to 90 degrees or from 270 degrees
            // pushes east, anything between pushes west, so a shot at 150 degrees pushes west.
            if (b.knockback == 0) return;
            knockbackInc = 10;

            knockbackDist = b.knockback / knockbackInc;
            if (b.rotation <= MathHelper.ToRadians(90) || b.rotation >= MathHelper.ToRadians(270))
            {
                knockbackDir = 'E';
            }
            else knockbackDir = 'W';
            endAllCombos();
        }
        /// <summary>
        /// Knocks the character away from the owner of an attack area!
        /// </summary>
        /// <param name="b"></param>
        public void knockback(attackArea b)
        {
            // The push direction depends on whether b.ch's X position is left or right of this
            // character's; equal X keeps the previous direction.
            if (b.knockback == 0) return;
            knockbackInc = 10;

            knockbackDist = b.knockback / knockbackInc;
            if (b.ch.position.X > this.position.X)
            {
                knockbackDir = 'W';
            }
            if (b.ch.position.X < position.X)
            {
                knockbackDir = 'E';
            }
            endAllCombos();
        }

        /// <summary>
        /// Stops the current attack and ends the active combo abilities!
        /// </summary>
        public void endAllCombos()
        {
            // Clears isAttack and the combo handler's state before ending each active ability.
            isAttack = false;
            this.comboHandler.clear();

            if(combo.Count() > 0)
            if (activeCombo.Count > 0)
            {
                // A copy is walked because end() removes the number from activeCombo.
                foreach (int num in activeCombo.ToArray())
                {
                    
                        foreach (Ability a in combo)
                        {
                            if (a.comboNumber == num)
                            {
                                a.end();
                            }
                        }
                    
                }
            }
        }

        /// <summary>
        /// Ends only the abilities numbered comboNum; the scan over activeCombo stops right after,
        /// since end removes entries from that list and a List enumeration throws once its list
        /// changes.
        /// </summary>
        public void interruptCombo(int comboNum)
        {
            this.comboHandler.clear();
            if (activeCombo.Count > 0)
            {
                foreach (int num in activeCombo)
                {
                    if (num == comboNum)
                    {
                        foreach (Ability a in combo)
                        {
                            if (a.comboNumber == num)
                            {
                                a.end();
                            }
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Knocks the character back in the given direction!
        /// </summary>
        /// <param name="dist"></param>
        /// <param name="facing"></param>
        public void knockback(float dist, char facing)
        {
            // Spread over 10 updates in the given direction; cancels the basic attack but, unlike
            // the hazard, bullet and attack-area versions, leaves combos running.
            if (dist == 0) return;
            this.knockbackInc = 10;

            this.knockbackDist = dist / this.knockbackInc;
            knockbackDir = facing;
            isAttack = false;
        }

        /// <summary>
        /// Knocks the character back, opposite to the way it is facing!
        /// </summary>
        /// <param name="b"></param>
        public void knockback(float b)
        {
            // Pushes opposite to the facing: facing east the character slides west. A facing other
            // than E or W keeps the previous direction.
            if (b == 0) return;
            this.knockbackInc = 10;

            this.knockbackDist = b / this.knockbackInc;
            if (facing == 'E')
            {
                knockbackDir = 'W';
            }
            if (facing == 'W')
            {
                knockbackDir = 'E';
            }
            isAttack = false;
        }
        /// <summary>
        /// Invul class that assigns a value to the Invul Timer!  Invul Prevents the character from moving in the Attack options
        /// from causing the same attack to hit more than once, which is indeed the Point to invulnerability!
        /// </summary>
        /// <param name="inv"></param>
        public void invul(int inv)
        {
            // A dead character gets no new invulnerability; otherwise the value overwrites any
            // time left, even a longer one.
            if (!isDead)
            {
                invulTime = inv;
            }
        }

        /// <summary>
        /// Drops the character through the block it is standing on!
        /// </summary>
        public void dropthrough()
        {
            // Works only while landed: a small downward speed starts the fall, and isDropThrough
            // makes act ignore passable blocks until the fall speed passes 3.
            if (isLanded)
            {
                velocity.Y = 0.3f;
                isLanded = false;
                isCrouch = false;
                isDropThrough = true;
            }
        }

        /// <summary>
        /// Handles Dropthrough test and feature!
        /// </summary>
        /// <returns></returns>
        public bool canDropThrough()
        {
            // True only when landed, not jumping, moving down no faster than 0.3, and the current
            // block allows dropping through; currBlock keeps the last block landed on.
            if (isLanded && !isJump && velocity.Y <= 0.3f)
            {
                if (currBlock != null)
                {
                    if (currBlock.canDropThrough)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Move Left!
        /// </summary>
        public virtual void moveLeft()
        {
            velocity.X = -speed;
        }
        /// <summary>
        /// Move Right
        /// </summary>
        public virtual void moveRight()
        {
            velocity.X = speed;
        }
        /// <summary>
        /// Move Up
        /// </summary>
        public virtual void moveUp()
        {

        }
        /// <summary>
        /// Move Down
        /// </summary>
        public virtual void moveDown()
        {

        }
        /// <summary>
        /// Relative number on the X axis following the speed value!
        /// </summary>
        /// <param name="i"></param>
        public virtual void moveHor(float i)
        {
            // Scales speed by the input: -0.5 with speed 6 gives -3.
            velocity.X = speed * i;
        }
        /// <summary>
        /// Relative number on the Y axis!  V for Vert!
        /// </summary>
        /// <param name="i"></param>
        public virtual void moveVert(float i)
        {

        }

        /// <summary>
        /// Jump Command!  Check!
        /// </summary>
        public virtual void jump()
        {
            // Double jump: airborne, allowed and not used yet. It also starts a 35 update
            // afterimage trail in the given RGB color. isLanded is cleared by a jump, by
            // dropthrough or by animate's fall branch, so after walking off a ledge neither jump
            // works until that branch has run.
            if (!hasDoubleJumped && !isLanded && canDoubleJump)
            {
                animFrame = 1;
                isJump = true;
                isCrouch = false;
                hasDoubleJumped = true;
                velocity.Y = -jumpSpeed;
                isLanded = false;
                mirageCol = new Color(0f, 0.8f, 0.9f);
                mirageDur = 35;
            }

            // A ground jump needs isLanded and a vertical speed of exactly 0, as land leaves it. A
            // double jump earlier in this call sets isJump, so both never apply together.
            if (!isJump && velocity.Y == 0 && !isDead && isLanded)
            {
                animFrame = 1;
                isJump = true;
                isCrouch = false;
                velocity.Y = -jumpSpeed;
                isLanded = false;

            }
        }
        /// <summary>
        /// Holding Down a jump button...can be used for Gliding or Some Kind of Updraft!
        /// </summary>
        public virtual void jumpHold()
        {

        }
        /// <summary>
        /// Release the Jump Button!
        /// </summary>
        public virtual void jumpRelease()
        {

        }
        /// <summary>
        /// Assign the Y valye for the land method here!
        /// </summary>
        /// <param name="yVal"></param>
        public virtual void land(float yVal)
        {
            // Every call pins the feet and stops vertical motion; the landing effects run only on
            // first contact, clearing isJump, restoring the double jump and showing the standing
            // frame.
            position.Y = yVal;
            velocity.Y = 0;
            if (!isLanded)
            {
                isLanded = true;
                isJump = false;
                hasDoubleJumped = false;
                if (facing == 'E')
                {
                    image = (Texture2D)WalkE[0];
                }
                if (facing == 'W')
                {
                    image = (Texture2D)WalkW[0];
                }
            }
        }
        /// <summary>
        /// Simple Health Modification methos!  Floats Prevent problems!
        /// </summary>
        /// <param name="mod"></param>
        public void damHealth(float mod)
        {
            // Subtracts, so a negative value heals; the result is clamped from 0 to maxHealth: 250
            // of 255 healed by 10 becomes 255.
            health -= mod;

            if (health <= 0)
            {
                health = 0;
            }

            if (health > maxHealth)
            {
                health = maxHealth;
            }
        }
        /// <summary>
        /// Sets the health to a specified amount, where damHealth increments it!
        /// </summary>
        /// <param name="hp"></param>
        public void setHealth(float hp)
        {
            // Same clamping as damHealth, applied to an absolute value.
            health = hp;

            if (health <= 0)
            {
                health = 0;
            }

            if (health > maxHealth)
            {
                health = maxHealth;
            }
        }
        /// <summary>
        /// MP Stuffs!
        /// </summary>
        /// <param name="mod"></param>
        public void damMana(float mod)
        {
            // Same subtract-and-clamp rule for mana; act passes the negated regeneration on each
            // update.
            mana -= mod;

            if (mana <= 0)
            {
                mana = 0;
            }

            if (mana > maxMana)
            {
                mana = maxMana;
            }
        }
        /// <summary>
        /// Absoulte Value for the MP
        /// </summary>
        /// <param name="mp"></param>
        public void setMana(float mp)
        {
            // Absolute mana, clamped from 0 to maxMana.
            mana = mp;

            if (mana <= 0)
            {
                mana = 0;
            }

            if (mana > maxMana)
            {
                mana = maxMana;
            }
        }
        /// <summary>
        /// Stuns the character for the given number of updates and ends its combos!
        /// </summary>
        /// <param name="st"></param>
        public void stun(int st)
        {
            // Overwrites any stun left and stops horizontal motion.
            stunTime = st;
            velocity.X = 0;
            // A delay of 0 makes the first star appear on the next act call.
            stunEffectDelay = 0;

            endAllCombos();
        }
        /// <summary>
        /// Simply Creates A new Character and assigns new values to the new character...oh how fun!
        /// </summary>
        /// <returns></returns>
        public Character clone()
        {
            // Frame lists, frame-index arrays, the attacks, the HUD and the combo abilities are
            // shared with the source by reference. Changing one list affects both characters.
            // Each clone gets its own combo handler.
            Character c = new Character(this.hitBox);
            // Fields not assigned below, among them position, velocity, facing, teamNumber,
            // tintColor, xpEarned, canDoubleJump, the per-level gains, attackHitboxAdjustments and
            // the walk-attack frames, keep the defaults the hitbox constructor gave the copy.
            c.name = name;
            c.hitBox = hitBox;
            c.displayName = displayName;
            c.speed = speed;
            c.jumpSpeed = jumpSpeed;
            c.isRanged = isRanged;
            c.range = range;
            c.maxHealth = maxHealth;
            c.health = health;
            c.maxMana = maxMana;
            c.mana = mana;
            c.healthRegen = healthRegen;
            c.manaRegen = manaRegen;
            c.frameRate = frameRate;
            c.deathFrameRate = deathFrameRate;
            c.idleFrameRate = idleFrameRate;
            c.knockbackFrameRate = knockbackFrameRate;
            c.jumpYOffset = this.jumpYOffset;
            c.jumpXBlastOffset = jumpXBlastOffset;
            c.jumpYBlastOffset = jumpYBlastOffset;
            c.fallXBlastOffset = fallXBlastOffset;
            c.fallYBlastOffset = fallYBlastOffset;
            c.blastCrouchXOffset = blastCrouchXOffset;
            c.blastCrouchYOffset = blastCrouchYOffset;
            c.jumpAtkBlastFrames = jumpAtkBlastFrames;
            c.jumpAtkActFrames = jumpAtkActFrames;
            c.fallAtkBlastFrames = fallAtkBlastFrames;
            c.fallAtkActFrames = fallAtkActFrames;
            c.crouchAtkBlastFrames = crouchAtkBlastFrames;
            c.crouchAtkActFrames = crouchAtkActFrames;
            c.topCollisionClip = topCollisionClip;
            c.leftCollisionClip = leftCollisionClip;
            c.rightCollisionClip = rightCollisionClip;
            c.bottomCollisionClip = bottomCollisionClip;
            c.AtkBlastFrames = AtkBlastFrames;
            c.AtkActFrames = AtkActFrames;
            c.atkFrameRate = this.atkFrameRate;
            c.AtkE = this.AtkE;
            c.AtkW = this.AtkW;
            c.WalkE = this.WalkE;
            c.WalkW = this.WalkW;
            c.fallE = this.fallE;
            c.fallW = this.fallW;
            c.RecoilE = this.RecoilE;
            c.RecoilW = this.RecoilW;
            c.DeathE = this.DeathE;
            c.DeathW = this.DeathW;
            c.StunE = this.StunE;
            c.StunW = this.StunW;
            c.IdleE = this.IdleE;
            c.IdleW = this.IdleW;
            c.AtkBlastFrames = this.AtkBlastFrames;
            c.AtkBlastFrames = this.AtkBlastFrames;
            c.AtkActFrames = this.AtkActFrames;
            c.AtkActFrames = this.AtkActFrames;
            c.yBlastOffset = this.yBlastOffset;
            c.xBlastOffset = this.xBlastOffset;
            c.atkFrameRate = this.atkFrameRate;
            c.yBulletOffset = this.yBulletOffset;
            c.xBulletOffset = this.xBulletOffset;
            c.fallXBulletOffset = this.fallXBulletOffset;
            c.fallYBulletOffset = this.fallYBulletOffset;
            c.jumpYBulletOffset = this.jumpYBulletOffset;
            c.jumpXBuletOffset = this.jumpXBuletOffset;
            c.crouchYBulletOffset = this.crouchYBulletOffset;
            c.crouchXBulletOffset = this.crouchXBulletOffset;
            c.fireAngle = this.fireAngle;
            c.jumpFireAngle = this.jumpFireAngle;
            c.fallFireAngle = this.fallFireAngle;
            c.jumpE = this.jumpE;
            c.jumpW = this.jumpW;
            c.peakE = this.peakE;
            c.peakW = this.peakW;
            c.crouchE = this.crouchE;
            c.crouchW = this.crouchW;
            c.atk = this.atk;
            c.crouchAtk = this.crouchAtk;
            c.jumpAtk = this.jumpAtk;
            c.fallAtk = this.fallAtk;
            c.HUD = this.HUD;
            c.BlastE = this.BlastE;
            c.BlastW = this.BlastW;
            c.CrouchAtkE = this.CrouchAtkE;
            c.CrouchAtkW = this.CrouchAtkW;
            c.JumpAtkE = this.JumpAtkE;
            c.JumpAtkW = this.JumpAtkW;
            c.JumpAtkBlastE = this.JumpAtkBlastE;
            c.JumpAtkBlastW = this.JumpAtkBlastW;
            c.FallAttackE = this.FallAttackE;
            c.FallAttackW = this.FallAttackW;
            c.FallAttackBlastE = this.FallAttackBlastE;
            c.FallAttackBlastW = this.FallAttackBlastW;
            c.portrait = this.portrait;
            c.charSelImg = this.charSelImg;
            c.image = image;

            c.comboHandler = new ComboHandler(c);
            // The shared abilities were built with the source character passed to them, not the
            // copy.
            c.combo = this.combo;
            c.fullSpeed = this.fullSpeed;
            c.charSelImg = charSelImg;

            // Level and threshold are copied after the constructor's setNextXP, so the copy has
            // the source's level with its XP at zero.
            c.charLevel = charLevel;
            c.xpNeeded = xpNeeded;

            return (c);
        }
        /// <summary>
        /// Loads a combo ability from the character's combo file!
        /// </summary>
        /// <param name="comboNum"></param>
        /// <returns></returns>
        public Ability loadAbilFromFile(char comboNum, ContentManager content)
        {
            // Reads one ability from CharInfo/<name>/Combo<n>.txt, with its art in the character's
            // folder. After five skipped lines the type word, compared in lowercase, selects one
            // of three layouts: move, range or close. Each later value again follows two label
            // lines, and every number goes through Convert.ToInt32, so all must be whole numbers.
            string path = "Art\\Characters\\" + name + "\\";
        #region makeAction            
            string dummy = "";
            
            // The using declaration below disposes the reader when the method returns; the
            // explicit Close calls end file access earlier, before textures load.
            string location = "CharInfo/" + name + "/Combo" + comboNum + ".txt";

            using System.IO.TextReader read = new System.IO.StreamReader(location);
            //description.  holds ONLY the type
            read.ReadLine(); //.
                read.ReadLine();
                read.ReadLine();
                read.ReadLine();
                read.ReadLine();
                dummy = read.ReadLine(); //description
            string dummy2 = dummy.ToLower();
            if (dummy2 == "move")
            {
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                // comboNumber ties the ability to activeCombo, comboTimer and the key handlers,
                // which all match on it.
                int comboNumber = Convert.ToInt32(dummy);
                //MANA COST
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                // The mana cost goes to the ability; the key handlers use their own drain fields.
                int manaCost = Convert.ToInt32(dummy);
                //ANIMATION
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                bool isAnim = false;
                if (dummy.ToLower() == "true")
                {
                    isAnim = true;
                }
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int numAnimFrames = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                string animLocation = dummy;
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                bool isOverlay = false;
                if (dummy.ToLower() == "true")
                {
                    isOverlay = true;
                }
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int numOverlayFrames = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                string overlayLocation = dummy;
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int duration = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int cooldown = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int mirageDur = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                // The mirage color is three unlabeled lines, red, green and blue on a 0 to 255
                // scale: 255, 128, 0 becomes 1.0, about 0.5 and 0.0.
                float colorR = Convert.ToInt32(dummy);
                dummy = read.ReadLine();
                float colorG = Convert.ToInt32(dummy);
                dummy = read.ReadLine();
                float colorB = Convert.ToInt32(dummy);
                Color mirageColor = new Color((colorR/255f), (colorG/255f), (colorB/255f));
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                // Speeds are parsed as integers and then stored as floats, so the file cannot give
                // fractional speeds.
                float xSpeed = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                float ySpeed = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                bool disableMovement = false;
                if(dummy.ToLower() == "true")
                {
                    disableMovement = true;
                }
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                bool applyGravity = false;
                if (dummy.ToLower() == "true")
                {
                    applyGravity = true;
                }
                read.Close();

                //sanitize instances...no animation or overlay
                Texture2D[] animE = null;
                Texture2D[] animW = null;
                //pass those instances through if applicable
                if(numAnimFrames > 0 && isAnim)
                {
                    animE = new Texture2D[numAnimFrames];
                    animW = new Texture2D[numAnimFrames];

                    for (int i = 1; i <= numAnimFrames; i++)
                    {
                        Texture2D frameE = content.Load<Texture2D>(path + animLocation + "E" + i);
                        animE[i-1] = frameE;
                        Texture2D frameW = content.Load<Texture2D>(path + animLocation + "W" + i);
                        animW[i-1] = frameW;
                    }
                }
                Texture2D[] overlayE = null;
                Texture2D[] overlayW = null;
                // The same rule applies to overlay frames.
                if (numOverlayFrames > 0 && isOverlay)
                {
                    overlayE = new Texture2D[numOverlayFrames];
                    overlayW = new Texture2D[numOverlayFrames];

                    for (int i = 1; i <= numOverlayFrames; i++)
                    {
                        Texture2D frameE = content.Load<Texture2D>(path + overlayLocation + "E" + i);
                        overlayE[i-1] = frameE;
                        Texture2D frameW = content.Load<Texture2D>(path + overlayLocation + "W" + i);
                        overlayW[i-1] = frameW;
                    }
                }
                // The loading character is passed in as the ability's character.
                MoveAction act = new MoveAction(manaCost, isAnim, animE, animW,isOverlay,overlayE,overlayW, duration, cooldown, mirageDur, mirageColor,disableMovement,applyGravity, xSpeed, ySpeed,this,comboNumber);

                return act;
            }
            if (dummy2 == "range")
            {
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int comboNumber = Convert.ToInt32(dummy);
                //MANA COST
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int manaCost = Convert.ToInt32(dummy);
                //ANIMATION
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                bool isAnim = false;
                if (dummy.ToLower() == "true")
                {
                    isAnim = true;
                }
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int numAnimFrames = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                string animLocation = dummy;
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                bool isOverlay = false;
                if (dummy.ToLower() == "true")
                {
                    isOverlay = true;
                }
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int numOverlayFrames = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                string overlayLocation = dummy;
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int duration = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int cooldown = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                // Blast and active frame tables use the same layout as the character file's
                // tables: count, one spare line, then a label and a value per entry, each a
                // 1-based animation frame.
                int blastFrameCount = Convert.ToInt32(dummy);
                int[] blastFrames = new int[blastFrameCount];
                read.ReadLine();
                for (int i = 0; i < blastFrameCount; i++)
                {
                    read.ReadLine();
                    dummy = read.ReadLine();
                    blastFrames[i] = Convert.ToInt32(dummy);
                }
                // Three lines sit between the blast table and the active frame count.
                read.ReadLine(); read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int actFrameCount = Convert.ToInt32(dummy);
                int[] actFrames = new int[actFrameCount];
                read.ReadLine();
                for (int i = 0; i < actFrameCount; i++)
                {
                    read.ReadLine();
                    dummy = read.ReadLine();
                    actFrames[i] = Convert.ToInt32(dummy);
                }

                read.ReadLine(); read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                string bulletLocation = dummy;
                // Loaded from the character's art folder at once, while the file is still open.
                Texture2D bulletImg = content.Load<Texture2D>(path + bulletLocation);

                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                // These locals share names with the character's fields but only go to the
                // RangedAction; the character's own fireAngle and offsets are untouched.
                float fireAngle = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                float spread = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                float fireSpeed = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int damage = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int stunDur = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int invulDur = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int knockback = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int xBlastOffset = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int yBlastOffset = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int xBulletOffset = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int yBulletOffset = Convert.ToInt32(dummy);
                // All values are read at this point; textures load after the reader is closed.
                read.Close();

                // Range abilities load frames whenever the count is positive, whether or not the
                // animation or overlay is on, and pass empty arrays for zero.
                Texture2D[] animE = new Texture2D[numAnimFrames];
                Texture2D[] animW = new Texture2D[numAnimFrames];
                for (int i = 1; i <= numAnimFrames; i++)
                {
                    Texture2D tempT = content.Load<Texture2D>(path + animLocation + "E" + i);
                    animE[i - 1] = tempT;
                    tempT = content.Load<Texture2D>(path + animLocation + "W" + i);
                    animW[i - 1] = tempT;
                }

                Texture2D[] overlayE = new Texture2D[numOverlayFrames];
                Texture2D[] overlayW = new Texture2D[numOverlayFrames];
                for (int i = 1; i <= numOverlayFrames; i++)
                {
                    Texture2D tempT = content.Load<Texture2D>(path + overlayLocation + "E" + i);
                    overlayE[i - 1] = tempT;
                    tempT = content.Load<Texture2D>(path + overlayLocation + "W" + i);
                    overlayW[i - 1] = tempT;
                }
                RangedAction act = new RangedAction(blastFrames, actFrames, bulletImg, xBlastOffset, yBlastOffset, xBulletOffset, yBulletOffset, fireAngle, spread, fireSpeed, damage, stunDur, invulDur, knockback, manaCost, duration, cooldown, isAnim, animE, animW, isOverlay, overlayE, overlayW, this, comboNumber);

                return act;
            }
            if (dummy2 == "close")
            {
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int comboNumber = Convert.ToInt32(dummy);
                //MANA COST
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int manaCost = Convert.ToInt32(dummy);
                //ANIMATION
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                bool isAnim = false;
                if (dummy.ToLower() == "true")
                {
                    isAnim = true;
                }
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int numAnimFrames = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                string animLocation = dummy;
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                bool isOverlay = false;
                if (dummy.ToLower() == "true")
                {
                    isOverlay = true;
                }
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int numOverlayFrames = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                string overlayLocation = dummy;
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int duration = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int cooldown = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int damage = Convert.ToInt32(dummy);
                //atkOffsets
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int atkXOffset = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int atkYOffset = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int knockback = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int invulDur = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int numGraphicFrames = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                string graphicLocation = dummy;
                //hit area frame rate and lifetime
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int graphicFrameRate = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int actFrameCount = Convert.ToInt32(dummy);
                int[] actFrames = new int[actFrameCount];
                read.ReadLine();
                for (int i = 1; i <= actFrameCount; i++)
                {
                    read.ReadLine();
                    dummy = read.ReadLine();
                    actFrames[i - 1] = Convert.ToInt32(dummy);
                }
                read.ReadLine(); read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int atkDur = Convert.ToInt32(dummy);
                read.ReadLine(); read.ReadLine();
                dummy = read.ReadLine();
                int frameRate = Convert.ToInt32(dummy);
                read.Close();



                // Close abilities, like range ones, load frames whenever the counts are positive.
                Texture2D[] animE = new Texture2D[numAnimFrames];
                Texture2D[] animW = new Texture2D[numAnimFrames];
                for (int i = 1; i <= numAnimFrames; i++)
                {
                    Texture2D tempT = content.Load<Texture2D>(path + animLocation + "E" + i);
                    animE[i - 1] = tempT;
                    tempT = content.Load<Texture2D>(path + animLocation + "W" + i);
                    animW[i - 1] = tempT;
                }

                Texture2D[] overlayE = new Texture2D[numOverlayFrames];
                Texture2D[] overlayW = new Texture2D[numOverlayFrames];
                for (int i = 1; i <= numOverlayFrames; i++)
                {
                    Texture2D tempT = content.Load<Texture2D>(path + overlayLocation + "E" + i);
                    overlayE[i - 1] = tempT;
                    tempT = content.Load<Texture2D>(path + overlayLocation + "W" + i);
                    overlayW[i - 1] = tempT;
                }
                // The graphic frames are the hit-area images, loaded from graphicLocation with E
                // and W suffixes like the other sequences.
                Texture2D[] graphicE = new Texture2D[numGraphicFrames];
                Texture2D[] graphicW = new Texture2D[numGraphicFrames];
                for (int i = 1; i <= numGraphicFrames; i++)
                {
                    Texture2D tempT = content.Load<Texture2D>(path + graphicLocation + "E" + i);
                    graphicE[i - 1] = tempT;
                    tempT = content.Load<Texture2D>(path + graphicLocation + "W" + i);
                    graphicW[i - 1] = tempT;
                }

                int stunDur = 0;
                // Close abilities never stun. The animation frame rate is set after
                // construction.
                CloseAction act = new CloseAction(damage, graphicE, graphicW, graphicFrameRate, atkDur, atkXOffset, atkYOffset, knockback, stunDur, invulDur, manaCost, duration, cooldown, isAnim, isOverlay, animE, animW, overlayE, overlayW, this, comboNumber);
                act.frameRate = frameRate;
                // dummyString keeps the last line read, the frame rate text.
                dummyString = dummy;
                return (act);
            }
            // An unrecognized type leaves the type text in dummyString and returns null, which the
            // constructor stores in the combo array.
            dummyString = dummy;
            return null;
        #endregion
        }//activate from file!
    }
}
