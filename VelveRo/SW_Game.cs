/*
 * Runs the whole game loop for a local multiplayer platform brawler: the title menu, character
 * select, and in-level play for up to four players on one keyboard and up to four gamepads. Update
 * reads input first and routes it by gameMode, then, unless paused, advances the map's blocks,
 * props, hazards, zones, attacks, effects, items, enemies and players in a fixed order before
 * checking bullets. Many shared lists (bullet, attack, effect, mirage, impact) are passed into
 * Character.act and AI so characters can spawn into them, and the check methods here age, collide
 * and prune them. Draw renders everything through a camera transform that updateCamera sets from
 * the average position of the living players.
 */
using System;
using System.Threading; //Needed to set the current thread
using System.Collections; //For ArrayList
using System.Collections.Generic; //For List
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics; 
using Microsoft.Xna.Framework.Input; //Needed for KeyboardState
using Microsoft.Xna.Framework.Media; //Needed for music
using Geometry; //Needed for Line

namespace VelveRo
{

    #region Main Game

    /// <summary>
    /// The single Game subclass; every screen mode shares its fields, so a change to gameMode or
    /// the player array takes effect in the next Update and Draw without any handoff.
    /// </summary>
    public class SW_Game : Game
    {
        /// <summary>
        /// Shared random source, used here to pick and spin impact sprites.
        /// </summary>
        Random random;
        /// <summary>
        /// Holds resolution, fullscreen and volume settings; Initialize reads them after loadConfig
        /// fills this object.
        /// </summary>
        ConfigHandler config;
        /// <summary>
        /// Created in the constructor because XNA needs the graphics manager before Initialize
        /// runs; Initialize then applies the configured back-buffer size.
        /// </summary>
        GraphicsDeviceManager graphics;
        /// <summary>
        /// Public so objects given the game can draw with the same batch; it is only valid between
        /// Begin and End inside Draw.
        /// </summary>
        public SpriteBatch spriteBatch;
        //Rectangle that bounds the area of the current level (for the edges of the screen, camera bound)
        Rectangle viewportRect;
        //Rectangle that bounds an area of play (for player bound)
        Rectangle boundingRect;
        //A localized camera that all graphics are located off of
        Camera2d localCam = new Camera2d();
        //Font, mainly for debug information
        public SpriteFont font;
        /// <summary>
        /// Used for debug overlays from characters, blocks and the mouse readout.
        /// </summary>
        SpriteFont smallFont;
        /// <summary>
        /// Used for the title menu entries, character select and the in-level HUD.
        /// </summary>
        SpriteFont menuFont;

        //Variables for multiplayer indexing.

        //Which player is using the keyboard
        int keybdPlayer = -1;
        //Who is assigned to what controller
        int cont1Player = -1;
        /// <summary>
        /// Controller-to-slot map: contNPlayer is the player slot driven by gamepad N, or -1 while
        /// that pad has not joined.
        /// </summary>
        int cont2Player = -1;
        int cont3Player = -1;
        int cont4Player = -1;
        //The index of the next player to join the fun
        int nextPlayerToJoin = 0;
        //Has the player hopped in?
        bool[] playerJoined = new bool[4];

        //Variable for player character
        Character[] player = new Character[4];
        /// <summary>
        /// Declared alongside player but not read or written anywhere in this class.
        /// </summary>
        PlayerProfile[] profile = new PlayerProfile[4];

        /// <summary>
        /// Sound instances still being tracked; quit stops and disposes each one and playSounds
        /// prunes finished ones.
        /// </summary>
        public List<SoundEffectInstance> activeSounds = new List<SoundEffectInstance>();
        /// <summary>
        /// When false, playSounds returns at once and leaves activeSounds untouched.
        /// </summary>
        public bool soundOn = true;
        public bool musicOn = true;
        /// <summary>
        /// Overwritten in Initialize with the configured value, then passed to every Character.act
        /// call so characters can scale their own sounds.
        /// </summary>
        public float soundVol = .7f;
        /// <summary>
        /// Applied to MediaPlayer.Volume in playMusic when a new song starts; a song already
        /// playing keeps its volume.
        /// </summary>
        public float musicVol = .7f;

        /// <summary>
        /// Becomes true when a left stick moves and false when a keyboard direction is pressed;
        /// keyboard crouch and all stick movement are gated on it so the two input kinds do not
        /// fight.
        /// </summary>
        bool XboxControl = false;

        //Variables for input control.

        //Array for storing the last 8 frames of keyboard state
        KeyboardState[] prevKeyboardState = new KeyboardState[] { Keyboard.GetState(), Keyboard.GetState(), Keyboard.GetState(), Keyboard.GetState(), Keyboard.GetState(), Keyboard.GetState(), Keyboard.GetState(), Keyboard.GetState() };
        /// <summary>
        /// Of these eight-entry keyboard arrays only slot 0 is read or written in this class; it
        /// pairs with prevKeyboardState[0] for press and release edge tests.
        /// </summary>
        KeyboardState[] keyboardState = new KeyboardState[] { Keyboard.GetState(), Keyboard.GetState(), Keyboard.GetState(), Keyboard.GetState(), Keyboard.GetState(), Keyboard.GetState(), Keyboard.GetState(), Keyboard.GetState() };
        /// <summary>
        /// Previous gamepad states, indexed by controller number 0 to 3 in character select and
        /// gameplay; the title menu reads and writes them through the PlayerIndex value of each
        /// connected pad.
        /// </summary>
        GamePadState[] prevGamePadState = new GamePadState[] { GamePad.GetState(PlayerIndex.One), GamePad.GetState(PlayerIndex.One), GamePad.GetState(PlayerIndex.One), GamePad.GetState(PlayerIndex.One), GamePad.GetState(PlayerIndex.One), GamePad.GetState(PlayerIndex.One), GamePad.GetState(PlayerIndex.One), GamePad.GetState(PlayerIndex.One) };
        /// <summary>
        /// Current gamepad states; in character select and gameplay the index is the controller
        /// number, while in the title menu it is the position in the list of connected pads.
        /// </summary>
        GamePadState[] gamePadState = new GamePadState[] { GamePad.GetState(PlayerIndex.One), GamePad.GetState(PlayerIndex.One), GamePad.GetState(PlayerIndex.One), GamePad.GetState(PlayerIndex.One), GamePad.GetState(PlayerIndex.One), GamePad.GetState(PlayerIndex.One), GamePad.GetState(PlayerIndex.One), GamePad.GetState(PlayerIndex.One) };

        //The list of buttons and keys which have functions
        public Keys KeybdJump = Keys.Space;
        /// <summary>
        /// Keyboard bindings are public fields and every keyboard check reads them except menu
        /// navigation and the character-select arrows, which use the literal Up, Down and Enter
        /// keys.
        /// </summary>
        public Keys KeybdAtk = Keys.Z;
        public Keys KeybdAct = Keys.X;
        public Keys KeybdAct2 = Keys.C;
        public Keys KeybdLeft = Keys.Left;
        public Keys KeybdRight = Keys.Right;
        public Keys KeybdUp = Keys.Up;
        public Keys KeybdDown = Keys.Down;

        /// <summary>
        /// Gamepad action bindings, indexed by controller number in gameplay; only the first four
        /// entries are reached since pNum runs 0 to 3. The combo input further down uses the
        /// literal X, A, B and Y buttons instead.
        /// </summary>
        public Buttons[] BtnJump = new Buttons[] { Buttons.A, Buttons.A, Buttons.A, Buttons.A, Buttons.A, Buttons.A, Buttons.A, Buttons.A };
        public Buttons[] BtnAtk = new Buttons[] { Buttons.X, Buttons.X, Buttons.X, Buttons.X, Buttons.X, Buttons.X, Buttons.X, Buttons.X };
        public Buttons[] BtnAct = new Buttons[] { Buttons.B, Buttons.B, Buttons.B, Buttons.B, Buttons.B, Buttons.B, Buttons.B, Buttons.B };
        public Buttons[] BtnAct2 = new Buttons[] { Buttons.Y, Buttons.Y, Buttons.Y, Buttons.Y, Buttons.Y, Buttons.Y, Buttons.Y, Buttons.Y };

        //Variable for the currently loaded Map
        Map map;

        //Collections for characters/attacks/projectiles in the current game
        ArrayList bullet = new ArrayList();

        /// <summary>
        /// Short-lived hit sparks built by Impact; checkImpacts removes each one once its age
        /// passes 3.
        /// </summary>
        ArrayList impact = new ArrayList();

        /// <summary>
        /// Afterimage sprites that characters add during act; checkMirage fades and removes them.
        /// </summary>
        ArrayList mirage = new ArrayList();

        /// <summary>
        /// Timed effect sprites whose age counts down; checkEffect removes them at zero.
        /// </summary>
        ArrayList effect = new ArrayList();
        /// <summary>
        /// Active melee hit areas; checkAttacks() tests them against targets and checkAttacks(int)
        /// expires them by age.
        /// </summary>
        List<attackArea> attack = new List<attackArea>();

        /// <summary>
        /// Declared but not read or written anywhere in this class.
        /// </summary>
        List<Rectangle> meleeAtkArea = new List<Rectangle>();

        //Texture for the character previews
        Texture2D HUD;

        //Texture for collision debug
        Texture2D Square, Circle, CircleSolid;

        //Background for Character Selection
        Texture2D TitleScreen;

        /// <summary>
        /// Drawn next to the title menu entry chosen by menuSelect.
        /// </summary>
        Texture2D menuCursor;

        /// <summary>
        /// Shown over the fade once gameOverTime passes 60.
        /// </summary>
        Texture2D GameOverImg;
        Texture2D Puff;
        /// <summary>
        /// Filled with five textures in LoadContent; Impact picks one at random.
        /// </summary>
        Texture2D[] impactGraphics;
        /// <summary>
        /// Passed to every Character.act so characters can draw stun indicators.
        /// </summary>
        Texture2D[] stunGraphics;

        /// <summary>
        /// Toggled by P or a pad's Start; while true, Update stops after input handling and the
        /// world does not advance.
        /// </summary>
        bool isPaused = false;

        /// <summary>
        /// Screen mode: 1 is the title menu, 2 is character select, 3 and 4 are in-level modes
        /// (campaign and versus per finalizeCharacterSelect). Several checks rely on the order,
        /// such as gameMode &gt; 2 for gameplay controls and gameMode &lt; 3 in checkGameStatus.
        /// </summary>
        int gameMode = 1;
        /// <summary>
        /// The in-level mode chosen in the title menu; finalizeCharacterSelect copies it into
        /// gameMode once everyone has locked in.
        /// </summary>
        int chosenMode = 3;
        /// <summary>
        /// Title cursor position: 1 to 3 for the visible entries, or -2 after pressing Left on
        /// entry 3, which checkMenu treats as a direct start.
        /// </summary>
        int menuSelect = 1;

        /// <summary>
        /// Frames since all players died; the fade in DrawGameOver is driven by it and the return
        /// to the title happens after 510 frames.
        /// </summary>
        int gameOverTime = 0;
        /// <summary>
        /// Public so characters and other objects can test it; toggled with NumPad0 and enables
        /// debug drawing and debug keys.
        /// </summary>
        public bool debug = false;
        /// <summary>
        /// Toggled with the Decimal key in debug mode and passed to player act calls only; enemies
        /// always receive false.
        /// </summary>
        bool noClip = false;
        /// <summary>
        /// Lets bullets and melee hit players on the same team; set by checkMenu, true for versus
        /// and false otherwise.
        /// </summary>
        bool allyDamage = false;

        /// <summary>
        /// Rebuilt by resetCharacterSelect each time the menu enters character select.
        /// </summary>
        CharSelect charSelect;
        /// <summary>
        /// Reused every debug frame: debugDraw moves its endpoints from player 0 to the mouse.
        /// </summary>
        Line debugLine = new Line(Vector2.Zero, Vector2.One);


