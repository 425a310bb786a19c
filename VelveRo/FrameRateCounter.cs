/*
 * Counts Draw calls per second and, when the game's debug flag is on, prints that count near the
 * lower-right corner. Update adds up elapsed game time and, once more than one second has built
 * up, copies the draw count into frameRate and restarts the count. Draw increments the count on
 * every call, whether or not anything is shown. The sprite batch and font are borrowed from the
 * SW_Game instance.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
namespace VelveRo
{
    public class FrameRateCounter:DrawableGameComponent
    {
        ContentManager content;
        SpriteBatch spriteBatch;
        SpriteFont spriteFont;

        SW_Game game;

        public int frameRate = 0;
        int frameCounter = 0;
        TimeSpan elapsedTime = TimeSpan.Zero;
        public FrameRateCounter(Game game) : base(game)
        {
            content = new ContentManager(game.Services);
            content.RootDirectory = "Content";
            // The cast throws InvalidCastException if the component is given any Game other than
            // SW_Game.
            this.game = (SW_Game)game;
            LoadGraphicsContent(true);
        }
        protected void LoadGraphicsContent(bool loadAllContent)
        {
            if (loadAllContent )
            {
                // The game's batch and font may not exist yet at construction; Draw fetches them
                // again if they are still null.
                spriteBatch = game.spriteBatch;
                spriteFont = game.font;
            }
        }

        protected void UnloadGraphicsContent(bool unloadAllContent)
        {
            if (unloadAllContent)
                content.Unload();
        }
        public override void Update(GameTime gameTime)
        {
            elapsedTime += gameTime.ElapsedGameTime;

            if (elapsedTime > TimeSpan.FromSeconds(1))
            {
                // Subtracting one second instead of zeroing keeps the remainder, e.g. 1.016 s
                // leaves 0.016 s for the next window.
                elapsedTime -= TimeSpan.FromSeconds(1);
                frameRate = frameCounter;
                frameCounter = 0;
            }
        }
        public override void Draw(GameTime gameTime)
        {
            // Counts every Draw, even with debug off, so frameRate stays current.
            frameCounter++;

            string fps = string.Format("fps: {0}", frameRate);
            if (game.debug)
            {
                if (spriteBatch == null)
                {
                    spriteBatch = game.spriteBatch;
                }
                if (spriteFont == null)
                {
                    spriteFont = game.font;
                }
                Rectangle screen = game.GraphicsDevice.Viewport.Bounds;
                spriteBatch.Begin();
                // Black text is drawn one pixel up-left of the white text to give it a shadow.
                spriteBatch.DrawString(spriteFont, fps, new Vector2(screen.Right - 93, screen.Bottom - 33), Color.Black);
                spriteBatch.DrawString(spriteFont, fps, new Vector2(screen.Right - 92, screen.Bottom - 32), Color.White);
                spriteBatch.End();
            }
        }
    }
}
