using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Globalization;
using System.Threading;
using System.Collections;
using System.IO;

namespace VelveRo
{
    //Main Game, or "Game1", which resists namespace changes as this project has not yet successfully figured out how to
    //Navigate around this issue through having a proper "Program.cs" file to work with in this program.

    public class Game1 : Microsoft.Xna.Framework.Game
    {
        //The frame of our game.
        GraphicsDeviceManager graphics;

        //The Viewport that allows us to ignore the frame.
        SpriteBatch spriteBatch;

        //The Screen
        Rectangle viewportRect;

        //Our "kill Zone"
        Rectangle boundingRect;

        //Through the Main Game File,
        //we load textures used for the game, like the selection screen,
        //The GUI, Fonts, and even Impact and Stun effects.

        Texture2D[] impactGraphics;
        Texture2D[] stunGraphics;

        SpriteFont font;
        SpriteFont smallFont;
        SpriteFont menuFont;

        Map map;

        //Other things to load.
        Texture2D HUD;
        Texture2D Square;
        Texture2D TitleScreen;
        Texture2D menuCursor;
        Texture2D GameOverImg;

        //The character selection screen.
        CharSelect charSelect;

        //Nice to have a random number
        Random random = new Random();
        ConfigHandler config = new ConfigHandler();


        //Our camera. We can declare what player is being looked at with this.
        Camera2d localCam = new Camera2d();
        int localPlayer = 0;

        /*
         * Player array
         * Originally with the thought of a 4-player game,
         * We have since moved on to something less complicated,
         * The versus mode, where 4 players can compete on normal matches.
         */

        Character[] player = new Character[4];

        PlayerProfile[] profile = new PlayerProfile[4];

        /*
         * We list every sound of every character in the game (upto 4, one per player)
         * So we can stop all sounds at once, rather than letting a sound keep playing.
         */
        public List<SoundEffectInstance> activeSounds = new List<SoundEffectInstance>();

        /*
         * Sound settings. Set by the configuration file.
         */
        public bool soundOn = true;
        public bool musicOn = true;

        public float soundVol = 0.7f;
        public float musicVol = 0.7f;

        //Meant to lock out players from using the keyboard if they're using an Xbox controller.
        //Problem is, one cannot use both at the same time.
        bool XboxControl = false;

        //Our controller states.
        KeyboardState prevKeyboardState = Keyboard.GetState();
        /// <summary>
        /// All four entries start from pad One. Each is overwritten with its own pad's state after
        /// that pad's first update.
        /// </summary>
        GamePadState[] prevGamePadState =
        { GamePad.GetState(PlayerIndex.One), 
            GamePad.GetState(PlayerIndex.One), 
            GamePad.GetState(PlayerIndex.One), 
            GamePad.GetState(PlayerIndex.One)};

        //Our keys we are using in the keyboard.
        //Setting to variables means we don't have to worry about having to calculate each key.
        public Keys KeybdJump = Keys.Space;
        public Keys KeybdAtk = Keys.Z;
        public Keys KeybdAct = Keys.X;

        public Keys KeybdLeft = Keys.Left;
        public Keys KeybdRight = Keys.Right;
        public Keys KeybdUp = Keys.Up;
        public Keys KeybdDown = Keys.Down;

        //Buttons are set to players, so any player can use the keyboard, or any controller they want.
        public Buttons[] BtnJump = { Buttons.A, Buttons.A, Buttons.A, Buttons.A};
        public Buttons[] BtnAtk = {Buttons.X, Buttons.X, Buttons.X, Buttons.X };
        public Buttons[] BtnAct = { Buttons.Y, Buttons.Y, Buttons.Y, Buttons.Y };

        //Bullets! All the bullets are really part of the fabric of this game.
        ArrayList bullet = new ArrayList();
        //This one affects the impact, since impact is in this file.
        ArrayList impact = new ArrayList();
        /*
         * Instead of just "flashing", how a mirage would work,
         * I made it fade.
         */
        ArrayList mirage = new ArrayList();
        /*
         * Effects are effects, different to mirage because they count down and vanish.
         */
        ArrayList effect = new ArrayList();
        //Attacks are created when characters attack melee.
        List<attackArea> attack = new List<attackArea>();

        //Rectangles that can be used, they just serve as "attack" hitboxes.
        List<Rectangle> meleeAtkArea = new List<Rectangle>();

        //Pausing is broken. Don't bother with it.
        bool isPaused = false;

        /// <summary>
        /// Any value above 2 counts as in play for the input and game-status checks.
        /// </summary>
        int gameMode = 1; //1 is title menu, 2 is character select, 3 is single player, 4 is versus mode.

        /*
         * "chosen mode" is what the game started in, set from the title menu
         * and applied once the character select is finished.
         */

        int chosenMode = 3;

        /*
         * At the end of the game the screen just fades to black and load in the title screen.
         */
        int menuSelect = 1;
        int gameOverTime = 0;

        //VERY USEFUL. Pressing numpad 0 toggles debug mode.
        public bool debug = false;
        //Press the numpad decimal key in debug mode to clip through walls.
        bool noClip = false;

        //This is set off by the "ally damage" variable. It's only on in versus mode.
        bool allyDamage = false;
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);