        /// <summary>
        /// Builds the objects that must exist before Initialize: the random source, the config
        /// holder and the graphics manager, plus a frame-rate counter component that updates and
        /// draws alongside the game.
        /// </summary>
        public SW_Game()
        {
            random = new Random();
            config = new ConfigHandler();

            graphics = new GraphicsDeviceManager(this);

            Components.Add(new FrameRateCounter(this));
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Sets invariant culture so float text uses a dot, applies the configured resolution and
        /// fullscreen, copies volumes, then sizes the camera and play rectangles. base.Initialize
        /// comes last because XNA calls LoadContent from it, and LoadContent's loadMap needs
        /// viewportRect already set.
        /// </summary>
        protected override void Initialize()
        {
            //Makes floats be displayed as 0.000 where XNA thinks commas are needed
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.InvariantCulture;

            // Cleared explicitly, though a new bool array already starts false.
            playerJoined[0] = false;
            playerJoined[1] = false;
            playerJoined[2] = false;
            playerJoined[3] = false;

            //Load configuration
            loadConfig();
            // The config must be loaded first; these sizes take effect only when ApplyChanges runs
            // below.
            graphics.PreferredBackBufferWidth = config.resolutionWidth;
            graphics.PreferredBackBufferHeight = config.resolutionHeight;

            if (config.isFullScreen)
            {
                graphics.ToggleFullScreen();
            }

            // After this call GraphicsDevice.Viewport reports the new size, which the two
            // rectangles below are built from.
            graphics.ApplyChanges();

            soundVol = config.soundVol;
            musicVol = config.musicVol;

            //Set up the viewport rectangle
            viewportRect = new Rectangle(GraphicsDevice.Viewport.X, GraphicsDevice.Viewport.Y, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height);
            // Player bounds start inset 25 pixels left and right and 15 top and bottom; an 800 by
            // 480 viewport gives a rectangle at (25, 15) sized 750 by 450.
            boundingRect = new Rectangle(GraphicsDevice.Viewport.X + 25, GraphicsDevice.Viewport.Y + 15, GraphicsDevice.Viewport.Width - 50, GraphicsDevice.Viewport.Height - 30);

            base.Initialize();
        }

        /// <summary>
        /// Loads every shared texture and font once, then enters the map numbered -2 so the title
        /// screen has a map, camera and music before the first Update.
        /// </summary>
        protected override void LoadContent()
        { 
            // Every Draw method uses this batch; it must exist before any Draw call.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            //Load character select
            HUD = Content.Load<Texture2D>(@"Art\GUI\HUD");


            Square = Content.Load<Texture2D>(@"Art\GUI\Square");
            Circle = Content.Load<Texture2D>(@"Art\GUI\CircleHollow");
            CircleSolid = Content.Load<Texture2D>(@"Art\GUI\CircleSolid");

            TitleScreen = Content.Load<Texture2D>(@"Art\Screens\SWTitleFlat");
            menuCursor = Content.Load<Texture2D>(@"Art\Screens\MenuCursor");

            //Load font
            font = Content.Load<SpriteFont>(@"Fonts\GameFont");
            smallFont = Content.Load<SpriteFont>(@"Fonts\SmallFont");
            menuFont = Content.Load<SpriteFont>(@"Fonts\menuFont");

            GameOverImg = Content.Load<Texture2D>(@"Art\GUI\GameOver");
            Puff = Content.Load<Texture2D>(@"Art\Props\Puff");
            Texture2D Impact1 = Content.Load<Texture2D>(@"Art\GUI\Impact1");
            Texture2D Impact2 = Content.Load<Texture2D>(@"Art\GUI\Impact2");
            Texture2D Impact3 = Content.Load<Texture2D>(@"Art\GUI\Impact3");
            Texture2D Impact4 = Content.Load<Texture2D>(@"Art\GUI\Impact4");
            Texture2D Impact5 = Content.Load<Texture2D>(@"Art\GUI\Impact5");
            // Order matters only for Impact, which builds a name from the random index it picks
            // here.
            impactGraphics = new Texture2D[] { Impact1, Impact2, Impact3, Impact4, Impact5 };
            Texture2D StunStar1 = Content.Load<Texture2D>(@"Art\Props\Star1");
            stunGraphics = new Texture2D[] { StunStar1 };

            //Load the title map
            loadMap(-2);
        }

        /// <summary>
        /// Nothing is released by hand; content loaded through Content is left to the content
        /// manager.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Stops music, then stops and disposes every tracked sound by always taking index 0 until
        /// the list is empty, and only then asks XNA to exit.
        /// </summary>
        private void quit()
        {
            MediaPlayer.Stop();
            while (activeSounds.Count > 0)
            {
                activeSounds[0].Stop();
                activeSounds[0].Dispose();
                activeSounds.RemoveAt(0);
            }
            Exit();
        }
        /// <summary>
        /// Returns to the title after a lost game: drops all characters by replacing the array and
        /// loads the map numbered -2. Controller and keyboard slot assignments are left as they
        /// are.
        /// </summary>
        private void gameOver()
        {
            gameMode = 1;
            player = new Character[4];
            loadMap(-2);
        }

        /// <summary>
        /// Acts on a confirmed title menu choice and only while gameMode is 1. Choice -2 starts
        /// play at once with a Mitz in slot 0 driven by the keyboard and pad one; 1 and 2 open
        /// character select for modes 3 and 4, with 2 also turning on ally damage; 3 quits. Since
        /// every branch leaves mode 1 or exits, a button still held on the next frame does nothing
        /// here.
        /// </summary>
        private void checkMenu(int i)
        {
            if (gameMode == 1)
            {
                if (i == -2)
                {
                    gameMode = 3;
                    player[0] = new Mitz(Content);
                    keybdPlayer = 0;
                    cont1Player = 0;
                    allyDamage = false;
                    loadMap(-1);
                }
                if (i == 1)
                {
                    gameMode = 2;
                    resetCharacterSelect();
                    allyDamage = false;
                    chosenMode = 3;
                }
                if (i == 2)
                {
                    gameMode = 2;
                    resetCharacterSelect();
                    allyDamage = true;
                    chosenMode = 4;
                }
                if (i == 3)
                {
                    quit();
                }
            }
        }
        //Reset Character Select
        public void resetCharacterSelect()
        {
            // Gives each new visit to character select a fresh selection object and clears the
            // joined flags; nextPlayerToJoin and the controller slots keep their values.
            charSelect = new CharSelect(Content);
            playerJoined = new bool[4];
        }
        //Finalize selection
        public void finalizeCharacterSelect()
        {
            // Starts play only when at least one slot holds a character and every joined slot has
            // locked in; otherwise it returns and the players stay on the select screen. For
            // example, with slots 0 and 1 joined but only slot 0 locked in, the loop finds slot 1
            // null and returns.
            int charCount = 0;
            foreach (Character c in player)
            {
                if (c != null)
                {
                    charCount++;
                }
            }
            if (charCount > 0)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (playerJoined[i] && player[i] == null)
                    {
                        return;
                    }
                }

                // Mode 3 loads map 0 and mode 4 loads map 100000; any other chosenMode would
                // change the mode but load nothing new.
                gameMode = chosenMode;

                if (gameMode == 3) //Campaign
                {
                    loadMap(0);
                }
                if (gameMode == 4) //Versus DM
                {
                    loadMap(100000);
                }
            }

        }

        /// <summary>
        /// Per frame: Escape quits, then input is routed by gameMode, keyboard first and gamepads
        /// after, with previous states saved for edge detection. If paused it returns before the
        /// world moves. Otherwise the world advances in a fixed order: level objects, hazards,
        /// zones, aging, melee hits, items, camera, map, game-over check, enemy AI and cleanup,
        /// player act, then bullet collision and movement.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            //Let player quit with escape key
            if (Keyboard.GetState().IsKeyDown(Keys.Escape))
            {
                // quit calls Exit, which ends the game after this frame; the rest of Update still
                // runs once.
                quit();
            }

            if (gameMode == 1)
            {//Menu controls

                // Read into slot 0 here so the edge tests below compare against the state saved at
                // the end of the previous Update.
                keyboardState[0] = Keyboard.GetState();

                // Down moves the cursor down the list; the wrap to 1..3 is applied below, after
                // Enter has had a chance to act on the current value.
                if (keyboardState[0].IsKeyDown(Keys.Down) && prevKeyboardState[0].IsKeyUp(Keys.Down))
                {
                    menuSelect++;
                    XboxControl = false;
                }
                if (keyboardState[0].IsKeyDown(Keys.Up) && prevKeyboardState[0].IsKeyUp(Keys.Up))
                {
                    menuSelect--;
                    XboxControl = false;
                }
                // Enter or the keyboard attack key confirms. The early return skips the rest of
                // Update, including saving prevKeyboardState, so the previous state is still the
                // one from before this press.
                if ((keyboardState[0].IsKeyDown(Keys.Enter) && prevKeyboardState[0].IsKeyUp(Keys.Enter)) || (keyboardState[0].IsKeyDown(KeybdAtk) && prevKeyboardState[0].IsKeyUp(KeybdAtk)))
                {
                    checkMenu(menuSelect);
                    return;
                }
                // Wrap the cursor: pressing Down on 3 gives 4 and becomes 1, pressing Up on 1
                // gives 0 and becomes 3.
                if (menuSelect > 3) menuSelect = 1;
                if (menuSelect < 1) menuSelect = 3;

                // Held Left on the Quit entry switches the cursor to the hidden -2 choice that
                // starts play directly; Down or Up from -2 gives -1 or -3, which both wrap to 3.
                if (keyboardState[0].IsKeyDown(Keys.Left) && menuSelect == 3)
                {
                    menuSelect = -2;
                }
            }

            // Read again so every mode, not only the menu, has a fresh state for the checks below.
            keyboardState[0] = Keyboard.GetState();

            // Checked in every mode, so P toggles the pause flag even on the title and select
            // screens.
            if (keyboardState[0].IsKeyDown(Keys.P) && prevKeyboardState[0].IsKeyUp(Keys.P)) { isPaused = !isPaused; } //Pause Game

            if (gameMode == 2)
            {
                // The keyboard joins on its first attack press, taking the next free slot, while
                // fewer than four players have joined.
                if (keybdPlayer == -1 && nextPlayerToJoin < 4)
                {
                    if (keyboardState[0].IsKeyDown(KeybdAtk) && prevKeyboardState[0].IsKeyUp(KeybdAtk))
                    {
                        keybdPlayer = nextPlayerToJoin;
                        playerJoined[nextPlayerToJoin] = true;
                        nextPlayerToJoin++;
                    }
                }
                // This runs in the same frame as joining, so the press that joins the keyboard
                // also locks in its current choice through lockInSelection.
                if (keybdPlayer != -1)
                {
                    if (keyboardState[0].IsKeyDown(Keys.Down) && prevKeyboardState[0].IsKeyUp(Keys.Down))
                    {
                        // Down moves this slot's choice forward by one and Up moves it back;
                        // charSelect handles any wrap.
                        charSelect.changeSelection(keybdPlayer, 1, Content);
                    }
                    if (keyboardState[0].IsKeyDown(Keys.Up) && prevKeyboardState[0].IsKeyUp(Keys.Up))
                    {
                        charSelect.changeSelection(keybdPlayer, -1, Content);
                    }
                    if (keyboardState[0].IsKeyDown(KeybdAtk) && prevKeyboardState[0].IsKeyUp(KeybdAtk))
                    {
                        charSelect.lockInSelection(player, keybdPlayer, Content);
                    }
                    if (keyboardState[0].IsKeyDown(Keys.Enter) && prevKeyboardState[0].IsKeyUp(Keys.Enter))
                    {
                        // Enter tries to start play; finalizeCharacterSelect leaves the mode
                        // unchanged until every joined slot has locked in.
                        finalizeCharacterSelect();
                    }
                }
            }

