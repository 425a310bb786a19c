using System;
using Microsoft.Xna.Framework.Input;

namespace VelveRo
{
    /// <summary>
    /// Holds one player's name, key and gamepad bindings and character levels; the fields start at
    /// the defaults shown here.
    /// </summary>
    class PlayerProfile
    {
        //Contains the input binds recorded to
        //the player's profile. This also contains
        //the name of the user (default is "")
        public String name = "";

        //KEYBOARD BELOW
        public Keys KeybdJump = Keys.Space;
        public Keys KeybdAtk = Keys.Z;
        public Keys KeybdAct = Keys.X;
        public Keys KeybdLeft = Keys.Left;
        public Keys KeybdRight = Keys.Right;
        public Keys KeybdUp = Keys.Up;
        public Keys KeybdDown = Keys.Down;

        //GAMEPAD BELOW
        public Buttons BtnJump = Buttons.A;
        public Buttons BtnAtk = Buttons.X;
        public Buttons BtnAct = Buttons.Y;

        /// <summary>
        /// Never assigned in this class, so it stays null until something else fills it.
        /// </summary>
        public int[] characterLevels;

        public PlayerProfile()
        {
            // Called with an empty name, so a new profile keeps the default bindings above.
            loadProfile("");
        }

        //loads a profile based on the provided name
        public void loadProfile(String filename)
        {
        }

        //saves the profile
        public void saveProfile()
        {
        }
    }
}
