/*
 * Runs the four-slot character select screen. Each slot's selection starts at -3, meaning not
 * joined. changeSelection moves it through the shared roster, wrapping at both ends, and rebuilds
 * a preview Character whose select image and name are shown. lockInSelection freezes a joined
 * slot, greys it and writes a new instance of the matching character class into the caller's
 * array. draw splits a panel, inset from the viewport, into four columns for join prompts,
 * portraits and names, then adds a bottom bar and the overlay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace VelveRo
{
    class CharSelect
    {
        Texture2D charSelectOverlay;
        Texture2D square;

        /// <summary>
        /// All four entries point at the one list built in the constructor.
        /// </summary>
        List<String>[] charList = new List<String>[4];
        int[] selection = { -3, -3, -3, -3 };
        bool[] lockedIn = { false, false, false, false };
        bool[] playerJoined = { false, false, false, false };
        /// <summary>
        /// Portrait tint per slot; it turns gray when the slot locks in.
        /// </summary>
        Color[] selCol = { Color.White, Color.White, Color.White, Color.White };

        SpriteFont font;

        /// <summary>
        /// Preview sprites; their location is recomputed on every draw.
        /// </summary>
        Sprite[] currCharGraphic = new Sprite[4];
        /// <summary>
        /// Preview characters, used here only for charSelImg and displayName.
        /// </summary>
        Character[] currChar = new Character[4];


        //if (sel==-3) not joined yet
        //if sel==-1 they are joined and need to select
        //else they have joined

        public void changeSelection(int player, int mod, ContentManager content)
        {
            // A locked slot ignores further input.
            if (lockedIn[player] == true)
            {
                return;
            }

            // The first input on an unjoined slot moves it to -1 before mod is added: +1 gives 0,
            // the first name; -1 gives -2, which wraps to the last.
            if (selection[player] == -3)
            {
                selection[player] = -1;
            }

            selection[player] += mod;
            // With five names, 5 wraps to 0 and a value below zero wraps to 4.
            if (selection[player] >= charList[player].Count)
            {
                selection[player] = 0;
            }
            if (selection[player] < 0 && selection[player] != -3)
            {
                selection[player] = charList[player].Count - 1;
            }

            // A new preview Character is built on every change to supply the portrait.
            currChar[player] = new Character(content, charList[player][selection[player]]);
            currCharGraphic[player].image = currChar[player].charSelImg;
        }


        /// <summary>
        /// Does nothing for an unjoined slot. Otherwise it locks and greys the slot and, by name,
        /// puts a new character of the matching class in c[player]; a name matching none of the
        /// five checks leaves c[player] as it was.
        /// </summary>
        public void lockInSelection(Character[] c,int player,ContentManager content) 
        {
            if (!(selection[player] == -3))
            {
                lockedIn[player] = true;
                selCol[player] = Color.Gray;

                if (charList[player][selection[player]] == "Mitz")
                {
                    c[player] = new Mitz(content);
                }
                if (charList[player][selection[player]] == "Black")
                {
                    c[player] = new Black(content);
                }
                if (charList[player][selection[player]] == "Nodachi")
                {
                    c[player] = new Nodachi(content);
                }
                if (charList[player][selection[player]] == "IWSoldier_Jungle")
                {
                    c[player] = new IWSoldier_Jungle(content);
                }
                if (charList[player][selection[player]] == "Saffron")
                {
                    c[player] = new Saffron(content);
                }
            }

        }

        /// <summary>
        /// The playerJoined and font parameters hide the fields of the same names, so the caller's
        /// values are the ones used.
        /// </summary>
        public void draw(SpriteBatch spriteBatch, Rectangle vp, bool[] playerJoined, SpriteFont font, ContentManager content)
        {
            float ratio = 1;

            // Scales the name text by viewport width over overlay width; a 1280-wide viewport and
            // a 1920-wide overlay give about 0.67.
            ratio = (float)vp.Width / (float)charSelectOverlay.Width;

            // Insets the panel by 1% of the viewport width on each side: at width 1280, it starts
            // 12 in and is 1256 wide, so each slot column is 314.
            Rectangle panelRect = new Rectangle(vp.Left + vp.Width / 100, vp.Top, vp.Width - 2 * (vp.Width / 100), vp.Height);

            // Prompt columns step by a quarter of the viewport, not of the panel.
            int offset = vp.Width / 4;

            #region set run animation origins
            

            // Slot i takes column i of the panel at full panel height.
            currCharGraphic[0].position = new Vector2(panelRect.Left, panelRect.Top);
            currCharGraphic[1].position = new Vector2(panelRect.Left + panelRect.Width / 4, panelRect.Top);
            currCharGraphic[2].position = new Vector2(panelRect.Left + panelRect.Width / 2, panelRect.Top);
            currCharGraphic[3].position = new Vector2(panelRect.Left + panelRect.Width / 4 * 3, panelRect.Top);

            currCharGraphic[0].location = new Rectangle(panelRect.Left, panelRect.Top, panelRect.Width / 4, panelRect.Height);
            currCharGraphic[1].location = new Rectangle(panelRect.Left + panelRect.Width / 4, panelRect.Top, panelRect.Width / 4, panelRect.Height);
            currCharGraphic[2].location = new Rectangle(panelRect.Left + panelRect.Width / 2, panelRect.Top, panelRect.Width / 4, panelRect.Height);
            currCharGraphic[3].location = new Rectangle(panelRect.Left + panelRect.Width / 4 * 3, panelRect.Top, panelRect.Width / 4, panelRect.Height);
            #endregion

            for (int i = 0; i < 4; i++)
            {
                //If player hasen't joined, draw text
                if (!playerJoined[i])
                {
                    spriteBatch.DrawString(font, "Press Attack", new Vector2(30 + offset * i, panelRect.Height / 3 - 25), Color.White);
                    spriteBatch.DrawString(font, "To Join", new Vector2(30 + offset * i, panelRect.Height / 3), Color.White);
                }

                if (!(selection[i] == -3))
                {
                    // The portrait is refreshed from the preview character on every draw.
                    currCharGraphic[i].image = currChar[i].charSelImg;

                }
            }

            //draw sprites
            for (int i = 0; i < 4; i++)
            {
                if (!(selection[i] == -3))
                {
                    // Only joined slots get a portrait, tinted by selCol at depth 0.7.
                    spriteBatch.Draw(currCharGraphic[i].image, currCharGraphic[i].location, null, selCol[i], 0f, Vector2.Zero, SpriteEffects.None, .7f);
                }
            }

            //draw char names
            for (int i = 0; i < 4; i++)
            {
                if (!(selection[i] == -3))
                {
                    // Names sit near the panel bottom, Height/11 + 5 above it, inside the bottom
                    // bar, which is Height/9 tall.
                    spriteBatch.DrawString(font, " " + currChar[i].displayName, new Vector2(panelRect.Left + 10 + (panelRect.Width / 4) * i, panelRect.Bottom - (panelRect.Height / 11) - 5), Color.Black, 0f, Vector2.Zero, ratio, SpriteEffects.None, .59f);
                }
            }

            //Draw Bottom Square
            spriteBatch.Draw(square, new Rectangle(panelRect.Left, panelRect.Bottom - panelRect.Height / 9, panelRect.Width, panelRect.Height / 9), null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, .6f);

            // The bottom bar and the overlay use depths 0.6 and 0.5, next to 0.7 for portraits and
            // 0.59 for names.
            spriteBatch.Draw(charSelectOverlay, panelRect, null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, .5f);
        }


        /// <summary>
        /// Every slot starts previewing the first roster name, with that name's CharSelect art
        /// loaded by path.
        /// </summary>
        public CharSelect(ContentManager content)
        {
            charSelectOverlay = content.Load<Texture2D>("Art\\GUI\\CharSelectOverlay");
            square = content.Load<Texture2D>("Art\\GUI\\Square");
            font = content.Load<SpriteFont>("Fonts\\GameFont");

            
            List<String> t = new List<String>();
            t.Add("Mitz");
            t.Add("Black");
            t.Add("Nodachi");
            t.Add("IWSoldier_Jungle");
            t.Add("Saffron");
            charList[0] = t;
            charList[1] = t;
            charList[2] = t;
            charList[3] = t;

            //Initialize Current Characters
            for (int i = 0; i < 4; i++)
            {
                currChar[i] = new Character(content, charList[i][0]);
            }

            #region Initialize Character Graphics
            string tempString = "";
            tempString = "Art\\Characters\\"+charList[0][0]+"\\CharSelect";
            currCharGraphic[0] = new Sprite(content.Load<Texture2D>(tempString),tempString,new Rectangle(0,0,0,0),false);

            tempString = "Art\\Characters\\" + charList[1][0] + "\\CharSelect";
            currCharGraphic[1] = new Sprite(content.Load<Texture2D>(tempString), tempString, new Rectangle(0, 0, 0, 0), false);

            tempString = "Art\\Characters\\" + charList[2][0] + "\\CharSelect";
            currCharGraphic[2] = new Sprite(content.Load<Texture2D>(tempString), tempString, new Rectangle(0, 0, 0, 0), false);

            tempString = "Art\\Characters\\" + charList[3][0] + "\\CharSelect";
            currCharGraphic[3] = new Sprite(content.Load<Texture2D>(tempString), tempString, new Rectangle(0, 0, 0, 0), false);
            #endregion

            // Resets these arrays to the same values as their initialisers.
            selCol = new Color[] { Color.White, Color.White, Color.White, Color.White };
            lockedIn = new bool[] { false, false, false, false };
        }

    }
}