            //Controls for Gameplay
            if (gameMode > 2)
            {

                // Keyboard gameplay input only reaches the keyboard's own slot, and only while
                // that character is alive and not stunned.
                if (keybdPlayer != -1)
                {
                    if (player[keybdPlayer] != null)
                    {
                        if (!player[keybdPlayer].isDead && player[keybdPlayer].stunTime <= 0)
                        {
                            // With neither direction held, horizontal speed is zeroed at once, so
                            // keyboard movement stops without sliding.
                            if (keyboardState[0].IsKeyUp(KeybdLeft) && keyboardState[0].IsKeyUp(KeybdRight))
                            {
                                player[keybdPlayer].velocity.X = 0;
                            }
                            if (keyboardState[0].IsKeyDown(KeybdLeft))
                            {
                                XboxControl = false;
                                // Each direction key also clears XboxControl, which keeps the pad
                                // from driving crouch state while the keyboard is in use.
                                player[keybdPlayer].moveLeft();
                            }
                            if (keyboardState[0].IsKeyDown(KeybdRight))
                            {
                                XboxControl = false;
                                player[keybdPlayer].moveRight();
                            }
                            //Moving Up and Down if in the air;
                            if (keyboardState[0].IsKeyDown(KeybdUp))
                            {
                                XboxControl = false;
                                player[keybdPlayer].moveUp();
                            }
                            if (keyboardState[0].IsKeyDown(KeybdDown))
                            {
                                XboxControl = false;
                                player[keybdPlayer].moveDown();
                            }
                            // A fresh jump press while holding Down drops through a platform when
                            // the character allows it; otherwise it is a normal jump.
                            if (keyboardState[0].IsKeyDown(KeybdJump) && !prevKeyboardState[0].IsKeyDown(KeybdJump))
                            {
                                if (keyboardState[0].IsKeyDown(KeybdDown) && player[keybdPlayer].canDropThrough())
                                {
                                    player[keybdPlayer].dropthrough();
                                }
                                else
                                {
                                    player[keybdPlayer].jump();
                                }
                            }
                            // jumpHold runs every frame after the first while Jump stays down, and
                            // jumpRelease once on the frame it comes up.
                            if (keyboardState[0].IsKeyDown(KeybdJump) && prevKeyboardState[0].IsKeyDown(KeybdJump)) { player[keybdPlayer].jumpHold(); }
                            if (!keyboardState[0].IsKeyDown(KeybdJump) && prevKeyboardState[0].IsKeyDown(KeybdJump)) { player[keybdPlayer].jumpRelease(); }
                            // Attack is level-triggered: attack is called every frame the key is
                            // held, unlike the action keys below which split into press, hold and
                            // release.
                            if (keyboardState[0].IsKeyDown(KeybdAtk)) { player[keybdPlayer].attack(); }
                            if (keyboardState[0].IsKeyDown(KeybdAct) && prevKeyboardState[0].IsKeyUp(KeybdAct)) { player[keybdPlayer].ActionKeyOnePress(); }
                            // The hold handlers receive the shared bullet, attack and effect lists
                            // so characters can spawn projectiles, hit areas and effects into
                            // them.
                            if (keyboardState[0].IsKeyDown(KeybdAct) && prevKeyboardState[0].IsKeyDown(KeybdAct)) { player[keybdPlayer].ActionKeyHold(bullet, attack, effect); }
                            if (keyboardState[0].IsKeyUp(KeybdAct) && prevKeyboardState[0].IsKeyDown(KeybdAct)) { player[keybdPlayer].ActionKeyRelease(); }
                            if (keyboardState[0].IsKeyDown(KeybdAct2) && prevKeyboardState[0].IsKeyUp(KeybdAct2)) { player[keybdPlayer].SecondActionKeyOnePress(); }
                            if (keyboardState[0].IsKeyDown(KeybdAct2) && prevKeyboardState[0].IsKeyDown(KeybdAct2)) { player[keybdPlayer].SecondActionKeyHold(bullet, attack, effect); }
                            if (keyboardState[0].IsKeyUp(KeybdAct2) && prevKeyboardState[0].IsKeyDown(KeybdAct2)) { player[keybdPlayer].SecondActionKeyRelease(); }

                            // crouch is called both to enter and to leave a crouch: once when Down
                            // is held and the character is not crouching, and once when Down is up
                            // and it still is.
                            if (keyboardState[0].IsKeyDown(KeybdDown) && !XboxControl && !player[keybdPlayer].isCrouch) { player[keybdPlayer].crouch(); }
                            if (keyboardState[0].IsKeyUp(KeybdDown) && !XboxControl && player[keybdPlayer].isCrouch) { player[keybdPlayer].crouch(); }

                            //Combo Handler
                            if (keyboardState[0].IsKeyDown(KeybdLeft) && prevKeyboardState[0].IsKeyUp(KeybdLeft)) { if (player[keybdPlayer].facing == 'W') { player[keybdPlayer].comboHandler.add('f'); } if (player[keybdPlayer].facing == 'E') { player[keybdPlayer].comboHandler.add('b'); } }
                            // Direction keys are recorded relative to facing: 'f' for toward the
                            // facing side and 'b' for away. Facing 'E' and pressing Right adds
                            // 'f'; facing 'W' and pressing Right adds 'b'.
                            if (keyboardState[0].IsKeyDown(KeybdRight) && prevKeyboardState[0].IsKeyUp(KeybdRight)) { if (player[keybdPlayer].facing == 'W') { player[keybdPlayer].comboHandler.add('b'); } if (player[keybdPlayer].facing == 'E') { player[keybdPlayer].comboHandler.add('f'); } }
                            // The other symbols: 'u' Up, 'd' Down, 'a' attack, 'x' first action,
                            // 'c' second action, 'j' jump, each added only on the press edge.
                            if (keyboardState[0].IsKeyDown(KeybdUp) && prevKeyboardState[0].IsKeyUp(KeybdUp)) { player[keybdPlayer].comboHandler.add('u'); }
                            if (keyboardState[0].IsKeyDown(KeybdDown) && prevKeyboardState[0].IsKeyUp(KeybdDown)) { player[keybdPlayer].comboHandler.add('d'); }
                            if (keyboardState[0].IsKeyDown(KeybdAtk) && prevKeyboardState[0].IsKeyUp(KeybdAtk)) { player[keybdPlayer].comboHandler.add('a'); }
                            if (keyboardState[0].IsKeyDown(KeybdAct) && prevKeyboardState[0].IsKeyUp(KeybdAct)) { player[keybdPlayer].comboHandler.add('x'); }
                            if (keyboardState[0].IsKeyDown(KeybdAct2) && prevKeyboardState[0].IsKeyUp(KeybdAct2)) { player[keybdPlayer].comboHandler.add('c'); }
                            if (keyboardState[0].IsKeyDown(KeybdJump) && prevKeyboardState[0].IsKeyUp(KeybdJump)) { player[keybdPlayer].comboHandler.add('j'); }

                            // Every frame the handler's current string is matched and the result
                            // is acted on, whether or not a key was pressed this frame.
                            player[keybdPlayer].comboHandler.doCombo(player[keybdPlayer].comboHandler.checkCombo(player[keybdPlayer].comboHandler.comboString));
                        }
                    }
                }
            }

            //Debug mode on/off
            if (keyboardState[0].IsKeyDown(Keys.NumPad0) && prevKeyboardState[0].IsKeyUp(Keys.NumPad0)) { debug = !debug; }

            //General debug controls
            if (debug)
            {
                // These two keys are level-triggered, so holding NumPad1 passes -10 to damHealth
                // every frame and NumPad2 passes 10.
                if (keyboardState[0].IsKeyDown(Keys.NumPad1) && keybdPlayer != -1 && player[keybdPlayer] != null) { player[keybdPlayer].damHealth(-10); }
                if (keyboardState[0].IsKeyDown(Keys.NumPad2) && keybdPlayer != -1 && player[keybdPlayer] != null) { player[keybdPlayer].damHealth(10); }
                if (keyboardState[0].IsKeyDown(Keys.Decimal) && prevKeyboardState[0].IsKeyUp(Keys.Decimal)) { noClip = !noClip; }
                // F5 and F6 act on the press edge and only with a keyboard player present; F6
                // passes 2 to interruptCombo.
                if (keyboardState[0].IsKeyDown(Keys.F5) && prevKeyboardState[0].IsKeyUp(Keys.F5) && keybdPlayer != -1 && player[keybdPlayer] != null) { player[keybdPlayer].endAllCombos(); }
                if (keyboardState[0].IsKeyDown(Keys.F6) && prevKeyboardState[0].IsKeyUp(Keys.F6) && keybdPlayer != -1 && player[keybdPlayer] != null) { player[keybdPlayer].interruptCombo(2); }
            }

            // Saving here, after all keyboard checks, is what makes the next frame's IsKeyUp tests
            // on prevKeyboardState detect fresh presses.
            prevKeyboardState[0] = keyboardState[0];


            //Check to see how many controllers are connected
            List<PlayerIndex> gamePadCount = new List<PlayerIndex>();
            // Builds the list of connected pads so the title menu reads only those; character
            // select and gameplay read all four pads directly.
            for (PlayerIndex playerIndex = PlayerIndex.One; playerIndex <= PlayerIndex.Four; playerIndex++)
            {
                if (GamePad.GetState(playerIndex).IsConnected)
                {
                    gamePadCount.Add(playerIndex);
                }
            }
            //Controls outside player control, when game mode = 1 aka the main menu
            if (gameMode == 1)
            {//Menu controls
                // Any connected pad can drive the title menu. gamePadState is indexed by position
                // in the connected list here, while prevGamePadState is indexed by the pad's
                // PlayerIndex.
                for (int i = 0; i < gamePadCount.Count; i++)
                {
                    gamePadState[i] = GamePad.GetState(gamePadCount[i]);

                    if (gamePadState[i].ThumbSticks.Left.Y != 0)
                    {
                        XboxControl = true;
                    }
                    // Stick pushed past 0.25 downward moves the cursor down, and past 0.25 upward
                    // moves it up, only on the frame the stick crosses the threshold.
                    if (gamePadState[i].ThumbSticks.Left.Y < -0.25 && prevGamePadState[(int)gamePadCount[i]].ThumbSticks.Left.Y >= -0.25) { menuSelect++; }
                    if (gamePadState[i].ThumbSticks.Left.Y > 0.25 && prevGamePadState[(int)gamePadCount[i]].ThumbSticks.Left.Y <= 0.25) { menuSelect--; }
                    // The wrap here runs only once a stick has moved; keyboard use of the menu is
                    // wrapped in the keyboard block above.
                    if (menuSelect < 1 && XboxControl) { menuSelect = 3; }
                    if (menuSelect > 3 && XboxControl) { menuSelect = 1; }

                    if (gamePadState[i].ThumbSticks.Left.X < 0 && menuSelect == 3 && XboxControl)
                    {
                        menuSelect = -2;
                    }

                    // Level-triggered: A or Start confirms every frame it is held, which is
                    // harmless because checkMenu only acts while gameMode is still 1.
                    if (gamePadState[i].Buttons.A == ButtonState.Pressed || gamePadState[i].Buttons.Start == ButtonState.Pressed)
                    {
                        checkMenu(menuSelect);
                    }
                    // Stored under the pad's PlayerIndex so the next frame's threshold crossing
                    // test compares the same physical pad.
                    prevGamePadState[(int)gamePadCount[i]] = gamePadState[i];
                }

            }
            // Shared across the blocks below; each one assigns it before use.
            int gamePadIndex = -1;
            if (gameMode == 2)
            {
                // Each of the four pads is read whether connected or not; i is the controller
                // number and gamePadIndex becomes the slot it drives, or -1.
                for (int i = 0; i < 4; i++)
                {
                    switch (i)
                    {
                        case 0:
                            gamePadState[i] = GamePad.GetState(PlayerIndex.One);
                            gamePadIndex = cont1Player;
                            break;
                        case 1:
                            gamePadState[i] = GamePad.GetState(PlayerIndex.Two);
                            gamePadIndex = cont2Player;
                            break;
                        case 2:
                            gamePadState[i] = GamePad.GetState(PlayerIndex.Three);
                            gamePadIndex = cont3Player;
                            break;
                        case 3:
                            gamePadState[i] = GamePad.GetState(PlayerIndex.Four);
                            gamePadIndex = cont4Player;
                            break;
                    }
                    // A pad with no slot joins on a fresh A press, taking nextPlayerToJoin;
                    // gamePadIndex is set at once so the same frame continues into the selection
                    // checks.
                    if (gamePadIndex == -1 && nextPlayerToJoin < 4)
                    {
                        if (gamePadState[i].IsButtonDown(Buttons.A) && prevGamePadState[i].IsButtonUp(Buttons.A))
                        {
                            switch (i)
                            {
                                case 0:
                                    cont1Player = nextPlayerToJoin;
                                    gamePadIndex = cont1Player;
                                    playerJoined[nextPlayerToJoin] = true;
                                    nextPlayerToJoin++;
                                    break;
                                case 1:
                                    cont2Player = nextPlayerToJoin;
                                    gamePadIndex = cont2Player;
                                    playerJoined[nextPlayerToJoin] = true;
                                    nextPlayerToJoin++;
                                    break;
                                case 2:
                                    cont3Player = nextPlayerToJoin;
                                    gamePadIndex = cont3Player;
                                    playerJoined[nextPlayerToJoin] = true;
                                    nextPlayerToJoin++;
                                    break;
                                case 3:
                                    cont4Player = nextPlayerToJoin;
                                    gamePadIndex = cont4Player;
                                    playerJoined[nextPlayerToJoin] = true;
                                    nextPlayerToJoin++;
                                    break;
                            }
                        }
                    }
                    // For a joined pad, the stick moves the selection on crossing 0.1. A is
                    // level-triggered, so the joining press also locks in, and Start tries to
                    // finalize.
                    if (gamePadIndex != -1)
                    {
                        if (gamePadState[i].ThumbSticks.Left.Y > 0.1 && prevGamePadState[i].ThumbSticks.Left.Y < 0.1)
                        {
                            charSelect.changeSelection(gamePadIndex, 1, Content);
                        }
                        if (gamePadState[i].ThumbSticks.Left.Y < -0.1 && prevGamePadState[i].ThumbSticks.Left.Y > -0.1)
                        {
                            charSelect.changeSelection(gamePadIndex, -1, Content);
                        }
                        if (gamePadState[i].IsButtonDown(Buttons.A))
                        {
                            charSelect.lockInSelection(player, gamePadIndex, Content);
                        }
                        if (gamePadState[i].IsButtonDown(Buttons.Start))
                        {
                            finalizeCharacterSelect();
                        }
                    }
                    // Saved for every pad, joined or not, so the A edge test works for a pad's
                    // first press.
                    prevGamePadState[i] = gamePadState[i];
                }

            }
            //Controls for level gameplay, where the character is captured.