            //We add a Framecounter to the game because we need to keep stuff running at 60 fps.
            Components.Add(new FrameRateCounter(this));
            Content.RootDirectory = "Content";
        }
        /// <summary>
        /// The config must be loaded before the back buffer size is set, because the resolution and
        /// fullscreen flag come from it.
        /// </summary>
        protected override void Initialize()
        {
            /*
             * The initialize Method. We invariantly start the game, then load the config.
             */
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
            
            //We get our config.

            loadConfig();

            //We set the viewport size from the config.

            this.graphics.PreferredBackBufferWidth = config.resolutionWidth;
            this.graphics.PreferredBackBufferHeight = config.resolutionHeight;

            //Yeah anyway set us to fullscreen if updates is correct.
            if (config.isFullScreen)
            {
                // ToggleFullScreen switches the current state, so it is called only when the
                // config asks for fullscreen. ApplyChanges then applies the size.
                graphics.ToggleFullScreen();
            }

            //Apply is sent to the viewport, based on what it is decided.
            graphics.ApplyChanges();

            //We get the user's config settings for music and sound volume. 
            soundVol = config.soundVol;
            musicVol = config.musicVol;

            
            //Our viewport rectangle is created. We're not actually the bounding rect yet as we're not in a level.
            viewportRect = new Rectangle(this.GraphicsDevice.Viewport.X,
                this.GraphicsDevice.Viewport.Y,
                this.GraphicsDevice.Viewport.Width,
                this.GraphicsDevice.Viewport.Height);

            // The kill box is inset 25 px horizontally and 15 px vertically on each side of the
            // viewport.
            boundingRect = new Rectangle(this.GraphicsDevice.Viewport.X + 25,
                this.GraphicsDevice.Viewport.Y + 15,
                this.GraphicsDevice.Viewport.Width - 50,
                this.GraphicsDevice.Viewport.Height - 30);

            base.Initialize();
        }

        protected override void LoadContent()
        {
            //Important stuff takes place in here.

            //We start the spritebatch.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            //We'll load our GUI for the HUD, Title Screen and Cursor.
            Texture2D bg = Content.Load<Texture2D>("Art\\Maps\\cheapBG");
            HUD = Content.Load<Texture2D>("Art\\GUI\\HUD");
            Square = Content.Load<Texture2D>("Art\\GUI\\Square");
            TitleScreen = Content.Load<Texture2D>("Art\\Screens\\SWTitleFlat");
            menuCursor = Content.Load<Texture2D>("Art\\Screens\\MenuCursor");

            //We also load our fonts used for the game.
            font = Content.Load<SpriteFont>("Fonts\\GameFont");
            smallFont = Content.Load<SpriteFont>("Fonts\\SmallFont");
            menuFont = Content.Load<SpriteFont>("Fonts\\menuFont");

            //This is what is displayed at the end of the game.
            GameOverImg = Content.Load<Texture2D>("Art\\GUI\\GameOver");

            //We create an array for our impact so we can determine the size of the array on Graphics.

            impactGraphics = new Texture2D[5] { 
            Content.Load<Texture2D>("Art\\GUI\\Impact1"),
            Content.Load<Texture2D>("Art\\GUI\\Impact2"),
            Content.Load<Texture2D>("Art\\GUI\\Impact3"),
            Content.Load<Texture2D>("Art\\GUI\\Impact4"),
            Content.Load<Texture2D>("Art\\GUI\\Impact5")};

            //Much like impact, we do the same for the stun graphics.

            Texture2D stun = Content.Load<Texture2D>("Art\\Props\\Star1");
            stunGraphics = new Texture2D[1] { stun };
            // The title screen also needs a map, because updateCamera and the draw code read
            // map.BG.
            loadMap(-2); //And we load the map from the title menu file.
        }

        protected override void UnloadContent()
        {
        }

        private void quit()
        {
            //We can stop the media and quit at any time, by pressing Esc on keyboard, back on xbox.
            MediaPlayer.Stop();
            this.Exit();
        }

        /*
         * Currently set to banish everyone from the game and reload the title screen.
         */

        private void gameOver()
        {
            
            gameMode = 1;
            // Dropping all characters means the next character select starts with every slot
            // empty.
            player = new Character[4];
            loadMap(-2);

        }
        /*
         * This activates the menu's options. When an option is selected
         * it does several things.
         */
        private void checkMenu(int i)
        {
            if (gameMode == 1)
            {
                // The hidden entry skips character select. Player 0 is fixed to Nodachi and map -1
                // is loaded.
                if (i == -2)
                {
                    gameMode = 3;
                    player[0] = new Nodachi(Content);
                    allyDamage = false;
                    loadMap(-1);
                }
                // The menu values are 1 for single player via select, 2 for versus with ally
                // damage, 3 for quit and -2 for the hidden quick start.
                if (i == 1)
                {
                    gameMode = 2;
                    charSelect = new CharSelect(Content);
                    allyDamage = false;
                    chosenMode = 3;
                }
                if (i == 2)
                {
                    gameMode = 2;
                    charSelect = new CharSelect(Content);
                    allyDamage = true;
                    chosenMode = 4;
                }
                if (i == 3)
                {
                    quit();
                }
            }
        }

            /*
             * After the player characters are set, this finally relays it into the chosen mode.
             */

        public void finalizeCharacterSelect()
        {
            int playerCount = 0;
            /*
             * Players that have not picked a character stay null in the array,
             * which creates the effect of the player not being in the game.
             */

            foreach (Character c in player)
            {
                if (c != null)
                {
                    playerCount++;
                }
            }

            if (playerCount > 0)
            {
                // A mode change happens only when at least one slot has a character. Otherwise
                // Enter or Start leaves the game in character select.
                gameMode = chosenMode;

                if(gameMode == 3) //Single player
                loadMap(0);
                if (gameMode == 4) //Versus Battle
                    loadMap(10000);

            }
        }
        /*
         * Update means do the next step.
         * The controls for update always check, if an XBox Controller is being detected, or
         * it checks for all 4 controllers, and processes commands one by one.
         */
        protected override void Update(GameTime gameTime)
        {
            //First thing first, we can hit escape to exit the game.
            if (Keyboard.GetState().IsKeyDown(Keys.Escape))
                this.quit();

            //Checking the title screen menu.
            if (gameMode == 1)
            {
                KeyboardState keyboardState = Keyboard.GetState();
                if (keyboardState.IsKeyDown(Keys.Down) && prevKeyboardState.IsKeyUp(Keys.Down))
                {
                    menuSelect++;
                    XboxControl = false;
                }
                if (keyboardState.IsKeyDown(Keys.Up) && prevKeyboardState.IsKeyUp(Keys.Up))
                {
                    menuSelect--;
                    XboxControl = false;
                }
                if (keyboardState.IsKeyDown(Keys.Enter) && prevKeyboardState.IsKeyUp(Keys.Enter))
                {
                    checkMenu(menuSelect);
                }
                // The cursor wraps between 1 and 3. The -2 value is set only after wrapping, so it
                // survives until the next Up or Down press.
                if (menuSelect > 3) menuSelect = 1;
                if (menuSelect < 1) menuSelect = 3;

                // This uses the held key, not an edge. Holding Left while Quit is highlighted
                // switches to the hidden -2 entry, and Enter then starts single player directly.
                if (keyboardState.IsKeyDown(Keys.Left) && menuSelect == 3)
                {
                    menuSelect = -2;
                }
            }
            /*
             * This pauses the game. Its broken, but leaving it in anyway,
             * as it is part of the concept that you can have pause mechanics.
             */
            KeyboardState ks = Keyboard.GetState();
            if (ks.IsKeyDown(Keys.P) && prevKeyboardState.IsKeyUp(Keys.P))
            {
                isPaused = !isPaused;
            }
            //Character selection brings it's own thing to the viewport.
            if (gameMode == 2)
            {
                if (ks.IsKeyDown(Keys.Down) && prevKeyboardState.IsKeyUp(Keys.Down)) charSelect.changeSelection(0, 1, Content);
                if (ks.IsKeyDown(Keys.Up) && prevKeyboardState.IsKeyUp(Keys.Up)) charSelect.changeSelection(0, -1, Content);
                // There is no edge test, so the lock-in repeats every update while the attack key
                // is held.
                if (ks.IsKeyDown(KeybdAtk)) charSelect.lockInSelection(player, 0, Content);
                if (ks.IsKeyDown(Keys.Enter) && prevKeyboardState.IsKeyUp(Keys.Enter)) finalizeCharacterSelect(); 
            }
            //Games that exceed the mode 3 theorem:
            if (gameMode > 2)
            {
                if (player[localPlayer] != null)
                {
                    if ((!player[localPlayer].isDead) && (player[localPlayer].stunTime <= 0))
                    {
                        // Velocity is zeroed only when neither direction is held. If both are
                        // held, the Right branch runs last and wins.
                        if (ks.IsKeyUp(KeybdLeft) && ks.IsKeyUp(KeybdRight))
                        {
                            player[localPlayer].velocity.X = 0;
                        }
                        //The following will prove to be essential for movement.
                        if (ks.IsKeyDown(KeybdLeft))
                        {
                            XboxControl = false;
                            player[localPlayer].velocity.X = -player[localPlayer].speed;
                        }
                        if (ks.IsKeyDown(KeybdRight))
                        {
                            XboxControl = false;
                            player[localPlayer].velocity.X = player[localPlayer].speed;
                        }
                        //Jump.
                        if (ks.IsKeyDown(KeybdJump) && prevKeyboardState.IsKeyUp(KeybdJump))
                        {
                            player[localPlayer].jump();
                        }
                        if (ks.IsKeyDown(KeybdAtk)) player[localPlayer].attack();

                        //Action Keys simply add special actions the character can do on press of one, but if we hold it SEVERAL actions can occur.
                        if (ks.IsKeyDown(KeybdAct) && prevKeyboardState.IsKeyUp(KeybdAct)) player[localPlayer].ActionKeyOnePress();
                        if (ks.IsKeyDown(KeybdAct) && prevKeyboardState.IsKeyDown(KeybdAct)) player[localPlayer].ActionKeyHold(bullet, attack);
                        if (ks.IsKeyUp(KeybdAct) && prevKeyboardState.IsKeyDown(KeybdAct)) player[localPlayer].ActionKeyRelease();

                        //Crouch; which is the only way they can stay crouched right now.
                        if (ks.IsKeyDown(KeybdDown) && (!XboxControl) && (!player[localPlayer].isCrouch)) player[localPlayer].crouch();
                        if (ks.IsKeyUp(KeybdDown) && (!XboxControl) && (player[localPlayer].isCrouch)) player[localPlayer].crouch();

                        //Now let's try to do the same thing, except in the Combo Handler. This is important, too.
                        //You'll just have to learn how it works.
                        if (ks.IsKeyDown(KeybdLeft) && prevKeyboardState.IsKeyUp(KeybdLeft)) 
                        {
                            // Combo input is relative to facing: 'f' means toward the facing
                            // direction and 'b' away from it. With facing 'W', Left is forward.
                            if (player[localPlayer].facing == 'W') player[localPlayer].comboHandler.add('f');
                            if (player[localPlayer].facing == 'E') player[localPlayer].comboHandler.add('b');
                        }
                        if (ks.IsKeyDown(KeybdRight) && prevKeyboardState.IsKeyUp(KeybdRight)) 
                        {
                            if (player[localPlayer].facing == 'W') player[localPlayer].comboHandler.add('b');
                            if (player[localPlayer].facing == 'E') player[localPlayer].comboHandler.add('f');
                        }
                        if (ks.IsKeyDown(KeybdUp) && prevKeyboardState.IsKeyUp(KeybdUp)) player[localPlayer].comboHandler.add('u');
                        if (ks.IsKeyDown(KeybdDown) && prevKeyboardState.IsKeyUp(KeybdDown)) player[localPlayer].comboHandler.add('d');
                        if (ks.IsKeyDown(KeybdAtk) && prevKeyboardState.IsKeyUp(KeybdAtk)) player[localPlayer].comboHandler.add('a');
                        if (ks.IsKeyDown(KeybdAct) && prevKeyboardState.IsKeyUp(KeybdAct)) player[localPlayer].comboHandler.add('x');
                        if (ks.IsKeyDown(KeybdJump) && prevKeyboardState.IsKeyUp(KeybdJump)) player[localPlayer].comboHandler.add('j');
                    }
                }
            }
            //debug!
            if (ks.IsKeyDown(Keys.NumPad0) && prevKeyboardState.IsKeyUp(Keys.NumPad0)) debug = !debug;
            if (debug)
            {
                if (ks.IsKeyDown(Keys.NumPad1) && player[0] != null)
                {
                    player[0].damHealth(-10);
                }
                if (ks.IsKeyDown(Keys.NumPad2) && player[0] != null)
                {
                    player[0].damHealth(10);
                }
                if (ks.IsKeyDown(Keys.Decimal) && prevKeyboardState.IsKeyUp(Keys.Decimal))
                {
                    noClip = !noClip;// this is a real game changer!
                }
            }
            
            // The previous keyboard state is stored here, so every keyboard edge test must stay
            // above this line.
            prevKeyboardState = ks;
            /*
             *  When we get to this part, we see that using the controller is basically the same thing as using the Keyboard, except for,
             *  well, listening in on each controller.
             */
            //list of controllers detected:
            List<PlayerIndex> playerIndex = new List<PlayerIndex>();
            for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
            {
                if (GamePad.GetState(index).IsConnected)
                {
                    playerIndex.Add(index);
                }
            }
            //Controlling the menu.
            if (gameMode == 1)
            {
                for (int i = 0; i < playerIndex.Count; i++)
                {
                    GamePadState gamepadState = GamePad.GetState(playerIndex[i]);
                    if (gamepadState.ThumbSticks.Left.Y != 0)
                    {
                        XboxControl = true;
                    }
                    // These are edge tests: a step is counted only on the update the stick crosses
                    // 0.25, so holding the stick moves the cursor one row. prevGamePadState is
                    // indexed by PlayerIndex, as in character select.
                    if ((gamepadState.ThumbSticks.Left.Y < -0.25) && (prevGamePadState[(int)playerIndex[i]].ThumbSticks.Left.Y >= -0.25))
                    {
                        menuSelect++;
                    }
                    if ((gamepadState.ThumbSticks.Left.Y > 0.25) && (prevGamePadState[(int)playerIndex[i]].ThumbSticks.Left.Y <= 0.25))
                    {
                        menuSelect--;
                    }
                    // Wrapping is applied only after a pad has moved the stick, so keyboard
                    // changes to menuSelect are wrapped by the keyboard block instead.
                    if (menuSelect < 1 && XboxControl)
                    {
                        menuSelect = 3;
                    }

                    if (menuSelect > 3 && XboxControl)
                    {
                        menuSelect = 1;
                    }
                    if (gamepadState.ThumbSticks.Left.X < 0 && menuSelect == 3 && XboxControl)
                    {
                        menuSelect = -2;
                    }
                    // This is a held-button test, so checkMenu runs on every update while A or
                    // Start is down.
                    if (gamepadState.Buttons.A == ButtonState.Pressed || gamepadState.Buttons.Start == ButtonState.Pressed)
                    {
                        checkMenu(menuSelect);

                    }
                    prevGamePadState[(int)playerIndex[i]] = gamepadState;
                }
            }
            //Character Select, working a bit but will need removal upon a game not using a choice of 1 - 7.
            if (gameMode == 2)
            {
                for (int i = 0; i < 4; i++)
                {
                    GamePadState gamepadState;
                    switch (i)
                    {
                        case 0: gamepadState = GamePad.GetState(PlayerIndex.One); break;
                        case 1: gamepadState = GamePad.GetState(PlayerIndex.Two); break;
                        case 2: gamepadState = GamePad.GetState(PlayerIndex.Three); break;
                        case 3: gamepadState = GamePad.GetState(PlayerIndex.Four); break;
                        default: continue;
                    }
                    if ((gamepadState.ThumbSticks.Left.Y > 0.1f) && (prevGamePadState[i].ThumbSticks.Left.Y < 0.1f)) charSelect.changeSelection(i, 1, Content);
                    if ((gamepadState.ThumbSticks.Left.Y < -0.1f) && (prevGamePadState[i].ThumbSticks.Left.Y > -0.1f)) charSelect.changeSelection(i, -1, Content);
                    // Held-button tests like these repeat on every update while the button is
                    // down. Start finalizes as soon as any pad has locked in a character.
                    if (gamepadState.IsButtonDown(Buttons.A)) charSelect.lockInSelection(player, i, Content);
                    if (gamepadState.IsButtonDown(Buttons.Start)) finalizeCharacterSelect();
                    prevGamePadState[i] = gamepadState;

                }
            }
            //Player movement
            for (int i = 0; i < player.Count(); i++)
            {
                if (player[i] != null)
                {
                    GamePadState gamepadState;
                    switch (i)
                    {
                        case 0: gamepadState = GamePad.GetState(PlayerIndex.One); break;
                        case 1: gamepadState = GamePad.GetState(PlayerIndex.Two); break;
                        case 2: gamepadState = GamePad.GetState(PlayerIndex.Three); break;
                        case 3: gamepadState = GamePad.GetState(PlayerIndex.Four); break;
                        default: continue;
                    }
                    //Back quits the game.
                    if (gamepadState.Buttons.Back == ButtonState.Pressed)
                    {
                        this.quit();
                    }
                    // Stunned or dead players take no movement or button input, but combo input
                    // below only requires health above 0.
                    if (player[i].health > 0 && player[i].stunTime <= 0)
                    {
                        if (gamepadState.ThumbSticks.Left.X != 0) XboxControl = true;
                        if (XboxControl)
                        {
                            // Stick deflection scales speed, for example X = 0.5 gives half speed.
                            // When a pad is active this overwrites any velocity the keyboard set
                            // earlier in the update.
                            player[i].velocity.X = player[i].speed * gamepadState.ThumbSticks.Left.X;
                            // -0.5 is the crouch threshold. The two tests cover every Y value, so
                            // crouch always follows the stick while XboxControl is set.
                            if (gamepadState.ThumbSticks.Left.Y < -0.5)
                            {
                                if (!player[i].isCrouch) player[i].crouch();
                            }
                            if (gamepadState.ThumbSticks.Left.Y >= -0.5)
                            {
                                if (player[i].isCrouch) player[i].crouch();
                            }
                            //Pause control by pressing the start button.
                            if (gamepadState.IsButtonDown(Buttons.Start) && prevGamePadState[i].IsButtonUp(Buttons.Start))
                            {
                                isPaused = !isPaused;
                            }
                        }
                        if (gamepadState.IsButtonDown(BtnJump[i]) && prevGamePadState[i].IsButtonUp(BtnJump[i])) player[i].jump();
                        if (gamepadState.IsButtonDown(BtnAtk[i])) player[i].attack();
                        if (gamepadState.IsButtonDown(BtnAct[i]) && prevGamePadState[i].IsButtonUp(BtnAct[i])) player[i].ActionKeyOnePress();
                        if (gamepadState.IsButtonDown(BtnAct[i]) && prevGamePadState[i].IsButtonDown(BtnAct[i])) player[i].ActionKeyHold(bullet, attack);
                        if (gamepadState.IsButtonUp(BtnAct[i]) && prevGamePadState[i].IsButtonDown(BtnAct[i])) player[i].ActionKeyRelease();

                    }
                   /*
                    * Debug using controller!
                    */
                   if(debug)
                   {
                       if (gamepadState.Triggers.Left < 0.5)
                       {
                           //health
                           if (gamepadState.IsButtonDown(Buttons.LeftShoulder)) player[i].damHealth(-3);
                           if (gamepadState.IsButtonDown(Buttons.RightShoulder)) player[i].damHealth(3);
                       }
                       if (gamepadState.Triggers.Left >= 0.5)
                       {
                           //mana
                           if (gamepadState.IsButtonDown(Buttons.LeftShoulder)) player[i].damMana(-3);
                           if (gamepadState.IsButtonDown(Buttons.RightShoulder)) player[i].damMana(3);
                       }
                   }
                   if (player[i].health > 0)
                   {
                       /*
                        *  X or Y direction mean they're doing the same thing. Its just what axis is used, and if health is over 0, 
                        *  dead people cant really do much of anything anymore.
                        */
                       if (gamepadState.ThumbSticks.Left.X >= 0.15 && prevGamePadState[i].ThumbSticks.Left.X < 0.15)
                       {
                           if (player[i].facing == 'E') player[i].comboHandler.add('f');
                           if (player[i].facing == 'W') player[i].comboHandler.add('b');
                       }
                       if (gamepadState.ThumbSticks.Left.X <= -0.15 && prevGamePadState[i].ThumbSticks.Left.X > -0.15)
                       {
                           if (player[i].facing == 'W') player[i].comboHandler.add('f');
                           if (player[i].facing == 'E') player[i].comboHandler.add('b');
                       }
                       if (gamepadState.ThumbSticks.Left.Y <= -0.15 && prevGamePadState[i].ThumbSticks.Left.Y > -0.15) player[i].comboHandler.add('d');
                       if (gamepadState.ThumbSticks.Left.Y >= 0.15 && prevGamePadState[i].ThumbSticks.Left.Y < 0.15) player[i].comboHandler.add('u');
                       if (gamepadState.IsButtonDown(Buttons.X) && prevGamePadState[i].IsButtonUp(Buttons.X)) player[i].comboHandler.add('a');
                       if (gamepadState.IsButtonDown(Buttons.A) && prevGamePadState[i].IsButtonUp(Buttons.A)) player[i].comboHandler.add('j');
                       if (gamepadState.IsButtonDown(Buttons.Y) && prevGamePadState[i].IsButtonUp(Buttons.Y)) player[i].comboHandler.add('x');
                       // Combo matching runs every update for every present slot, including
                       // keyboard input recorded for player 0 earlier in this update.
                       player[i].comboHandler.doCombo((player[i].comboHandler.checkCombo(player[i].comboHandler.comboString)));
                   }
                    prevGamePadState[i] = gamepadState;
                }
            }
            /*
             * This PUSHES the logic. While paused, nothing below is updated.
             */
            if (!isPaused)
            {
                //Attacks and movers must be processed every update.
                //This sums up players from 0 to 3.
                if (player.Count() > 0)
                {
                    // This is fixed at 0..3 because the player array always has four slots. Empty
                    // slots stay null.
                    for (int j = 0; j <= 3; j++)
                    {
                        if (player[j] != null)
                        {
                            //Discussed before, but this is where the direct character movement acts. For the most part.
                            player[j].act(gameMode, allyDamage, map.platform, map.block, bullet, attack, map.destructible, mirage, effect, stunGraphics, noClip, map, player, soundVol);
                        }
                    }
                }
                //Our bullets, we have to move them too.
                moveBullets();
                checkBullets();
                //Moving stuff.
                CheckPlatform();
                moveProps();
                //Hazards do nasty things.
                checkHazards();
                //Zones teleport you.
                checkZones();
                //Impacts disappear after a few updates.
                checkImpacts(0);
                //Attacking with melee attacks is Force.
                checkAttacks();
                // This is the overload that ages and expires attacks. It must follow the
                // hit-testing checkAttacks() so expiry does not drop attacks before they are
                // tested.
                checkAttacks(0);
                //Mirage is a dashing effect.
                checkMirage(0);
                //Special Effects.
                checkEffect(0);
                //Items can be placed in the game, mostly health and mana restorers come in handy.
                checkItems();
                //Updating the camera is mostly per player position.
                updateCamera();
                //The map is Animation.
                map.act(player);
                //Finally we check the game status per game mode to make sure we know when a game is over or not.
                checkGameStatus();
                //The enemies of the map act on their own.
                AI();
                //As we remove enemies when they're dead we can't check them after death...
                checkEnemies();
                base.Update(gameTime);
            }       
        }


        //Locking the current view to the player, or how the logic functions, to showing how the game takes you with it throughout.
        public void updateCamera()
        {
            float tx = 0;
            float ty = 0;
            int count = 0;
            foreach(Character p in player)
            {
                if (p != null)
                {
                    if (!p.isDead)
                    {
                        if (p != null)
                        {
                            tx += p.position.X;
                            ty += p.position.Y;

                            count++;
                        }
                    }
                }
            }
            //Changes to the next screen when it's time.
            tx /= count;
            ty /= count;
            // The camera stops at the right edge of the background so the view never scrolls past
            // it.
            if (tx > map.BG.location.Width - (viewportRect.Width / 2))
            {
                viewportRect.X = map.BG.location.Width - viewportRect.Width;
            }
            if (tx < (viewportRect.Width / 2))
            {
                viewportRect.X = 0;
            }
            if (tx >= (viewportRect.Width / 2) && tx < map.BG.image.Width - (viewportRect.Width / 2))
            {

                    viewportRect.X = (int)tx - viewportRect.Width / 2;
                 
            }
            // A background no wider than the screen always pins the view to X = 0, overriding the
            // tests above.
            if (map.BG.image.Width <= viewportRect.Width)
            {
                viewportRect.X = 0;
            }
            
            
            if (ty > (viewportRect.Height / 2) && ty <= map.BG.image.Height - (viewportRect.Height / 2))
            {
                viewportRect.Y = (int)ty - viewportRect.Height / 2;
                boundingRect.Y = (int)ty - (boundingRect.Height / 2);
            }
            if (ty > (viewportRect.Height / 2) && ty > map.BG.image.Height - (viewportRect.Height / 2))
            {
                viewportRect.Y = (int)ty - viewportRect.Height / 2;
                boundingRect.Y = (int)ty - (boundingRect.Height / 2);
            }
            // This clamps the view and kill box so their bottom edge never goes below the
            // background.
            if (viewportRect.Bottom > map.BG.location.Height)
            {
                viewportRect.Y = map.BG.location.Bottom - viewportRect.Height;
                boundingRect.Y = map.BG.location.Bottom - boundingRect.Height;
            }
            if (ty <= viewportRect.Height / 2 && map.BG.image.Height > viewportRect.Height)
            {
                viewportRect.Y = 0;
            }
            // A short background is aligned to the bottom of the screen, which leaves the extra
            // space above it.
            if (map.BG.image.Height < viewportRect.Height)
            {
                viewportRect.Y = -(viewportRect.Height - map.BG.location.Height);
                boundingRect.Y = -(viewportRect.Height - map.BG.location.Height);
            }
            // The camera centre is derived from the viewport, so the viewport rectangle is the
            // authority and the camera follows it.
            localCam.position.X = viewportRect.Width / 2 + viewportRect.X;
            localCam.position.Y = viewportRect.Height / 2 + viewportRect.Y;

            // The kill box is centred horizontally on the average living-player position. Living
            // players are clamped inside it, which stops co-op players from leaving the screen.
            boundingRect.X = (int)tx - (boundingRect.Width/2);
            foreach (Character p in player)
            {
                if (p != null)
                {
                    if (!p.isDead)
                    {
                        if (p.position.X <= boundingRect.Left)
                            p.position.X = boundingRect.Left;
                        if (p.position.X >= boundingRect.Right)
                            p.position.X = boundingRect.Right;
                    }
                }
            }
        }
        public void moveBullets()
        {
            //Move them fast, too. Or be faster.
            if (bullet.Count > 0)
            {
                foreach (RAttack b in bullet)
                {
                    b.move();
                }
            }
        }

        public void Impact(int x, int y)
        {
            /*
             * This method picks a random impact graphic and adds it at the given position.
             */
            Texture2D s = impactGraphics[random.Next(impactGraphics.Count())];
            // The destination rectangle is offset by half the texture size from the hit point.
            Sprite q = new Sprite(s, new Rectangle(x+s.Width/2, y+s.Height/2,s.Width, s.Height), 0.22f,false);
            q.rotation = MathHelper.ToRadians(((float)random.NextDouble())*360);
            // Spin per update is a random value between -7.5 and 7.5 degrees.
            q.setRotationInc(MathHelper.ToRadians((float)(random.NextDouble()*15)-7.5f));
            impact.Add(q);
        }
        public void checkBullets()
        {
            /*
             * We're trying to check every bullet basically if something happens.
             */

            if (bullet.Count > 0)
            {
                foreach (RAttack b in bullet)
                {
                    
                    // A bullet leaving the background bounds is removed without an impact graphic.
                    if (!map.BG.location.Contains(b.collisionRect()))
                    {
                        bullet.Remove(b);
                        // Removing an item from an ArrayList while a foreach is walking it breaks
                        // the enumerator, so each hit removes one bullet and restarts the whole
                        // scan from the top, and the return ends this pass. Every exit below
                        // follows the same remove, rescan and return pattern, so a single call can
                        // remove several bullets through nested calls.
                        checkBullets();
                        return;

                    }
                    //Bullets stop at blocks.
                    if (map.block.Count > 0)
                    {
                        foreach (Sprite block in map.block)
                        {
                            if (block.location.Intersects(b.collisionRect()))
                            {
                                bullet.Remove(b);
                                Impact(b.position.X, b.position.Y);
                                checkBullets();
                                return;
                            }
                        }
                    }
                    //Destructible objects are destroyed with bullet attacks.
                    //It's best to check these too.
                    if (map.destructible.Count > 0)
                    {
                        foreach (Destructible d in map.destructible)
                        {
                            if (d.health > 0)
                            {
                                if (d.collisionRect.Intersects(b.collisionRect()))
                                {
                                    d.damHealth(b.damage);
                                    Impact(b.position.X, b.position.Y);
                                    bullet.Remove(b);
                                    checkBullets();
                                    return;
                                }
                            }
                        }
                    }
                    //Bullets hitting players.
                    if (player.Count() > 0)
                    {
                        foreach (Character p in player)
                        {
                            if(p != null )
                            if (p != b.Firer())
                            {
                                if (p.isTargetable)
                                {
                                    if (p.health > 0)
                                    {
                                        // Players are damaged by enemy shots, or by anyone's shots
                                        // when allyDamage is on, which is only in versus mode.
                                        if (b.Firer().isEnemy || allyDamage)
                                        {
                                            if (p.collisionRect().Intersects(b.collisionRect()))
                                            {
                                                Impact(b.position.X, b.position.Y);
                                                p.damHealth(b.damage);
                                                p.knockback(b);
                                                p.stun(b.stunDur);
                                                if (b.Firer().isEnemy)
                                                {
                                                    // An enemy firer gains the victim's level as XP. A
                                                    // player firing at enemies gains level * damage / 10
                                                    // instead.
                                                    b.Firer().xpEarned += p.charLevel;
                                                }
                                                    bullet.Remove(b);
                                                    checkBullets();
                                                    return;
                                                
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //Ignore the stuff up above, its the same as the stuff down below.
                    if (map.enemy.Count > 0)
                    {
                        foreach (Character p in map.enemy)
                        {
                            if (p != b.Firer())
                            {
                                // Enemies' own shots never damage other enemies.
                                if (!b.Firer().isEnemy)
                                {
                                    if (p.isTargetable)
                                    {
                                        if (p.health > 0)
                                        {
                                            if (p.collisionRect().Intersects(b.collisionRect()))
                                            {
                                                Impact(b.position.X, b.position.Y);
                                                p.damHealth(b.damage);
                                                p.knockback(b);
                                                p.stun(b.stunDur);
                                                // For example, a level 3 enemy hit for 20 damage
                                                // gives 3 * 20 / 10 = 6 XP.
                                                b.Firer().xpEarned += ((float)p.charLevel*(float)b.damage/10);
                                                bullet.Remove(b);
                                                checkBullets();
                                                return;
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
        public void checkAttacks()
        {
            if (attack.Count > 0)
            {
                foreach (attackArea a in attack)
                {
                    if (map.destructible.Count > 0)
                    {
                        foreach (Destructible d in map.destructible)
                        {
                            // Destructibles use their own invulnerability timer, so a lingering
                            // attack area cannot hit the same object every update.
                            if (d.health > 0 && d.invulTimer <= 0)
                            {
                                if (a.collisionRect().Intersects(d.collisionRect))
                                {
                                    d.damHealth(a.damage);
                                    d.invul(a.invul);
                                }
                            }
                        }
                    }
                    if (map.enemy.Count > 0)
                    {
                        if (!a.ch.isEnemy)
                        {
                            foreach (Character p in map.enemy)
                            {
                                if (p != a.ch)
                                {
                                    if (!p.isDead)
                                    {
                                        // The invul call after a hit is what stops a multi-update
                                        // attack area from hitting the same target on every
                                        // update.
                                        if (p.invulTime <= 0)
                                        {
                                            if (p.collisionRect().Intersects(a.collisionRect()))
                                            {
                                                p.damHealth(a.damage);
                                                p.knockback(a);
                                                p.invul(a.invul);
                                                a.ch.xpEarned += ((float)p.charLevel * (float)a.damage / 10);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    foreach (Character p in player)
                    {
                        if (p != null)
                        {
                            if (p != a.ch)
                            {
                                if (!p.isDead)
                                {
                                    if (a.ch.isEnemy || allyDamage)
                                    {
                                        if (p.invulTime <= 0)
                                        {
                                            if (p.collisionRect().Intersects(a.collisionRect()))
                                            {
                                                p.damHealth(a.damage);
                                                p.knockback(a);
                                                p.invul(a.invul);
                                                if (a.ch.isEnemy)
                                                {
                                                    a.ch.xpEarned += ((float)p.charLevel * (float)a.damage / 10);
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
        }


        /// <summary>
        /// Enemies act and then run their AI in the same update, so AI decisions take effect on the
        /// next act.
        /// </summary>
        public void AI()
        {
            if (map.enemy.Count > 0)
            {
                foreach (Character p in map.enemy)
                {
                    // Enemies always act with noClip false. Only players are affected by the debug
                    // toggle.
                    p.act(gameMode, allyDamage, map.platform, map.block, bullet, attack, map.destructible, mirage, effect, stunGraphics, false, map, player, soundVol);
                    p.AI(player, map.platform, map.block, map.destructible, map.hazard);
                }
            }
        }
        public void checkHazards()
        {
            if (map.hazard.Count > 0)
            {
                foreach (Hazard h in map.hazard)
                {
                    // The cooldown and move steps run once per hazard per update, before any
                    // collision checks.
                    h.cooldown();
                    // Hazards are moved within the background bounds.
                    h.move(map.BG.location);
                    if (player.Count() > 0)
                    {
                        for (int i = 0; i <= 3; i++)
                        {
                            if (player[i] != null)
                            {
                                // A hazard with positive delay is inactive: it does no damage and
                                // is not drawn.
                                if (h.delay <= 0)
                                {
                                    if (h.collisionRect.Intersects(player[i].collisionRect()))
                                    {
                                        if (player[i].invulTime <= 0)
                                        {
                                            player[i].damHealth(h.damage);
                                            player[i].knockback(h);
                                            player[i].invul(h.invul);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Hazards hit enemies with the same rules they apply to players.
                    if (map.enemy.Count > 0)
                    {
                        foreach (Character p in map.enemy)
                        {
                            if (h.delay <= 0)
                            {
                                if (h.collisionRect.Intersects(p.collisionRect()))
                                {
                                    if (p.invulTime <= 0)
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
            }
        }


        /*Atari 2600's "Adventure" games used a "swap" system, where they would instantly change the screen for a match.
         * Here the map changes around you when you enter a zone, and
         * we hope to use this mechanic later on, like unlocking a door.
         */
        public void useZone(Zone z)
        {

            loadMap(z.nextMap);
            foreach (Character p in player)
            {
                if (p != null)
                {
                    // These are set once per present player with the same values, so the result
                    // equals a single assignment.
                    boundingRect = new Rectangle(
                        z.x - boundingRect.Width/2,
                        z.y - boundingRect.Height / 2,
                        boundingRect.Width,
                        boundingRect.Height);
                    // The camera is placed directly on the zone's target point, and the next
                    // updateCamera call clamps it to the new map.
                    localCam.position = new Vector2(z.x, z.y);
                    p.position.X = z.x;
                    p.position.Y = z.y;
                }
            }
        }
        public void checkZones()
        {
            if (map.zone.Count > 0)
            {
                if (player.Count() > 0)
                {
                    foreach (Zone z in map.zone)
                    {
                        foreach (Character p in player)
                        {
                            if (p != null)
                            {
                                if (z.location.Intersects(p.collisionRect()))
                                {
                                    this.useZone(z);
                                    // useZone has already called loadMap, so map here is the map
                                    // that was just loaded. The return stops the loops over the
                                    // old zone list after the first zone used.
                                    map.zone.Remove(z);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /*
         * Checks the game status. While any player is alive the game goes on; otherwise
         * the game over timer runs and we return to the title screen.
         */
        public void checkGameStatus()
        {
            // Outside play modes the counter is held at 0, so no fade is drawn over menus.
            if (gameMode < 3)
            {
                gameOverTime = 0;
            }
            else
            {
                int playersLiving = 0;
                if (gameMode >= 3)
                {
                    foreach (Character p in player)
                    {
                        if (p != null)
                        {
                            if (!p.isDead)
                            {
                                playersLiving++;
                            }
                        }
                    }
                }
                //if no players are alive = game over.
                if (playersLiving <= 0)
                {
                    gameOverTime++;
                    // 255 * 2 + 1 = 511 updates, about 8.5 seconds at 60 fps. This lines up with
                    // DrawGameOver, whose fade alpha is gameOverTime / 2 / 255 and reaches full
                    // black at 510, one update before the reset.
                    if (gameOverTime >= 255 * 2 + 1)
                    {
                        gameOverTime = 0;
                        gameOver();

                    }
                }
                else
                {
                    gameOverTime = 0;
                }
            }
        }
        /*
         * Method to manage the impact sprites so they don't remain and clutter up the screen.
         */
        public void checkImpacts(int index)
        {
            if (impact.Count > 0)
            {
                for (int i = index; i < impact.Count; i++)
                {
                    ((Sprite)impact[i]).age++;
                    if (((Sprite)impact[i]).age > 3)
                    {
                        // RemoveAt shifts the next impact down into slot i. The scan therefore
                        // resumes at i, not 0, so impacts before i, which were already aged this
                        // update, are not aged twice.
                        impact.RemoveAt(i);
                        checkImpacts(i);
                        return;
                    }
                }
            }
        }
        /*
         * Method to manage the attacks so they don't remain and mess with the player.
         */
        public void checkAttacks(int index)
        {
            if (attack.Count > 0)
            {
                for (int i = index; i < attack.Count; i++)
                {
                    attack[i].age++;
                    if (attack[i].age > attack[i].duration)
                    {
                        attack.RemoveAt(i);
                        // Same resume-at-i pattern as checkImpacts. Ageing happens here, after
                        // checkAttacks() has tested hits, so an attack still gets its hit checks
                        // on the update in which it expires.
                        checkAttacks(i);
                        return;
                    }
                }
            }
        }
        /*
         * Method to manage the mirage sprites so they don't remain and clutter up the screen
         * But they fade into nothingness.
         */
        public void checkMirage(int index)
        {
            if (mirage.Count > 0)
            {
                for (int i = index; i < mirage.Count; i++)
                {
                    /*
                     * Pretty straight forward.
                     */
                    Sprite q = (Sprite)mirage[i];
                    q.move(map.BG.location);
                    q.age++;
                    // Alpha is (15 - age) / 90. Age 1 gives 14/90, about 0.16, and age 15 gives 0.
                    // The sprite is dropped at age 16, so a mirage never exceeds about 16%
                    // opacity.
                    q.setColor(new Color((float)q.col.R/255, (float)q.col.G/255, (float)q.col.B/255, (15 - q.age) / 90f));
                    if (q.age > 15)
                    {
                        mirage.RemoveAt(i);
                        // Resumes at the removed index, so each mirage is moved and aged exactly
                        // once per update.
                        checkMirage(i);
                        return;

                    }
                }
            }
        }

        /*
         * Method to manage the Effect sprites. Their age counts down
         * and they are removed once it runs out.
         */

        public void checkEffect(int index)
        {
            if (effect.Count > 0)
            {
                for (int i = index; i < effect.Count; i++)
                {
                    Sprite q = (Sprite)effect[i];
                    q.move(map.BG.location);
                    q.age--;
                    // The Color float constructor clamps each component to 0..1, so 255f means
                    // fully opaque.
                    q.setColor(new Color((float)q.col.R / 255, (float)q.col.G / 255, (float)q.col.B / 255, 255f));
                    if (q.age <= 0)
                    {
                        effect.RemoveAt(i);
                        // Resumes at the removed index so the following effects are not skipped or
                        // counted down twice.
                        checkEffect(i);
                        return;
                    }
                }
            }
        }
        public void checkEnemies()
        {
            if (map.enemy.Count > 0)
            {
                foreach (Character c in map.enemy)
                {
                    // Dead enemies stay in the list, and keep being drawn, until deadTime falls
                    // below -180.
                    if (c.deadTime < -180)
                    {
                        map.enemy.Remove(c);
                        // The enumerator is invalid after Remove, so the scan restarts until no
                        // enemy is below the threshold.
                        checkEnemies();
                        return;
                    }
                }
            }
        }

        public void checkItems()
        {
            /*
             * This method manages items
             */
            if (map.item.Count > 0)
            {
                foreach (Item i in map.item)
                {

                    i.act(map.item, player, map.BG.location, map.platform, map.block, map.destructible);
                }
                foreach (Item i in map.item)
                {
                    if (i.remove)
                    {
                        map.item.Remove(i);
                        // Only the first flagged item is removed per update; any other flagged
                        // items wait for later updates, because the list cannot change during the
                        // foreach.
                        return;
                    }
                }
            }
        }
        private void playSounds()
        {
            // This only prunes finished instances. When sound is off, finished instances are kept
            // in the list.
            if (!soundOn) { return; }
            if (activeSounds.Count() > 0)
            {
                // ToList gives a copy, so removing from activeSounds inside the loop does not
                // break the enumeration.
                foreach (SoundEffectInstance e in activeSounds.ToList())
                {
                    if (e.State == SoundState.Stopped || e.State == SoundState.Paused)
                    {
                        e.Dispose();
                        activeSounds.Remove(e);
                    }
                }
            }
        }

        private void loadConfig()
        {
            config.loadConfig();
        }

        private void saveConfig()
        {
            config.saveConfig();
        }
        /*
         * The map loaded currently does one thing. It just loads the map and moves the position of all living characters
         * to the position set in the level.
         */
        public void loadMap(int map)
        {
            Map nextMap = new Map(Content);
            // Transient objects belong to the old map's coordinates, so they are cleared before
            // the new map is built. Attacks and effects are not cleared here.
            mirage.Clear();
            impact.Clear();
            bullet.Clear();

            this.map = nextMap.GetMap(map);
            // This is a huge temporary box, so the first updateCamera does not clamp the players
            // who were just moved to the map start against the previous map's bounds.
            boundingRect = new Rectangle(-50, -50, 5000000, 5000000);
            for (int i = 0; i < 4; i++)
            {
                if (player[i] != null)
                {
                    player[i].position = new Vector2(this.map.startX, this.map.startY);
                }
            }
            // The first pass positions the viewport for the new map. The bounding box is then
            // resized to the viewport and updateCamera runs again, so the clamping uses the
            // correct size.
            updateCamera();

            // The box is 40 px narrower than the screen, so players are held 20 px inside each
            // edge once it is centred on them.
            boundingRect.Width = viewportRect.Width - 40;
            boundingRect.Height = viewportRect.Height;
            // The box is aligned to the bottom of the background until the second updateCamera
            // call moves it.
            boundingRect.Y = this.map.BG.location.Height - boundingRect.Height;
            updateCamera();

            if (this.map.bgMusic != null)
            {
                // The song is started only when nothing is playing or the track name differs, so
                // moving between maps that share a track does not restart the music.
                if (MediaPlayer.Queue.ActiveSong == null)
                {
                    MediaPlayer.Play(this.map.bgMusic);
                    MediaPlayer.IsRepeating = true;
                    MediaPlayer.Volume = musicVol;
                }
                if (MediaPlayer.Queue.ActiveSong != null)
                {
                    if (this.map.bgMusic.Name != MediaPlayer.Queue.ActiveSong.Name)
                    {
                        MediaPlayer.Play(this.map.bgMusic);
                        MediaPlayer.IsRepeating = true;
                        MediaPlayer.Volume = musicVol;
                    }
                }
            }
        }
        /*
         * Now lets make all the pieces work together with the main code.
         */
        public void DrawBackground()
        {
            spriteBatch.Draw(map.BG.image, new Vector2(map.BG.location.X, map.BG.location.Y), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.95f);
        }

        public void DrawPlayers()
        {
            // During character select the players are not drawn, even though the selection has
            // already filled the array.
            if (player.Count() > 0 && gameMode != 2)
            {
                foreach (Character p in player)
                {
                    if (p != null)
                    {
                        if (p.isVisible)
                        {
                            p.draw(spriteBatch);
                        }
                        if (debug)
                        {
                            p.debugDraw(spriteBatch, smallFont);
                        }
                    }
                }
            }
        }
        public void DrawEnemies()
        {
            if (map.enemy.Count > 0)
            {
                foreach (Character p in map.enemy)
                {
                    if (p.isVisible)
                    {
                        p.draw(spriteBatch);
                    }
                    if (debug)
                    {
                        p.debugDraw(spriteBatch, smallFont);
                    }
                }
            }
        }
        public void DrawBullets()
        {
            if (bullet.Count > 0)
            {
                foreach (RAttack b in bullet)
                {
                    b.Draw(spriteBatch);
                    if (debug)
                    {
                        b.debugDraw(spriteBatch, Square);
                    }
                }
            }
        }
        public void DrawAttacks()
        {
            if (attack.Count > 0)
            {
                for (int i = 0; i < attack.Count; i++)
                {
                    attack[i].Draw(spriteBatch);
                }
            }
        }

        /*
         * Moves the platforms and blocks of the map.
         */
        public void CheckPlatform()
        {
            if (map.platform.Count > 0)
            {
                foreach (Sprite s in map.platform)
                {
                    // Platforms and blocks are moved before collisions are checked in the next
                    // update's act calls.
                    s.move(map.BG.location);
                }
            }
            if (map.block.Count > 0)
            {
                foreach (Sprite s in map.block)
                {
                    s.move(map.BG.location);
                }
            }
        }
            //Self explanationary:

        public void DrawPlatforms()
        {
            if (map.platform.Count > 0)
            {
                foreach (Sprite p in map.platform)
                {
                    p.Draw(spriteBatch);
                    if (debug) p.debugDraw(spriteBatch, this.Content);
                }
            }
            if (map.block.Count > 0)
            {
                foreach (Sprite p in map.block)
                {
                    p.Draw(spriteBatch);
                    if (debug) p.debugDraw(spriteBatch, this.Content);
                }
            }
        }
        public void DrawItems()
        {
            if (map.item.Count > 0)
            {
                foreach (Item i in map.item)
                {
                    i.Draw(spriteBatch);
                    if (debug)
                    {
                        i.debugDraw(spriteBatch, Square);
                    }
                }
            }
        }
        public void moveProps()
        {
            if (map.prop.Count > 0)
            {
                foreach (Sprite p in map.prop)
                {
                    p.move(map.BG.location);
                }
            }
        }
        public void DrawProps()
        {
            if (map.prop.Count > 0)
            {
                foreach (Sprite p in map.prop)
                {
                    p.Draw(spriteBatch);
                }
            }
        }
        public void DrawHazards()
        {
            if (map.hazard.Count > 0)
            {
                foreach (Hazard p in map.hazard)
                {
                    if (p.delay <= 0)
                    {
                        p.Draw(spriteBatch);
                    }
                    if (debug)
                    {
                        p.debugDraw(spriteBatch, Content);
                    }
                }
            }
        }
        /*
         * Heads up display. Draws the portrait, health and mana bars of each player
         * across the top of the screen.
         */
        public void DrawHUD()
        {

            //gui
            if (player.Count() > 0)
            {
                for (int i = 0; i < player.Count(); i++)
                {
                    if (player[i] != null)
                    {
                        // Bars are 100 px at full value, so the width is the percentage. For
                        // example, 45 of 90 health gives 50 px.
                        int damOne = (int)(((float)player[i].health / (float)player[i].maxHealth) * 100);
                        int damTwo = (int)(((float)player[i].mana / (float)player[i].maxMana) * 100);
                        // Each player's HUD block is placed a quarter of the screen width apart.
                        // Smaller layer depths are drawn on top under BackToFront sorting.
                        spriteBatch.Draw(player[i].portrait, new Rectangle(viewportRect.X + 75 + ((viewportRect.Width / 4 * i)), viewportRect.Y + 25, player[i].portrait.Width, player[i].portrait.Height), null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0.03f);

                        spriteBatch.Draw(Square, new Rectangle(viewportRect.X + 55 + ((viewportRect.Width / 4 * i)), viewportRect.Y + 30 + (HUD.Height - 35), HUD.Width - 10, 15), null, Color.Black, 0f, Vector2.Zero, SpriteEffects.None, 0.02f);
                        spriteBatch.Draw(Square, new Rectangle(viewportRect.X + 61 + ((viewportRect.Width / 4 * i)), viewportRect.Y + 30 + (HUD.Height - 35), damOne, 7), null, Color.Red, 0f, Vector2.Zero, SpriteEffects.None, 0.019f);
                        spriteBatch.Draw(Square, new Rectangle(viewportRect.X + 61 + ((viewportRect.Width / 4 * i)), viewportRect.Y + 37 + (HUD.Height - 35), damTwo, 7), null, Color.Blue, 0f, Vector2.Zero, SpriteEffects.None, 0.019f);

                        spriteBatch.Draw(HUD, new Rectangle(viewportRect.X + 50 + ((viewportRect.Width / 4 * i)), viewportRect.Y + 25, HUD.Width, HUD.Height - 10), null, player[i].playerColor, 0f, Vector2.Zero, SpriteEffects.None, 0.01f);
                        if (gameMode == 4 && player[i].respawnTimer > 0)
                        {
                            // The text is drawn twice, 1 px apart, at slightly different depths to
                            // give the timer a shadow. Its x step is the quarter-screen spacing
                            // used by the bars.
                            spriteBatch.DrawString(menuFont, player[i].respawnTimer.ToString(), new Vector2(viewportRect.X + 85 + ((viewportRect.Width / 4 * i)), viewportRect.Y + 30), Color.LightGray, 0f, new Vector2(0, 0), 1.3f, SpriteEffects.None, 0.009f);
                            spriteBatch.DrawString(menuFont, player[i].respawnTimer.ToString(), new Vector2(viewportRect.X + 86 + ((viewportRect.Width / 4 * i)), viewportRect.Y + 31), Color.Black, 0f, new Vector2(0, 0), 1.3f, SpriteEffects.None, 0.0091f);
                        }
                    }
                }
            }
            if (isPaused)
            {
                spriteBatch.DrawString(font, "PAUSED", new Vector2(viewportRect.X + viewportRect.Width / 2 - 30, viewportRect.Y + viewportRect.Height / 2 - 15), Color.LimeGreen);
            }
        }
        /*
         * The logic here is so that gameOverTime checks if the game is over, and we want to do three things.
         * The screen fades out, goes fully black, and the game over message is shown.
         * 510 and 60 mean, how many cycles does this sprite stay. The first one, we divide because it's 255 color not 0-1.
         * The second one, "only once beyond 60 cycles we do this".
         * The sheer horror of if statements. I should consider switch-cases some time.
         */
        public void DrawGameOver()
        {
            if (gameOverTime > 0 && gameOverTime < 510)
            {
                // Alpha rises linearly from 0 to almost 1 over 510 updates. For example,
                // gameOverTime 255 gives 127.5 / 255 = 0.5.
                spriteBatch.Draw(Square, viewportRect, null, new Color(0, 0, 0, ((float)gameOverTime / 2 )/ 255), 0f, Vector2.Zero, SpriteEffects.None, 0.0002f);

            }
            // From 510 on the overlay is fully black.
            if (gameOverTime >= 510)
            {
                spriteBatch.Draw(Square, viewportRect, null, new Color(0, 0, 0, ((float)1)), 0f, Vector2.Zero, SpriteEffects.None, 0.0002f);

            }
            // The game-over image appears after one second at 60 fps and stays on top of the fade
            // because of its lower layer depth.
            if (gameOverTime > 60)
            {
                 spriteBatch.Draw(GameOverImg, new Rectangle(viewportRect.X + viewportRect.Width / 2 - GameOverImg.Width / 2, viewportRect.Y + viewportRect.Height / 2 - GameOverImg.Height / 2, GameOverImg.Width, GameOverImg.Height), null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0.0001f);
            }
        }

        public void DrawZones()
        {
            if (map.zone.Count > 0)
            {
                foreach (Zone z in map.zone)
                {
                    z.draw(spriteBatch);
                }
            }
            // Areas are drawn at 30% white, only in debug mode.
            if (map.area.Count > 0)
            {
                foreach (Area a in map.area)
                {
                    spriteBatch.Draw(Square, a.location, new Color(1f, 1f, 1f, 0.3f));

                }
            }
        }

        public void DrawDestructibles()
        {
            if (map.destructible.Count > 0)
            {
                foreach (Destructible d in map.destructible)
                {
                    d.Draw(spriteBatch);
                    if (debug) d.debugDraw(spriteBatch, this.Content);
                }
            }
        }

        /*
         * Draws the effect object
         */
        public void DrawEffects() {
            if (impact.Count > 0) {
                foreach (Sprite p in impact) {
                    p.Draw(spriteBatch);
                }
            }
            if (mirage.Count > 0) {
                foreach (Sprite p in mirage) {
                    p.Draw(spriteBatch);
                }
            }
            if (effect.Count > 0)
            {
                foreach (Sprite p in effect)
                {
                    p.Draw(spriteBatch);
                }
            }
        }


        public void DrawCharSelect() {
            if (gameMode == 2) {
                charSelect.draw(spriteBatch, viewportRect, Content);
            }
        }

        public void DrawTitleMenu() {
            //Drawing the title screen image. But first we gotta set where the game should be
            Rectangle r = viewportRect;
            float scale = 1f;
            // The title image is only scaled up to fill the height, never down, and it is anchored
            // to the right edge of the screen.
            if (r.Height > TitleScreen.Height) {
                scale = (float)r.Height / (float)TitleScreen.Height;
            }

            r.Width = (int)(TitleScreen.Width * scale);
            r.X = viewportRect.Right - r.Width;

            spriteBatch.Draw(TitleScreen, r, Color.White);

            //Positions
            Vector2 gamePosition = new Vector2(r.X + r.Width / 10, r.Top + r.Height / 2);
            Vector2 cursorPosition = new Vector2(gamePosition.X - 40, gamePosition.Y + 30);

            Vector2 textOffset = new Vector2(0, 30);
            Vector2 cursorOffset = new Vector2(0, 30);
            // The cursor moves 30 px per entry. The hidden -2 entry gives -90 px, which draws the
            // cursor above the first line.
            spriteBatch.Draw(menuCursor, cursorPosition + (menuSelect - 1) * cursorOffset, Color.White);
            spriteBatch.DrawString(menuFont, "Game Start", gamePosition + textOffset, Color.White);
            textOffset += cursorOffset;//same offset as cursor movement
            spriteBatch.DrawString(menuFont, "Versus Mode", gamePosition + textOffset, Color.White);
            textOffset += cursorOffset;
            spriteBatch.DrawString(menuFont, "Quit", gamePosition + textOffset, Color.White);
        }

        //The drawing portion is what actually shows us that something has happened. Otherwise we don't know what it is.
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            // BackToFront sorting makes layer depth decide the order: background 0.95 is at the
            // back, HUD around 0.01 and game-over overlays around 0.0001 are at the front. The
            // call order below does not affect layering.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.BackToFront, SaveStateMode.SaveState, localCam.getTransformation(graphics.GraphicsDevice));
            //Now we're drawing our menu so that we know what we're looking at:
            if (gameMode == 1) DrawTitleMenu();
            if (gameMode != 1)
            {
                DrawBackground();
                DrawPlayers();
                DrawEnemies();
                DrawProps();
                DrawHazards();
                DrawPlatforms();
                DrawBullets();
                DrawAttacks();
                DrawDestructibles();
                DrawEffects();
                DrawItems();
                DrawHUD();
                DrawGameOver();
                DrawCharSelect();
                debugDraw();
            }
            spriteBatch.End();
            base.Draw(gameTime);
        }

        //Every single piece of debug text is drawn here.

        public void debugDraw()
        {
            if (debug)
            {
                DrawZones();
                spriteBatch.DrawString(smallFont, viewportRect.Width.ToString(), new Vector2(viewportRect.Right - 100, viewportRect.Top + 50), Color.LightGreen);
                spriteBatch.DrawString(smallFont, viewportRect.Height.ToString(), new Vector2(viewportRect.Right - 100, viewportRect.Top + 65), Color.LightGreen);
                for (int i = 0; i < player.Count(); i++)
                {
                    if (player[i] != null)
                    {
                        spriteBatch.DrawString(font, "P" + (i + 1).ToString(), new Vector2(viewportRect.X + 50 + (150 * i), viewportRect.Y + 120), Color.Yellow);
                        spriteBatch.DrawString(smallFont, "X: " + player[i].position.X.ToString(), new Vector2(viewportRect.X + 50 + (150 * i), viewportRect.Y + 150), Color.DarkRed);
                        spriteBatch.DrawString(smallFont, "Y: " + player[i].position.Y.ToString(), new Vector2(viewportRect.X + 50 + (150 * i), viewportRect.Y + 162), Color.DarkBlue);
                        spriteBatch.DrawString(smallFont, "HP: " + player[i].health.ToString(), new Vector2(viewportRect.X + 50 + (150 * i), viewportRect.Y + 174), Color.Red);
                        spriteBatch.DrawString(smallFont, "MP: " + player[i].mana.ToString(), new Vector2(viewportRect.X + 50 + (150 * i), viewportRect.Y + 186), Color.Blue);
                        spriteBatch.DrawString(smallFont, "LV: " + player[i].charLevel + ", XP: " + player[i].xpEarned.ToString() + "/" + player[i].xpNeeded.ToString(), new Vector2(viewportRect.X + 50 + (150 * i), viewportRect.Y + 198), Color.Cyan);
                        spriteBatch.DrawString(smallFont, player[i].comboHandler.comboString, new Vector2(viewportRect.X + 50 + (150 * i), viewportRect.Y + 210), Color.White);
                        spriteBatch.DrawString(smallFont, player[i].dummyString, new Vector2(viewportRect.X + 50 + (150 * i), viewportRect.Y + 222), Color.White);
                        foreach (string s in player[i].comboString)
                        {
                            int j = player[i].comboString.IndexOf(s);
                            spriteBatch.DrawString(smallFont, s, new Vector2(viewportRect.X + 50 + (150 * i), viewportRect.Y + (j * 12)), Color.White);
                        }
                        foreach (int s in player[i].activeCombo)
                        {
                            int j = player[i].activeCombo.IndexOf(s);
                            spriteBatch.DrawString(smallFont, s.ToString(), new Vector2(viewportRect.X + 125 + (150 * i), viewportRect.Y + (j * 12)), Color.White);
                        }

                    }
                }
                foreach (Rectangle r in map.sRect)
                {
                    spriteBatch.Draw(Square, r, null, new Color(1f, 1f, 1f, 0.3f), 0f, Vector2.Zero, SpriteEffects.None, 0f);
                }
                spriteBatch.DrawString(smallFont, bullet.Count.ToString(), new Vector2(viewportRect.X + 50, viewportRect.Bottom - 30), Color.LightGreen);
                spriteBatch.DrawString(smallFont, map.enemy.Count.ToString(), new Vector2(viewportRect.X + 50, viewportRect.Bottom - 18), Color.LightPink);
            }
        }
    }
}