            int numPlayers = player.Count<Character>();
            // Count on the array includes null slots, so this loop always runs for pNum 0 to 3,
            // one pass per controller.
            for (int pNum = 0; pNum < numPlayers; pNum++)
            {
                switch (pNum)
                {
                    case 0:
                        gamePadIndex = cont1Player;
                        break;
                    case 1:
                        gamePadIndex = cont2Player;
                        break;
                    case 2:
                        gamePadIndex = cont3Player;
                        break;
                    case 3:
                        gamePadIndex = cont4Player;
                        break;
                }
                // Controller pNum is read only when player slot pNum holds a character, which ties
                // pad reads to slot occupancy as well as to the pad's own assignment.
                if (player[pNum] != null)
                {
                    switch (pNum)
                    {
                        case 0:
                            gamePadState[pNum] = GamePad.GetState(PlayerIndex.One);
                            gamePadIndex = cont1Player;
                            break;
                        case 1:
                            gamePadState[pNum] = GamePad.GetState(PlayerIndex.Two);
                            gamePadIndex = cont2Player;
                            break;
                        case 2:
                            gamePadState[pNum] = GamePad.GetState(PlayerIndex.Three);
                            gamePadIndex = cont3Player;
                            break;
                        case 3:
                            gamePadState[pNum] = GamePad.GetState(PlayerIndex.Four);
                            gamePadIndex = cont4Player;
                            break;
                    }

                    // Holding Back and Start together on any read pad quits, in any mode.
                    if (gamePadState[pNum].Buttons.Back == ButtonState.Pressed && gamePadState[pNum].Buttons.Start == ButtonState.Pressed) quit();

                    // pNum is the controller and gamePadIndex is the player slot it controls. A pad
                    // that drives the keyboard player's slot is skipped here.
                    if (gamePadIndex != keybdPlayer && gamePadIndex != -1 && player[gamePadIndex] != null)
                    {
                        // Pad movement and actions need the character alive with health above zero
                        // and not stunned.
                        if (player[gamePadIndex].health > 0 && player[gamePadIndex].stunTime <= 0)
                        {
                            // Any stick movement switches the pad into control, which also stops
                            // the keyboard crouch checks from running.
                            if (gamePadState[pNum].ThumbSticks.Left.X != 0 || gamePadState[pNum].ThumbSticks.Left.Y != 0) { XboxControl = true; }//Toggles on Xbox controller once used

                            if (XboxControl)
                            {

                                // Horizontal input is passed as the raw stick value, so partial
                                // tilt gives partial speed if moveHor scales by it.
                                player[gamePadIndex].moveHor(gamePadState[pNum].ThumbSticks.Left.X);
                                // Vertical movement ignores stick values within 0.2 of center, so
                                // small drift does not move the character up or down.
                                if (Math.Abs(gamePadState[pNum].ThumbSticks.Left.Y) > 0.2)
                                {
                                    player[gamePadIndex].moveVert(gamePadState[pNum].ThumbSticks.Left.Y);
                                }

                                // Crouch starts below -0.5 on the stick and ends at -0.5 or above;
                                // crouch is called as a toggle in both cases.
                                if (gamePadState[pNum].ThumbSticks.Left.Y < -0.5)
                                {
                                    if (!player[gamePadIndex].isCrouch)
                                        player[gamePadIndex].crouch();
                                }
                                if (gamePadState[pNum].ThumbSticks.Left.Y >= -0.5)
                                {
                                    if (player[gamePadIndex].isCrouch)
                                        player[gamePadIndex].crouch();
                                }

                                // Start toggles pause on its press edge, but only once this pad
                                // has taken control through stick movement.
                                if (gamePadState[pNum].IsButtonDown(Buttons.Start) && prevGamePadState[pNum].IsButtonUp(Buttons.Start)) { isPaused = !isPaused; }//Pause Game
                            }


                            // Drop-through needs the stick at -0.4 or lower with a fresh jump
                            // press; the bindings are indexed by controller number, not by player
                            // slot.
                            if (gamePadState[pNum].IsButtonDown(BtnJump[pNum]) && prevGamePadState[pNum].IsButtonUp(BtnJump[pNum]))
                            {
                                if (gamePadState[pNum].ThumbSticks.Left.Y <= -0.4 && player[gamePadIndex].canDropThrough())
                                {
                                    player[gamePadIndex].dropthrough();
                                }
                                else
                                {
                                    player[gamePadIndex].jump();
                                }
                            }
                            // Hold and release follow the same edge pattern as the keyboard, so
                            // they depend on prevGamePadState[pNum] being saved at the end of this
                            // block.
                            if (gamePadState[pNum].IsButtonDown(BtnJump[pNum]) && prevGamePadState[pNum].IsButtonDown(BtnJump[pNum])) { player[gamePadIndex].jumpHold(); }
                            if (!gamePadState[pNum].IsButtonDown(BtnJump[pNum]) && prevGamePadState[pNum].IsButtonDown(BtnJump[pNum])) { player[gamePadIndex].jumpRelease(); }

                            // Attack fires every frame the bound button is held, matching the
                            // keyboard attack.
                            if (gamePadState[pNum].IsButtonDown(BtnAtk[pNum])) { player[gamePadIndex].attack(); }
                            if (gamePadState[pNum].IsButtonDown(BtnAct[pNum]) && prevGamePadState[pNum].IsButtonUp(BtnAct[pNum])) { player[gamePadIndex].ActionKeyOnePress(); }
                            if (gamePadState[pNum].IsButtonDown(BtnAct[pNum]) && prevGamePadState[pNum].IsButtonDown(BtnAct[pNum])) { player[gamePadIndex].ActionKeyHold(bullet, attack, effect); }
                            if (gamePadState[pNum].IsButtonUp(BtnAct[pNum]) && prevGamePadState[pNum].IsButtonDown(BtnAct[pNum])) { player[gamePadIndex].ActionKeyRelease(); }

                            if (gamePadState[pNum].IsButtonDown(BtnAct2[pNum]) && prevGamePadState[pNum].IsButtonUp(BtnAct2[pNum])) { player[gamePadIndex].SecondActionKeyOnePress(); }
                            if (gamePadState[pNum].IsButtonDown(BtnAct2[pNum]) && prevGamePadState[pNum].IsButtonDown(BtnAct2[pNum])) { player[gamePadIndex].SecondActionKeyHold(bullet, attack, effect); }
                            if (gamePadState[pNum].IsButtonUp(BtnAct2[pNum]) && prevGamePadState[pNum].IsButtonDown(BtnAct2[pNum])) { player[gamePadIndex].SecondActionKeyRelease(); }
                        }

                        // Debug shoulders act every frame held: with the left trigger under half
                        // they change health by 3 (left passes -3, right passes 3); at half or
                        // more they do the same to mana.
                        if (debug)
                        {
                            if (gamePadState[pNum].Triggers.Left < .5)
                            {
                                if (gamePadState[pNum].IsButtonDown(Buttons.LeftShoulder)) { player[gamePadIndex].damHealth(-3); }
                                if (gamePadState[pNum].IsButtonDown(Buttons.RightShoulder)) { player[gamePadIndex].damHealth(3); }
                            }
                            if (gamePadState[pNum].Triggers.Left >= .5)
                            {
                                if (gamePadState[pNum].IsButtonDown(Buttons.LeftShoulder)) { player[gamePadIndex].damMana(-3); }
                                if (gamePadState[pNum].IsButtonDown(Buttons.RightShoulder)) { player[gamePadIndex].damMana(3); }
                            }
                        }

                        // Combo input needs only health above zero, so a stunned character still
                        // builds its combo string.
                        if (player[gamePadIndex].health > 0)    //Need this so we can't use the combo system while knocked out....
                        {
                            //Combo-handler stuff
                            if ((gamePadState[pNum].ThumbSticks.Left.X >= 0.05) && (prevGamePadState[pNum].ThumbSticks.Left.X < 0.05))
                            {
                                // Stick X crossing 0.05 to the right adds 'f' when facing 'E' or
                                // 'b' when facing 'W'; the next check mirrors this for the left.
                                if (player[gamePadIndex].facing == 'E') { player[gamePadIndex].comboHandler.add('f'); }
                                if (player[gamePadIndex].facing == 'W') { player[gamePadIndex].comboHandler.add('b'); }
                            }
                            if ((gamePadState[pNum].ThumbSticks.Left.X <= -0.05) && (prevGamePadState[pNum].ThumbSticks.Left.X > -0.05))
                            {
                                if (player[gamePadIndex].facing == 'W') { player[gamePadIndex].comboHandler.add('f'); }
                                if (player[gamePadIndex].facing == 'E') { player[gamePadIndex].comboHandler.add('b'); }
                            }
                            // Vertical combo entries need the stick to cross 0.15, higher than the
                            // 0.05 used for horizontal ones.
                            if ((gamePadState[pNum].ThumbSticks.Left.Y <= -0.15) && (prevGamePadState[pNum].ThumbSticks.Left.Y > -0.15)) { player[gamePadIndex].comboHandler.add('d'); } //prevent too much sensitivity
                            if ((gamePadState[pNum].ThumbSticks.Left.Y >= 0.15) && (prevGamePadState[pNum].ThumbSticks.Left.Y < 0.15)) { player[gamePadIndex].comboHandler.add('u'); }
                            if (gamePadState[pNum].IsButtonDown(Buttons.X) && prevGamePadState[pNum].IsButtonUp(Buttons.X)) { player[gamePadIndex].comboHandler.add('a'); }
                            if (gamePadState[pNum].IsButtonDown(Buttons.A) && prevGamePadState[pNum].IsButtonUp(Buttons.A)) { player[gamePadIndex].comboHandler.add('j'); }
                            if (gamePadState[pNum].IsButtonDown(Buttons.B) && prevGamePadState[pNum].IsButtonUp(Buttons.B)) { player[gamePadIndex].comboHandler.add('x'); }
                            if (gamePadState[pNum].IsButtonDown(Buttons.Y) && prevGamePadState[pNum].IsButtonUp(Buttons.Y)) { player[gamePadIndex].comboHandler.add('c'); }

                            // As with the keyboard, the combo string is checked and acted on every
                            // frame for this character.
                            player[gamePadIndex].comboHandler.doCombo(player[gamePadIndex].comboHandler.checkCombo(player[gamePadIndex].comboHandler.comboString));
                        }
                        // Saved only for pads that drive a valid slot other than the keyboard's,
                        // so edge tests for other pads keep their last saved state.
                        prevGamePadState[pNum] = gamePadState[pNum];
                    }
                }
            }

            // Returning here also skips base.Update, so game components such as the frame-rate
            // counter do not update while paused.
            if (isPaused) { return; }
            //Act on objects in the currently loaded Map
            CheckBlock();
            // Props and ladders are moved within the map bounds each frame, the same way blocks
            // are in CheckBlock.
            moveProps();
            moveLadders();
            // Hazards move and hit before zones are checked, so a hazard can damage a player on
            // the same frame that player leaves through a zone.
            checkHazards();
            // A zone hit loads a new map, so everything after this line acts on that map.
            checkZones();
            // These index-based passes age and expire impacts, melee areas, mirages and effects
            // before the next lines use the lists.
            checkImpacts(0);
            // Melee collision runs before checkAttacks(0), so an area still gets its hit test on
            // the frame its age first exceeds its duration.
            checkAttacks(); //Checks melee attacks
            checkAttacks(0);
            checkMirage(0);  //For Mitz's effect when running full speed
            checkEffect(0);
            // Items and physics objects get the player array, block list and map bounds to act on.
            checkItems();
            checkPhysicsObjects();
            // The camera is moved before map.act and the drawing, using player positions from
            // before this frame's player act.
            updateCamera();
            // The map gets its own per-frame step with the player array.
            map.act(player);

            // Counts living players and advances or resets the game-over timer.
            checkGameStatus();

            // Enemies act and run their AI before dead ones are pruned by checkEnemies.
            AI();
            checkEnemies();

            // Each existing player acts with the shared lists, the map and the current settings;
            // bullets fired here are collision-checked below before their first move.
            if (player.Count<Character>() > 0) { for (int i = 0; i < 4; i++) { if (player[i] != null) { player[i].act(gameMode, allyDamage, map.block, bullet, attack, map.destructible, mirage, effect, stunGraphics, noClip, map, player, soundVol); } } }


            // Bullet collision runs before movement, so a speed set by setNextFrameCollision
            // applies to the move that follows.
            checkBullets();
            moveBullets();

            // XNA's base Update runs registered components; it is only reached when not paused.
            base.Update(gameTime);
        }

        /// <summary>
        /// Centers the camera on the average position of living players, clamps it to the map, then
        /// keeps living players horizontally inside a play rectangle centered on that average.
        /// Worked example with an 800-wide viewport on a 2000-wide map: average X 1200 gives
        /// viewport X 800; 1800 gives 1200 (pinned to the right edge); 300 gives 0.
        /// </summary>
        public void updateCamera()
        {
            // Dead players are left out, so the camera follows the survivors.
            float xbar = 0, ybar = 0;           //Initialize variable to the average X and Y of all the players.
            int count = 0;                      //Initialize count to 0
            foreach (Character p in player)     //Iterate once for each player in the array
            {
                if (p != null)                  //If p isn't null
                {
                    if (!p.isDead && p != null)
                    {
                        xbar += p.position.X;       //Add this player's X position to the running total
                        ybar += p.position.Y;       //Add this player's Y position to the running total
                        count++;                    //Increase the count by 1
                    }
                }
            }
            xbar /= count;                      //Divide the running total of all X positions by the count to obtain the average X position of all players
            ybar /= count;                      //Divide the running total of all Y positions by the count to obtain the average Y position of all players

            //Restrict the viewport to the bounds of the current map
            if (xbar > (map.BG.location.Width) - viewportRect.Width / 2)
            {
                // Near the right edge the viewport is pinned so its right side matches the map's
                // width.
                viewportRect.X = map.BG.location.Width - viewportRect.Width;
            }
            if (xbar < viewportRect.Width / 2)
            {
                viewportRect.X = 0;
            }
            // Between the two edges the viewport X is the average minus half the width; the checks
            // are exclusive, so only one of these three applies.
            if (xbar >= viewportRect.Width / 2 && xbar < map.BG.location.Width - viewportRect.Width / 2)
            {
                viewportRect.X = (int)xbar - viewportRect.Width / 2;
            }
            // A map no wider than the viewport is shown from X 0 whatever the average.
            if (!(map.BG.location.Width > viewportRect.Width))
            {
                viewportRect.X = 0;
            }
            // Vertical tracking with a 480-high viewport on a 1000-high map: an average Y of 300
            // gives viewport Y 60, and boundingRect is moved with it.
            if (ybar > viewportRect.Height / 2 && ybar <= map.BG.location.Height - viewportRect.Height / 2)
            {
                viewportRect.Y = (int)ybar - viewportRect.Height / 2;
                boundingRect.Y = (int)ybar - boundingRect.Height / 2;
            }
            // Past the lower limit the viewport still centers on the average, then the next check
            // pulls it back; average Y 900 gives 660, then 520.
            if (ybar > viewportRect.Height / 2 && ybar > map.BG.location.Height - viewportRect.Height / 2)
            {
                viewportRect.Y = (int)ybar - viewportRect.Height / 2;
                boundingRect.Y = (int)ybar - boundingRect.Height / 2;
            }
            // Keeps the viewport bottom at the map bottom: with map bottom 1000 and height 480, Y
            // becomes 520.
            if (viewportRect.Bottom > map.BG.location.Height)
            {
                viewportRect.Y = map.BG.location.Bottom - viewportRect.Height;
                boundingRect.Y = map.BG.location.Bottom - boundingRect.Height;
            }
            // Near the top of a tall map the viewport starts at 0; boundingRect.Y is not changed
            // in this branch.
            if (ybar <= viewportRect.Height / 2 && map.BG.location.Height > viewportRect.Height)
            {
                viewportRect.Y = 0;
            }
            // A map shorter than the viewport is bottom-aligned: a 400-high map in a 480-high view
            // gives Y -80, so the view spans -80 to 400.
            if (map.BG.location.Height < viewportRect.Height)
            {
                viewportRect.Y = -(viewportRect.Height - map.BG.location.Height);
                boundingRect.Y = -(viewportRect.Height - map.BG.location.Height);
            }

            // The camera transform is centered on the viewport, so Draw coordinates are world
            // coordinates and screen elements must add viewportRect.X and Y.
            localCam.position.X = viewportRect.Width / 2 + viewportRect.X;
            localCam.position.Y = viewportRect.Height / 2 + viewportRect.Y;

            //Determine the center of the bounding rectangle
            boundingRect.X = (int)xbar - boundingRect.Width / 2;

            //Loop to keep the players in the play field
            foreach (Character p in player)
            {
                // Only the horizontal edges are enforced. With a 760-wide rectangle and players at
                // 100 and 900, the average is 500, the bounds run 120 to 880, and both players are
                // clamped to those edges.
                if (p != null)
                {
                    if (!p.isDead)
                    {
                        if (p.position.X <= boundingRect.Left) p.position.X = boundingRect.Left;

                        if (p.position.X >= boundingRect.Right) p.position.X = boundingRect.Right;
                    }
                }
            }


        }

        /// <summary>
        /// Advances every bullet once; it runs after checkBullets, so any speed set there is used
        /// by this move.
        /// </summary>
        public void moveBullets()
        {
            if (bullet.Count > 0)
            {
                foreach (RAttack b in bullet)
                {
                    b.move();
                }
            }
        }

        /// <summary>
        /// Adds a hit spark at the given point with a random texture, random starting angle and
        /// random spin, to be drawn by DrawEffects and expired by checkImpacts.
        /// </summary>
        public void Impact(float x, float y)
        {

            // Picks an index from 0 up to one less than the texture count, 0 to 4 with the five
            // loaded in LoadContent.
            int impactNum = random.Next(impactGraphics.Count<Texture2D>());       //Chooses randomly from impactGraphics with a random number
            string name = @"Art\GUI\Impact" + impactNum;                          //Chooses seed for Sprite name
            Texture2D graphic = impactGraphics[impactNum];                        //Grabs the image associated with impactNum to use as the graphic for the constructor
            // The rectangle is offset by half the texture's size from the hit point, with a layer
            // depth of 0.22.
            Sprite j = new Sprite(graphic, name, new Rectangle((int)x + graphic.Width / 2, (int)y + graphic.Height / 2, graphic.Width, graphic.Height), .22f, false);
            j.rotation = MathHelper.ToRadians((float)random.NextDouble() * 360);                   //Sets image's starting rotation to be a random value in radians
            // The spin is drawn in degrees first: NextDouble 0.8 gives 12 - 7.5 = 4.5 degrees,
            // about 0.0785 radians per step.
            j.setRotationInc(MathHelper.ToRadians((float)(random.NextDouble() * 15) - 7.5f));      //Sets the rotation increment to random value in radians between -7.5 and 7.5.
            impact.Add(j);
        }

        /// <summary>
        /// Sets a bullet's speed to the gap between it and the face of the target it will hit,
        /// divided along its travel angle. Worked example: bullet Y 100, target top 130, gap 30; at
        /// rotation π/2 (sin 1) speed becomes 30, at π/6 (sin 0.5) it becomes 60.
        /// </summary>
        public void setNextFrameCollision(RAttack bullet, Rectangle destinationCollision)
        {
            // Both start at 1 but are always reassigned by one of the branches below.
            float compSetSpeed = 1, largerSetSpeed = 1;


            // When the bullet is above or below the target, the vertical gap is used; otherwise it
            // is beside the target and the horizontal gap is used.
            if (bullet.position.Y > destinationCollision.Bottom || bullet.position.Y < destinationCollision.Top)
            {
                if (bullet.position.Y > destinationCollision.Bottom)
                {
                    compSetSpeed = (destinationCollision.Bottom - bullet.position.Y);
                }
                else
                {
                    compSetSpeed = (destinationCollision.Top - bullet.position.Y); //We want the shot to always move towards the area it's trying to bounce off of.
                }
                // Dividing by sin turns the vertical gap into a distance along the bullet's
                // rotation; the sign of the gap follows which face is nearer.
                largerSetSpeed = (float)(compSetSpeed / Math.Sin(bullet.rotation));
            }
            else
            {
                // Left of the target the gap is to the left face, otherwise to the right face,
                // both measured as target minus bullet position.
                if (bullet.position.X < destinationCollision.Left)
                {
                    compSetSpeed = (destinationCollision.Left - bullet.position.X);
                }
                else
                {
                    compSetSpeed = -(bullet.position.X - destinationCollision.Right);
                }
                // The horizontal case divides by cos of the rotation in the same way.
                largerSetSpeed = (float)(compSetSpeed / Math.Cos(bullet.rotation));
            }

            // The bullet keeps this speed until its slowed counter, set by the caller, runs out in
            // checkBullets.
            bullet.speed = largerSetSpeed;
        }

        //Code for checking bullet collision against the map geometry.
        public void checkBullets()
        {
            // Tests each bullet against the map bounds, solid blocks, live destructibles, players
            // and enemies. Whenever a bullet is removed it calls itself again and returns, so the
            // scan restarts from the first bullet on a list that is no longer being enumerated.
            if (bullet.Count > 0)
            {
                // The order of checks sets priority: leaving the map, then blocks, destructibles,
                // players and enemies, with the first removal ending this pass.
                foreach (RAttack rAtk in bullet)
                {
                    //First check to see if the bullet is out of bounds. If it is, remove it.
                    if (!map.BG.location.Contains(rAtk.collisionRect()))
                    {
                        // A bullet whose collision rectangle is not fully inside the map
                        // background is dropped without an impact spark.
                        bullet.Remove(rAtk);
                        checkBullets();
                        return;
                    }

                    //If the bullet still has any slow time left, slow it down more.
                    if (rAtk.slowed > 0)
                    {
                        // slowed is set to 2 when a collision line hit shortens the speed; it
                        // drops to 1 on the next pass and at 0 the base speed returns.
                        rAtk.slowed--;
                        if (rAtk.slowed <= 0)
                        {
                            rAtk.speed = rAtk.baseSpeed; //Bullets lose their stutter and go back to full-speed
                        }
                    }

                    //Then, check to see if the bullet is colliding with any blocks, destructibles, players, enemies and so on.
                    if (map.block.Count > 0)
                    {
                        // Blocks marked passable are skipped entirely, so bullets fly through
                        // them.
                        foreach (Block b in map.block)
                        {
                            if (!b.isPassable)
                            {
                                // The collision line looking ahead hitting a block shortens the
                                // bullet's speed so its next move ends at the block face.
                                if (rAtk.collisionLine().Intersects(b.location()))
                                {
                                    setNextFrameCollision(rAtk, b.location());
                                    rAtk.slowed = 2;
                                }
                                // An actual overlap removes the bullet and leaves a spark at its
                                // position.
                                if (b.location().Intersects(rAtk.collisionRect()))
                                {
                                    bullet.Remove(rAtk);
                                    Impact(rAtk.position.X, rAtk.position.Y);
                                    checkBullets();
                                    return;
                                }
                            }
                        }
                    }
                    // Destructibles with health left get the same look-ahead slowing; an overlap
                    // deals the bullet's damage, sparks and removes the bullet.
                    if (map.destructible.Count > 0) { foreach (Destructible d in map.destructible) { if (d.health > 0) { if (rAtk.collisionLine().Intersects(d.collisionRect())) { setNextFrameCollision(rAtk, d.collisionRect()); rAtk.slowed = 2; } if (d.collisionRect().Intersects(rAtk.collisionRect())) { d.damHealth(rAtk.damage); Impact(rAtk.position.X, rAtk.position.Y); bullet.Remove(rAtk); checkBullets(); return; } } } }
                    // Player hits skip the firer and need a targetable, living player on another
                    // team or allyDamage on. A hit sparks, damages, knocks back, stuns, runs both
                    // characters' hooks, and only for another team adds the target's level to the
                    // firer's XP.
                    if (player.Count<Character>() > 0) { foreach (Character p in player) { if (p != rAtk.Firer() && p != null && p.isTargetable) { if (p.health > 0) { if (rAtk.Firer().teamNumber != p.teamNumber || allyDamage == true) { if (rAtk.collisionLine().Intersects(p.collisionRect())) { setNextFrameCollision(rAtk, p.collisionRect()); rAtk.slowed = 2; } if (p.collisionRect().Intersects(rAtk.collisionRect())) { Impact(rAtk.position.X, rAtk.position.Y); p.damHealth(rAtk.damage); p.knockback(rAtk); p.stun(rAtk.stunDur); rAtk.Firer().OnConnect(rAtk, p); p.OnHit(rAtk, rAtk.Firer()); if(rAtk.Firer().teamNumber != p.teamNumber){ rAtk.Firer().xpEarned += p.charLevel; }  bullet.Remove(rAtk); checkBullets(); return; } } } } } }
                    // Enemy hits need a different team, with no allyDamage path. XP gained is
                    // level times damage over 10: level 3 and damage 20 give 6.
                    if (map.enemy.Count > 0) { foreach (Character e in map.enemy) { if (e != rAtk.Firer() && rAtk.Firer().teamNumber != e.teamNumber && e.isTargetable) { if (e.health > 0) { if (rAtk.collisionLine().Intersects(e.collisionRect())) { setNextFrameCollision(rAtk, e.collisionRect()); rAtk.slowed = 2; } if (e.collisionRect().Intersects(rAtk.collisionRect())) { Impact(rAtk.position.X, rAtk.position.Y); e.damHealth(rAtk.damage); e.knockback(rAtk); e.stun(rAtk.stunDur); rAtk.Firer().OnConnect(rAtk, e); e.OnHit(rAtk, rAtk.Firer()); rAtk.Firer().xpEarned += e.charLevel * rAtk.damage / 10f; bullet.Remove(rAtk); checkBullets(); return; } } } } }
                }
            }
        }

        /// <summary>
        /// Tests each live melee area against destructibles, enemies and players. A hit target is
        /// made invulnerable for the area's invulDur, so an area that lasts several frames does not
        /// hit the same target again while that invulnerability lasts.
        /// </summary>
        public void checkAttacks()
        {
            if (attack.Count > 0)
            {
                // Unlike checkBullets, nothing is removed here, so one area can hit several
                // targets in the same frame.
                foreach (attackArea atk in attack)
                {
                    //Check attack collision against destructible objects
                    if (map.destructible.Count > 0)
                    {
                        // Destructibles need health left and no invulnerability timer running.
                        foreach (Destructible d in map.destructible)
                        {
                            // The destructible gets damage and invulnerability only, with no
                            // knockback and no hooks.
                            if (d.health > 0 && d.invulTimer <= 0)
                            {
                                if (atk.collisionRect().Intersects(d.collisionRect()))
                                {
                                    d.damHealth(atk.damage);
                                    d.invul(atk.invulDur);
                                }
                            }
                        }
                    }

                    //Check collision against enemy objects
                    if (map.enemy.Count > 0)
                    {
                        // Enemies are hit only by areas from another team; allyDamage does not
                        // apply to them.
                        foreach (Character c in map.enemy)
                        {
                            // atk.ch is the owner of the area; owners never hit themselves.
                            if (c != atk.ch && !c.isDead && atk.ch.teamNumber != c.teamNumber)
                            {
                                if (!(c.invulTime > 0))
                                {
                                    if (c.collisionRect().Intersects(atk.collisionRect()))
                                    {
                                        c.damHealth(atk.damage);
                                        c.knockback(atk);
                                        c.invul(atk.invulDur);
                                        atk.ch.OnConnect(atk, c);
                                        c.OnHit(atk, atk.ch);
                                        atk.ch.xpEarned += c.charLevel * atk.damage / 10f;
                                    }
                                }
                            }
                        }
                    }

                    //Check collision against friendly objects
                    foreach (Character c in player)
                        {
                            // Players can be hit by another team, by anyone when allyDamage is on,
                            // or by anyone in mode 4.
                            if (c != null)
                            {
                                if (c != atk.ch && !c.isDead)
                                {
                                    // In versus, allyDamage is already set by checkMenu, so the
                                    // gameMode 4 test matters only if the mode is reached another
                                    // way.
                                    if ((atk.ch.teamNumber != c.teamNumber || allyDamage == true) || gameMode == 4)
                                    {
                                        if (!(c.invulTime > 0))
                                        {
                                            if (c.collisionRect().Intersects(atk.collisionRect()))
                                            {
                                                c.damHealth(atk.damage);
                                                c.knockback(atk);
                                                c.invul(atk.invulDur);
                                                atk.ch.OnConnect(atk, c);
                                                c.OnHit(atk, atk.ch);
                                                // Same-team hits still deal damage but earn no XP.
                                                if (atk.ch.teamNumber != c.teamNumber) 
                                                {
                                                    atk.ch.xpEarned += c.charLevel * atk.damage / 10f; 
                                                }
                                            }
                                        }
                                    }
                                } 
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Gives each enemy its regular act step and then its AI decision. Enemies share the same
        /// bullet, attack and effect lists as players, so what they spawn is handled by the same
        /// checks.
        /// </summary>
        public void AI()
        {
            if (map.enemy.Count > 0)
            {
                foreach (Character c in map.enemy)
                {
                    // Enemies always pass false for noClip.
                    c.act(gameMode, allyDamage, map.block, bullet, attack, map.destructible, mirage, effect, stunGraphics, false, map, player, soundVol);

                    // The AI sees players, the map, blocks, destructibles and hazards.
                    c.AI(player, map, map.block, map.destructible, map.hazard);
                }
            }
        }
        /// <summary>
        /// Runs each hazard's cooldown and movement, then applies its damage, knockback and
        /// invulnerability to any player or enemy it touches, skipping targets that are already
        /// invulnerable.
        /// </summary>
        public void checkHazards()
        {
            if (map.hazard.Count > 0)
            {
                foreach (Hazard h in map.hazard)
                {
                    // Cooldown runs first so a delay that ends this frame lets the hazard hit on
                    // the same frame.
                    h.cooldown();
                    // Hazards move inside the map background bounds.
                    h.move(map.BG.location);
                    if (player.Count<Character>() > 0)
                    {
                        foreach (Character p in player)
                        {
                            if (p != null)
                            {
                                // A hazard with delay remaining neither hits nor, in DrawHazards,
                                // is drawn.
                                if (!(h.delay > 0))
                                {
                                    if (h.collisionRect().Intersects(p.collisionRect()))
                                    {
                                        if (!(p.invulTime > 0))
                                        {
                                            p.damHealth(h.damage);
                                            p.knockback(h);
                                            p.invul(h.invul);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (map.enemy.Count > 0)
                    {
                        foreach (Character e in map.enemy)
                        {
                            if (!(h.delay > 0))
                            {
                                if (h.collisionRect().Intersects(e.collisionRect()))
                                {
                                    if (!(e.invulTime > 0))
                                    {
                                        e.damHealth(h.damage);
                                        e.knockback(h);
                                        e.invul(h.invul);
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Loads the zone's target map and then places every existing player at the zone's point,
        /// overriding the start position loadMap set. The play rectangle is rebuilt around that
        /// point and the camera is centered there.
        /// </summary>
        public void useZone(Zone z)
        {
            // loadMap replaces this.map, so after this line map refers to the new level.
            loadMap(z.nextMap);
            foreach (Character c in player)
            {
                if (c != null)
                {
                    // The rectangle keeps the size loadMap gave it and is centered on the zone
                    // point; this is repeated for each player with the same result.
                    boundingRect = new Rectangle(z.x - boundingRect.Width / 2, z.y - boundingRect.Height / 2, boundingRect.Width, boundingRect.Height);
                    localCam.position = new Vector2(z.x, z.y);
                    c.position.X = z.x;
                    c.position.Y = z.y;
                }
            }
        }

        /// <summary>
        /// Uses the first zone touched by any player and then returns, so one zone transition
        /// happens per frame at most.
        /// </summary>
        public void checkZones()
        {
            if (map.zone.Count > 0)
            {
                if (player.Count<Character>() > 0)
                {
                    foreach (Zone z in map.zone)
                    {
                        foreach (Character p in player)
                        {
                            if (p != null)
                            {
                                if (z.location.Intersects(p.collisionRect()))
                                {
                                    useZone(z);
                                    // useZone has already loaded the new map, so this Remove runs
                                    // on the new map's zone list, and the return ends the loop
                                    // over the old one.
                                    map.zone.Remove(z);
                                    return;
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Outside gameplay the timer stays at 0. In gameplay it counts frames with no living
        /// player and resets when anyone is alive; at 511 frames it resets and returns to the
        /// title.
        /// </summary>
        public void checkGameStatus()
        {
            if (gameMode < 3) { gameOverTime = 0; }
            else
            {
                int aliveCount = 0;
                if (gameMode >= 3)
                {
                    foreach (Character c in player)
                    {
                        if (c != null)
                        {
                            if (!c.isDead) { aliveCount++; }
                        }
                    }
                }
                // At 60 frames per second, 510 frames is 8.5 seconds, which matches DrawGameOver's
                // fade reaching full black at 510.
                if (aliveCount <= 0) { gameOverTime++; if (gameOverTime > 510) { gameOverTime = 0; gameOver(); } }
                else { gameOverTime = 0; }
            }
        }

        /// <summary>
        /// Ages each impact and removes those older than 3 frames. After a removal it restarts from
        /// the same index, since later items have shifted down, and returns so the outer loop does
        /// not continue on shifted indexes.
        /// </summary>
        public void checkImpacts(int index)
        {
            if (impact.Count > 0)
            {
                for (int i = index; i < impact.Count; i++)
                {
                    ((Sprite)impact[i]).age++;
                    // Example with three impacts where index 1 expires: it is removed, the call
                    // from 1 ages the former index 2, and index 0 is not aged twice.
                    if (((Sprite)impact[i]).age > 3) { impact.RemoveAt(i); checkImpacts(i); return; }
                }
            }
        }

        /// <summary>
        /// Ages each melee area and drops it once its age exceeds its duration, using the same
        /// restart-at-index pattern as checkImpacts.
        /// </summary>
        public void checkAttacks(int index)
        {
            if (attack.Count > 0)
            {
                for (int i = index; i < attack.Count; i++)
                {
                    attack[i].age++;

                    // Example: with duration 5 an area is kept through age 5 and removed on the
                    // frame its age reaches 6.
                    if (attack[i].age > attack[i].duration) { attack.RemoveAt(i); checkAttacks(i); return; }
                }
            }
        }

        /// <summary>
        /// Moves, ages and fades each afterimage, and removes it once its age passes 20, with the
        /// same restart-at-index pattern.
        /// </summary>
        public void checkMirage(int index)
        {
            if (mirage.Count > 0)
            {
                for (int i = index; i < mirage.Count; i++)
                {
                    Sprite m = (Sprite)mirage[i];
                    m.move(map.BG.location);
                    m.age++;
                    // The fade factor is (15 - age) / 20: age 5 gives 0.5, age 10 gives 0.25 and
                    // age 15 gives 0.
                    float shrink = (15 - m.age) / 20f;
                    m.setColor(m.col * shrink);
                    if (m.age > 20) { mirage.RemoveAt(i); checkMirage(i); return; }
                }
            }
        }

        /// <summary>
        /// Moves each effect and counts its age down, removing it when age reaches 0 or less;
        /// unlike mirages, effects count down rather than up.
        /// </summary>
        public void checkEffect(int index)
        {
            if (effect.Count > 0)
            {
                for (int i = index; i < effect.Count; i++)
                {
                    Sprite e = (Sprite)effect[i];
                    e.move(map.BG.location);
                    // A sprite added with age 30 is removed on the 30th call after it is added.
                    e.age--;

                    // Rebuilding the color from red, green and blue alone makes alpha 1, so
                    // effects stay fully opaque while they live.
                    e.setColor(new Color(e.col.R / 255f, e.col.G / 255f, e.col.B / 255f) * 1f);
                    if (e.age <= 0) { effect.RemoveAt(i); checkEffect(i); return; }
                }
            }
        }

        /// <summary>
        /// Removes enemies whose deadTime has fallen below -180, one per call, restarting the scan
        /// after each removal so the foreach never continues on a changed list.
        /// </summary>
        public void checkEnemies()
        {
            if (map.enemy.Count > 0)
            {
                foreach (Character c in map.enemy)
                {
                    // Removing and calling again repeats until no enemy in the list meets the
                    // test.
                    if (c.deadTime < -180) { map.enemy.Remove(c); checkEnemies(); return; }
                }
            }
        }

        /// <summary>
        /// Lets every item act, then removes at most one item that reports it should go; any others
        /// wait for later frames.
        /// </summary>
        public void checkItems()
        {
            if (map.item.Count > 0)
            {
                foreach (var itemEntry in map.item)
                {
                    Item i = (Item)itemEntry;
                    i.act(map.item, player, map.BG.location, map.block, map.destructible);
                }
                // A separate loop is used so items acting above never see the list change
                // mid-enumeration.
                foreach (var itemEntry in map.item)
                {
                    Item i = (Item)itemEntry;
                    if (i.remove()) { map.item.Remove(i); return; }
                }
            }
        }

        /// <summary>
        /// Same two-pass pattern as checkItems for physics objects, with at most one removal per
        /// frame, read from the remove field.
        /// </summary>
        public void checkPhysicsObjects()
        {
            if (map.physicsObjects.Count > 0)
            {
                foreach (var itemEntry in map.physicsObjects)
                {
                    PhysicsObject i = (PhysicsObject)itemEntry;
                    i.act(map.physicsObjects, player, map.BG.location, map.block, map.destructible);
                }
                foreach (var itemEntry in map.physicsObjects)
                {
                    PhysicsObject i = (PhysicsObject)itemEntry;
                    if (i.remove) { map.physicsObjects.Remove(i); return; }
                }
            }
        }

        /// <summary>
        /// Disposes and forgets sound instances that are stopped or paused; the loop walks a copy
        /// made by ToList so removing from activeSounds during it is allowed.
        /// </summary>
        private void playSounds()
        {
            if (!soundOn) { return; }
            if (activeSounds.Count() > 0)
            {
                // Paused sounds are treated the same as stopped ones and disposed.
                foreach (SoundEffectInstance s in activeSounds.ToList())
                {
                    if (s.State == SoundState.Stopped || s.State == SoundState.Paused) { s.Dispose(); activeSounds.Remove(s); }
                }
            }
        }

        /// <summary>
        /// Fills the config object from its storage; Initialize must call this before reading any
        /// config values.
        /// </summary>
        private void loadConfig()
        {
            config.loadConfig();
        }

        /// <summary>
        /// Not called in this class.
        /// </summary>
        private void saveConfig()
        {
            config.saveConfig();
        }

        //Method for swapping Maps
        public void loadMap(int map)
        {
            // A fresh Map instance provides the lookup; the chosen level is taken from it by
            // number below.
            Map tempMap = new Map(Content);
            // Mirages, impacts and bullets from the old map are cleared; attack and effect lists
            // are left as they are.
            mirage.Clear();
            impact.Clear();
            bullet.Clear();
            // this.map is needed because the parameter named map hides the field.
            this.map = tempMap.GetMap(map);
            // A huge play rectangle during the first camera pass means updateCamera cannot clamp
            // players to the old bounds while they are being moved to the new start point.
            boundingRect = new Rectangle(-50, -50, 5000000, 5000000);//Make this big enough for maps to interact with the physics engine. We'll worry about making sure we're under the maximum size for camera rectangles later.
            // Every existing player starts at the map's single start point.
            for (int i = 0; i < 4; i++)
            {
                if (player[i] != null)
                {
                    player[i].position = new Vector2(this.map.startX, this.map.startY);
                }
            }

            // The first pass places the viewport over the new start point.
            updateCamera();
            // The play rectangle is then shrunk to 40 pixels narrower than the viewport, as tall
            // as it, and bottom-aligned to the map.
            boundingRect.Width = viewportRect.Width - 40;
            boundingRect.Height = viewportRect.Height;
            boundingRect.Y = this.map.BG.location.Height - boundingRect.Height;

            // The second pass centers the resized play rectangle on the players and re-clamps the
            // viewport.
            updateCamera();

            // Music is checked on every map load so a change of track happens with the map.
            playMusic();
        }

        /// <summary>
        /// Starts the map's song with looping and the music volume, unless the same song is already
        /// active; a map without a song leaves current music playing.
        /// </summary>
        public void playMusic()
        {
            if (map.bgMusic != null)
            {
                // The two checks are separate ifs, so after the first starts a song the second
                // sees it and compares names; the names then match and it does nothing.
                if (MediaPlayer.Queue.ActiveSong == null)
                {
                    MediaPlayer.Play(map.bgMusic);
                    MediaPlayer.IsRepeating = true;
                    MediaPlayer.Volume = musicVol;
                }
                // A song is compared by name, so loading another map with the same track does not
                // restart it.
                if (MediaPlayer.Queue.ActiveSong != null)
                {
                    if (map.bgMusic.Name != MediaPlayer.Queue.ActiveSong.Name) //If this map doesn't have the same song, start playing this song.
                    {
                        MediaPlayer.Play(map.bgMusic);
                        MediaPlayer.IsRepeating = true;
                        MediaPlayer.Volume = musicVol;
                    }
                }
            }
        }

        //All of these draw methods are built to only draw what's being used in the map. Sure have to update them every time a new stuffThing is created, but at least it should be faster.
        public void DrawBackground()
        {
            //Draw the map's background image
            map.BG.Draw(spriteBatch, viewportRect);
        }

        /// <summary>
        /// Players are hidden during character select (mode 2) but drawn in every other mode, with
        /// debug overlays when debug is on.
        /// </summary>
        public void DrawPlayers()
        {
            if (player.Count<Character>() > 0 && gameMode != 2)
            {
                foreach (Character p in player)
                {
                    if (p != null)
                    {
                        if (p.isVisible) { p.draw(spriteBatch, viewportRect); }
                        if (debug) { p.debugDraw(spriteBatch, smallFont); }
                    }
                }
            }
        }

        /// <summary>
        /// Only enemies whose rectangle overlaps or lies inside the viewport are drawn.
        /// </summary>
        public void DrawEnemies()
        {
            if (map.enemy.Count > 0)
            {
                foreach (Character c in map.enemy)
                {
                    // Intersects already covers Contains for a non-empty rectangle, so either test
                    // passing means at least part of the enemy is on screen.
                    if (viewportRect.Contains(c.collisionRect()) || viewportRect.Intersects(c.collisionRect()))
                    {
                        if (c.isVisible) { c.draw(spriteBatch, viewportRect); }
                        if (debug) { c.debugDraw(spriteBatch, smallFont); }
                    }
                }
            }
        }

        /// <summary>
        /// Bullets are all drawn, with no viewport test; debug mode adds their collision boxes.
        /// </summary>
        public void DrawBullets()
        {
            if (bullet.Count > 0)
            {
                foreach (RAttack b in bullet)
                {
                    b.Draw(spriteBatch);
                    if (debug) { b.debugDraw(spriteBatch, Square); }
                }
            }
        }

        /// <summary>
        /// Melee areas are drawn only when their rectangle touches the viewport.
        /// </summary>
        public void DrawAttacks()
        {
            if (attack.Count > 0)
            {
                for (int i = 0; i < attack.Count; i++)
                {
                    Rectangle atkRect = attack[i].collisionRect();
                    if (viewportRect.Contains(atkRect) || viewportRect.Intersects(atkRect))
                    {
                        attack[i].Draw(spriteBatch, viewportRect);
                    }
                }
            }
        }

        /// <summary>
        /// Moves each block's sprite within the map bounds each frame before anything collides with
        /// it.
        /// </summary>
        public void CheckBlock()
        {
            if (map.block.Count > 0)
            {
                foreach (Block b in map.block)
                {
                    b.sprite.move(map.BG.location); //Got to make sure we keep the blocks locked to the camera and keep them from exceeding the bounds of the viewport.
                }
            }
        }

        /// <summary>
        /// Draws all block sprites with their debug overlay when debug is on.
        /// </summary>
        public void DrawPlatforms()
        {
            if (map.block.Count > 0)
            {
                foreach (Block b in map.block)
                {
                    b.sprite.Draw(spriteBatch, viewportRect);
                    if (debug) { b.sprite.debugDraw(spriteBatch, Content); }
                }
            }
        }

        /// <summary>
        /// Draws every item with no viewport test, plus its debug box in debug mode.
        /// </summary>
        public void DrawItems()
        {
            if (map.item.Count > 0)
            {
                foreach (Item i in map.item)
                {
                    i.Draw(spriteBatch, viewportRect);
                    if (debug) { i.debugDraw(spriteBatch, Square); }
                }
            }
        }

        /// <summary>
        /// Same as DrawItems for physics objects.
        /// </summary>
        public void DrawPhysicsObjects()
        {
            if (map.physicsObjects.Count > 0)
            {
                foreach (PhysicsObject i in map.physicsObjects)
                {
                    i.Draw(spriteBatch, viewportRect);
                    if (debug) { i.debugDraw(spriteBatch, Square); }
                }
            }
        }

        /// <summary>
        /// Moves every prop within the map bounds; called from Update before hazards.
        /// </summary>
        public void moveProps()
        {
            if (map.prop.Count > 0)
            {
                foreach (Sprite s in map.prop)
                {
                    s.move(map.BG.location);
                }
            }
        }

        /// <summary>
        /// Moves every ladder within the map bounds.
        /// </summary>
        public void moveLadders()
        {
            if (map.ladder.Count > 0)
            {
                foreach (Sprite l in map.ladder)
                {
                    l.move(map.BG.location);
                }
            }
        }

        /// <summary>
        /// Draws all props with optional debug overlays.
        /// </summary>
        public void DrawProps()
        {
            if (map.prop.Count > 0)
            {
                foreach (Sprite s in map.prop)
                {
                    s.Draw(spriteBatch, viewportRect);
                    if (debug) { s.debugDraw(spriteBatch, Content); }
                }
            }
        }

        /// <summary>
        /// Draws all ladders with optional debug overlays.
        /// </summary>
        public void DrawLadders()
        {
            if (map.ladder.Count > 0)
            {
                foreach (Sprite l in map.ladder)
                {
                    l.Draw(spriteBatch, viewportRect);
                    if (debug) { l.debugDraw(spriteBatch, Content); }
                }
            }
        }

        /// <summary>
        /// Hazards still waiting out a delay are not drawn, matching checkHazards where they cannot
        /// hit, but their debug overlay is drawn either way.
        /// </summary>
        public void DrawHazards()
        {
            if (map.hazard.Count > 0)
            {

                foreach (Hazard h in map.hazard)
                {
                    if (!(h.delay > 0))
                    {
                        h.Draw(spriteBatch, viewportRect);
                    }
                    if (debug) { h.debugDraw(spriteBatch, Content); }
                }
            }
        }

        /// <summary>
        /// Each character draws its own HUD, given its slot number, the mode and the viewport.
        /// </summary>
        public void DrawHUD()
        {
            if (player.Length > 0)
            {
                for (int i = 0; i < player.Length; i++)
                {
                    if (player[i] == null)
                    { continue; }
                    player[i].drawHUD(spriteBatch, i, gameMode, viewportRect, menuFont);
                }
            }

            if (isPaused)
            {
                // The text is placed near the viewport center in world coordinates, since the
                // batch uses the camera transform.
                spriteBatch.DrawString(font, "PAUSED", new Vector2(viewportRect.X + viewportRect.Width / 2 - 30, viewportRect.Y + viewportRect.Height / 2 - 15), Color.LimeGreen);
            }
        }

        /// <summary>
        /// Fades the screen to black as gameOverTime rises and shows the game-over image after 60
        /// frames. With BackToFront sorting, the image at depth 0.0001 is drawn in front of the
        /// fade at 0.0002.
        /// </summary>
        public void DrawGameOver()
        {
            if (gameOverTime > 0 && gameOverTime < 510)
            {
                // Alpha is gameOverTime / 2 / 255: at 255 frames it is 0.5, at 510 it would be 1.
                spriteBatch.Draw(Square, viewportRect, null, new Color(0, 0, 0, (gameOverTime / 2f) / 255f), 0, Vector2.Zero, SpriteEffects.None, 0.0002f);
            }
            if (gameOverTime >= 510)
            {
                // At 510 and above the overlay is fully opaque.
                spriteBatch.Draw(Square, viewportRect, null, new Color(0f, 0f, 0f, 1f), 0, Vector2.Zero, SpriteEffects.None, 0.0002f);
            }
            if (gameOverTime > 60)
            {
                // The image is centered in the viewport at its native size.
                spriteBatch.Draw(GameOverImg, new Rectangle(viewportRect.X + viewportRect.Width / 2 - GameOverImg.Width / 2, viewportRect.Y + viewportRect.Height / 2 - GameOverImg.Height / 2, GameOverImg.Width, GameOverImg.Height), null, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0.0001f);
            }
        }

        /// <summary>
        /// Debug-only drawing of zones and of map areas as translucent white boxes; debugDraw calls
        /// it.
        /// </summary>
        public void DrawZones()
        {
            if (map.zone.Count > 0)
            {
                foreach (Zone z in map.zone)
                {
                    z.draw(spriteBatch);
                }
            }
            if (map.area.Count > 0)
            {
                foreach (Area a in map.area)
                {
                    spriteBatch.Draw(Square, a.location, new Color(1, 1, 1, .3f));
                }
            }
        }

        /// <summary>
        /// Draws every destructible with optional debug overlay.
        /// </summary>
        public void DrawDestructibles()
        {
            if (map.destructible.Count > 0)
            {
                foreach (Destructible d in map.destructible)
                {
                    d.Draw(spriteBatch, viewportRect);
                    if (debug) { d.debugDraw(spriteBatch, Content); }
                }
            }
        }

        /// <summary>
        /// Draws impacts, mirages and effects in that order; the final layering comes from each
        /// sprite's depth, since the batch sorts BackToFront.
        /// </summary>
        public void DrawEffects()
        {
            if (impact.Count > 0)
            {
                foreach (Sprite i in impact)
                {
                    i.Draw(spriteBatch, viewportRect);
                }
            }
            if (mirage.Count > 0)
            {
                foreach (Sprite m in mirage)
                {
                    m.Draw(spriteBatch, viewportRect);
                }
            }
            if (effect.Count > 0)
            {
                foreach (Sprite e in effect)
                {
                    e.Draw(spriteBatch, viewportRect);
                }
            }
        }

        /// <summary>
        /// Draws the selection screen and joined flags only while in character select.
        /// </summary>
        public void DrawCharSelect()
        {
            if (gameMode == 2)
            {
                charSelect.draw(spriteBatch, viewportRect, playerJoined, menuFont, Content);
            }
        }

        /// <summary>
        /// Draws the title image scaled to the viewport height when the viewport is taller,
        /// right-aligned, and the three entries with the cursor beside the chosen one.
        /// </summary>
        public void DrawTitleMenu()
        {
            Rectangle titleRect = viewportRect;
            float scaling = 1;
            // The image is only scaled up; a viewport shorter than the image leaves the scale at
            // 1.
            if (titleRect.Height > TitleScreen.Height)
            {
                scaling = (float)titleRect.Height / (float)TitleScreen.Height;
            }
            titleRect.Width = (int)(TitleScreen.Width * scaling);
            // Right-aligning means a wide image can extend past the viewport's left edge.
            titleRect.X = (viewportRect.Right - titleRect.Width);
            spriteBatch.Draw(TitleScreen, titleRect, Color.White);

            // Entries start a tenth of the image width in from its left edge, halfway down.
            Vector2 titleMenuPos = new Vector2(titleRect.X + titleRect.Width / 10, titleRect.Top + titleRect.Height / 2);
            Vector2 menuCursorPos = new Vector2(titleMenuPos.X - 40, titleMenuPos.Y + 30);
            Vector2 menuMove = new Vector2(0, 30);
            Vector2 menuMove2 = new Vector2(0, 30);

            // The cursor moves 30 pixels per step: menuSelect 1 is 30 below the base and sits by
            // "Game Start" at the same offset, 3 by "Quit" at 90. For -2 it is drawn 60 above the
            // base.
            spriteBatch.Draw(menuCursor, menuCursorPos + menuMove * (menuSelect - 1), Color.White);

            spriteBatch.DrawString(menuFont, "Game Start", titleMenuPos + menuMove, Color.White);

            menuMove += menuMove2;
            spriteBatch.DrawString(menuFont, "Versus Mode", titleMenuPos + menuMove, Color.White);

            menuMove += menuMove2;

            spriteBatch.DrawString(menuFont, "Quit", titleMenuPos + menuMove, Color.White);
        }



        /// <summary>
        /// Clears the screen, opens one sprite batch with the camera's transform and BackToFront
        /// sorting, and draws either the title or every level layer. Because of the sort mode,
        /// layer depth decides what covers what, not the order of these calls.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // This is the line that makes the displayed screen equals the
            // Current state of the game
            GraphicsDevice.Clear(Color.Black);

            // Every Draw helper relies on this one Begin and End; any of them calling Begin again
            // would fail.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone, null, localCam.getTransformation(graphics.GraphicsDevice));

            //Check the mode and draw accordingly
            if (gameMode == 1)
            {//Title
                DrawTitleMenu();
            }

            if (gameMode != 1) //If not the title menu
            {
                //Draw all of the Drawable types currently in the level.
                DrawBackground();
                DrawEffects();
                DrawPlayers();
                DrawEnemies();
                DrawProps();
                DrawHazards();
                DrawPlatforms();
                DrawBullets();
                DrawAttacks();
                DrawDestructibles();
                DrawItems();
                DrawPhysicsObjects();
                DrawHUD();
                DrawGameOver();

                DrawCharSelect();

                // Called in every non-title mode; it returns without drawing unless debug is on.
                debugDraw();
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Debug overlays: mouse position in world coordinates, slot assignments during character
        /// select, viewport size, per-player stats and combo state, ground rectangles, block areas,
        /// each player's current block, and a line test from player 0 to the mouse.
        /// </summary>
        public void debugDraw()
        {
            #region Debug

            if (debug)
            {
                DrawZones();
                // Mouse coordinates are in screen pixels, so the viewport offset is added to get
                // world coordinates.
                int mouseX = Mouse.GetState().X + viewportRect.Left;
                int mouseY = Mouse.GetState().Y + viewportRect.Top;
                spriteBatch.DrawString(smallFont, "Mouse X: " + mouseX.ToString() + ", Y: " + mouseY.ToString(), new Vector2(viewportRect.Left + 12, viewportRect.Top + 110), Color.OrangeRed);
                // Slot and join readouts appear only during character select.
                if (gameMode == 2)
                {
                    spriteBatch.DrawString(smallFont, "Controller 1 Player: " + cont1Player, new Vector2(viewportRect.Left + 12, viewportRect.Top + 72), Color.LightGreen);
                    spriteBatch.DrawString(smallFont, "Controller 2 Player: " + cont2Player, new Vector2(viewportRect.Left + 12, viewportRect.Top + 84), Color.LightGreen);
                    spriteBatch.DrawString(smallFont, "Controller 3 Player: " + cont3Player, new Vector2(viewportRect.Left + 12, viewportRect.Top + 96), Color.LightGreen);
                    spriteBatch.DrawString(smallFont, "Controller 4 Player: " + cont4Player, new Vector2(viewportRect.Left + 12, viewportRect.Top + 108), Color.LightGreen);
                    spriteBatch.DrawString(smallFont, "Keyboard Player: " + keybdPlayer, new Vector2(viewportRect.Left + 12, viewportRect.Top + 120), Color.LightGreen);

                    spriteBatch.DrawString(smallFont, "Player 1 Joined: " + playerJoined[0], new Vector2(viewportRect.Left + 260, viewportRect.Top + 72), Color.LightGreen);
                    spriteBatch.DrawString(smallFont, "Player 2 Joined: " + playerJoined[1], new Vector2(viewportRect.Left + 260, viewportRect.Top + 84), Color.LightGreen);
                    spriteBatch.DrawString(smallFont, "Player 3 Joined: " + playerJoined[2], new Vector2(viewportRect.Left + 260, viewportRect.Top + 96), Color.LightGreen);
                    spriteBatch.DrawString(smallFont, "Player 4 Joined: " + playerJoined[3], new Vector2(viewportRect.Left + 260, viewportRect.Top + 108), Color.LightGreen);
                }
                spriteBatch.DrawString(smallFont, viewportRect.Width.ToString(), new Vector2(viewportRect.Right - 100, viewportRect.Top + 50), Color.LightGreen);
                spriteBatch.DrawString(smallFont, viewportRect.Height.ToString(), new Vector2(viewportRect.Right - 100, viewportRect.Top + 65), Color.LightGreen);

                //Draw player stats
                for (int i = 0; i < player.Count<Character>(); i++)
                {

                    if (player[i] != null)
                    {
                        // Each player's stats are drawn in a column 150 pixels wide, starting 50
                        // in from the viewport's left.
                        spriteBatch.DrawString(font, "P" + (i+1).ToString(), new Vector2(viewportRect.X + 50 + 150 * i, viewportRect.Y + 120), Color.Yellow);
                        spriteBatch.DrawString(smallFont, "X: " + player[i].position.X, new Vector2(viewportRect.X + 50 + 150 * i, viewportRect.Y + 150), Color.DarkRed);
                        spriteBatch.DrawString(smallFont, "Y: " + player[i].position.Y, new Vector2(viewportRect.X + 50 + 150 * i, viewportRect.Y + 162), Color.DarkBlue);
                        spriteBatch.DrawString(smallFont, "HP: " + player[i].health, new Vector2(viewportRect.X + 50 + 150 * i, viewportRect.Y + 174), Color.Red);
                        spriteBatch.DrawString(smallFont, "MP: " + player[i].mana, new Vector2(viewportRect.X + 50 + 150 * i, viewportRect.Y + 186), Color.Blue);
                        spriteBatch.DrawString(smallFont, "LV: " + player[i].charLevel + ", XP: " + player[i].xpEarned + "/" + player[i].xpNeeded, new Vector2(viewportRect.X + 50 + 150 * i, viewportRect.Y + 198), Color.Cyan);
                        spriteBatch.DrawString(smallFont, player[i].comboHandler.comboString, new Vector2(viewportRect.X + 50 + 150 * i, viewportRect.Y + 210), Color.White);
                        spriteBatch.DrawString(smallFont, player[i].dummyString, new Vector2(viewportRect.X + 50 + 150 * i, viewportRect.Y + 222), Color.White);

                        // Rows are spaced 12 pixels by each entry's index from IndexOf.
                        foreach (string s in player[i].comboString)
                        {
                            int yPos = player[i].comboString.IndexOf(s);
                            spriteBatch.DrawString(smallFont, s, new Vector2(viewportRect.X + 50 + 150 * i, viewportRect.Y + yPos * 12), Color.White);
                        }
                        foreach (int s in player[i].activeCombo)
                        {
                            int yPos = player[i].activeCombo.IndexOf(s);
                            spriteBatch.DrawString(smallFont, s.ToString(), new Vector2(viewportRect.X + 125 + 150 * i, viewportRect.Y + yPos * 12), Color.White);
                        }

                    }
                }

                //Draw box to represent ground
                foreach (Rectangle sr in map.sRect)
                {
                    // Ground rectangles are drawn at depth 0, the front of a BackToFront batch.
                    spriteBatch.Draw(Square, sr, null, new Color(1f, 1f, 1f) * 0.3f, 0, Vector2.Zero, SpriteEffects.None, 0);
                }

                foreach (Block block in map.block)
                {
                    Block tempBlock = block;
                    spriteBatch.Draw(Square, tempBlock.sprite.collisionRect(), new Color(.8f, .8f, .3f) * 0.1f);
                }

                spriteBatch.DrawString(smallFont, bullet.Count.ToString(), new Vector2(viewportRect.X + 50, viewportRect.Bottom - 30), Color.LightGreen);
                spriteBatch.DrawString(smallFont, map.enemy.Count.ToString(), new Vector2(viewportRect.X + 50, viewportRect.Bottom - 18), Color.LightPink);

                foreach (Character p in player)
                {
                    if (p != null)
                    {
                        if (p.currBlock != null)
                        {
                            // Each player's current block is tinted with that player's color.
                            spriteBatch.Draw(Square, p.currBlock.location(), p.playerColor * 0.2f);
                        }
                    }
                }
                #region DebugLineDraw
                if (player[0] != null)
                {
                    // The line runs from player 0 to the mouse in world coordinates, matching the
                    // conversion used for the mouse readout.
                    debugLine.startPt = player[0].position;
                    debugLine.endPt = new Vector2(viewportRect.X + Mouse.GetState().X, viewportRect.Y + Mouse.GetState().Y);
                    debugLine.draw(spriteBatch, Square, Color.Red * .7f);

                    Rectangle zonebounds = Rectangle.Empty;

                    spriteBatch.Draw(Square, zonebounds, null, new Color(1f, 1f, 0f) * 0.3f, 0, Vector2.Zero, SpriteEffects.None, 0);

                    spriteBatch.DrawString(smallFont, debugLine.length().ToString(), new Vector2(viewportRect.Right - 100, viewportRect.Top + 15), Color.Pink);
                    Line viewportLine = new Line(new Vector2(viewportRect.X, viewportRect.Y), new Vector2(viewportRect.Right, viewportRect.Bottom));
                    viewportLine.draw(spriteBatch, Square);
                    Point intersectPoint = Point.Zero;
                    // Tests the mouse line against the viewport's diagonal and marks the crossing
                    // point with a 4-pixel square.
                    if (viewportLine.Intersects(debugLine, ref intersectPoint))
                    {
                        spriteBatch.DrawString(smallFont, "Intersection!", new Vector2(viewportRect.X + +viewportRect.Width / 2, viewportRect.Top + viewportRect.Height / 2), Color.HotPink);
                        spriteBatch.Draw(Square, new Rectangle(intersectPoint.X - 2, intersectPoint.Y - 2, 4, 4), Color.LimeGreen);
                    }

                    if (map.enemy.Count > 0)
                    {
                        foreach (Character e in map.enemy)
                        {
                            // Enemies crossed by the mouse line are tinted red.
                            if (debugLine.Intersects(e.collisionRect()))
                            {
                                spriteBatch.Draw(Square, e.collisionRect(), null, new Color(1f, 0f, 0f) * 0.5f, 0, Vector2.Zero, SpriteEffects.None, 0);
                            }

                        }
                    }

                    if (map.block.Count > 0)
                    {
                        foreach (Block block in map.block)
                        {
                            Block tempBlock = block;
                            // Only a 5-pixel strip along the top of each block is tested against
                            // player 0's velocity line and tinted red on a hit.
                            Rectangle blockTempcollisionRect = new Rectangle(tempBlock.location().X, tempBlock.location().Y, tempBlock.location().Width, 5);
                            if (player[0].velLine.Intersects(blockTempcollisionRect))
                            {
                                spriteBatch.Draw(Square, blockTempcollisionRect, null, new Color(1f, 0f, 0f) * 0.5f, 0, Vector2.Zero, SpriteEffects.None, 0);
                            }
                        }
                    }
                }
                #endregion
            }

            #endregion
        }
    }
    #endregion
}
