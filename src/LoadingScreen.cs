using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace funnel
{
    /// <summary> 
    /// The loading screen coordinates transitions between the menu system and the
    /// game itself.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        /// <summary>
        /// When true, this screen draws its tips and orbiting balls and fades in over 4 seconds;
        /// when false it draws nothing and only waits for the other screens to leave.
        /// </summary>
        bool loadingIsSlow;
        bool otherScreensAreGone;
        Texture2D rball;
        Texture2D gball;
        Texture2D bball;
        Texture2D yball;
        Texture2D bg;
        Vector2 rPosition;
        Vector2 gPosition;
        Vector2 bPosition;
        Vector2 yPosition;
        Vector2 bgPos;
        /// <summary>
        /// Centre of the orbits; the four Height fields are the orbit radii in pixels.
        /// </summary>
        int xPos = 375;
        int yPos = 275;
        int angle;
        int directionX = 10;
        int rHeight = 175;
        int gHeight = 200;
        int bHeight = 225;
        int yHeight = 250;

        /// <summary>
        /// May hold null entries; Update skips them instead of adding them.
        /// </summary>
        GameScreen[] screensToLoad;

        #region Initialization


        /// <summary>
        /// The constructor is private: loading screens should
        /// be activated via the static Load method instead.
        /// </summary>
        private LoadingScreen(ScreenManager screenManager, bool loadingIsSlow,
                              GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;
            rball = screenManager.Game.Content.Load<Texture2D>("loadingBall");
            bg = screenManager.Game.Content.Load<Texture2D>("loadBg");

            // All four balls share one texture and get their colours from the tint passed to Draw.
            gball = rball;
            bball = rball;
            yball = rball;

            bgPos = new Vector2(0, 0);

            if (loadingIsSlow)
                TransitionOnTime = TimeSpan.FromSeconds(4);
        }

        /// <summary>
        /// Activates the loading screen.
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow,
                                PlayerIndex? controllingPlayer,
                                params GameScreen[] screensToLoad)
        {
            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            // Create and activate the loading screen.
            LoadingScreen loadingScreen = new LoadingScreen(screenManager,
                                                            loadingIsSlow,
                                                            screensToLoad);

            // The exiting screens stay in the manager until their transition ends, so this screen
            // is not yet alone; Draw waits for the screen count to fall to 1.
            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }
        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the loading screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                    bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Each ball turns at its own rate (0.5, 0.4, 0.3, 0.2 degrees per unit of angle), so
            // they drift out of line. With angle 180 the red ball is at 90 degrees: X = 375 + 0 =
            // 375 and Y = 275 + 175 = 450. The int cast snaps positions to whole pixels.
            rPosition.Y = yPos + (int)(rHeight * Math.Sin(MathHelper.ToRadians(0.5f * angle)));
            rPosition.X = xPos + (int)(rHeight * Math.Cos(MathHelper.ToRadians(0.5f * angle)));

            gPosition.Y = yPos + (int)(gHeight * Math.Sin(MathHelper.ToRadians(0.4f * angle)));
            gPosition.X = xPos + (int)(gHeight * Math.Cos(MathHelper.ToRadians(0.4f * angle)));

            bPosition.Y = yPos + (int)(bHeight * Math.Sin(MathHelper.ToRadians(0.3f * angle)));
            bPosition.X = xPos + (int)(bHeight * Math.Cos(MathHelper.ToRadians(0.3f * angle)));

            yPosition.Y = yPos + (int)(yHeight * Math.Sin(MathHelper.ToRadians(0.2f * angle)));
            yPosition.X = xPos + (int)(yHeight * Math.Cos(MathHelper.ToRadians(0.2f * angle)));

            // At 10 per update the red ball moves 5 degrees each update and the yellow ball 2.
            angle += directionX;
            // If all the previous screens have finished transitioning
            // off, it is time to actually perform the load.
            if (otherScreensAreGone)
            {
                // This screen removes itself before adding the targets, so it is never left in the
                // list with them.
                ScreenManager.RemoveScreen(this);

                foreach (GameScreen screen in screensToLoad)
                {
                    if (screen != null)
                    {
                        ScreenManager.AddScreen(screen, ControllingPlayer);
                    }
                }

                // Once the load has finished, we use ResetElapsedTime to tell
                // the  game timing mechanism that we have just finished a very
                // long frame, and that it should not try to catch up.
                ScreenManager.Game.ResetElapsedTime();
            }
        }


        /// <summary>
        /// Draws the loading screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // If we are the only active screen, that means all the previous screens
            // must have finished transitioning off. We check for this in the Draw
            // method, rather than in Update, because it isn't enough just for the
            // screens to be gone: in order for the transition to look good we must
            // have actually drawn a frame without them before we perform the load.
            if ((ScreenState == ScreenState.Active) &&
                (ScreenManager.GetScreens().Length == 1))
            {
                // This flag is only set here. The load happens in the next Update, after at least
                // one frame has been drawn without the old screens.
                otherScreensAreGone = true;
            }

            // The gameplay screen takes a while to load, so we display a loading
            // message while that is going on, but the menus load very quickly, and
            // it would look silly if we flashed this up for just a fraction of a
            // second while returning from the game to the menus. This parameter
            // tells us how long the loading is going to take, so we know whether
            // to bother drawing the message.
            if (loadingIsSlow)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.Font;

                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

                string message;
                string message2 = "Trial Mode";
                Vector2 messageTextPosition = new Vector2(0, 0);
                Vector2 textOrigin = Vector2.Zero;

                float scale = 0.5f;

                if (!Guide.IsTrialMode)
                {
                    // The real high score is shown only outside trial mode, because trial mode
                    // neither saves nor loads it.
                    message = "While playing press start\n for main menu or\nto pause the game.\n\n High Score to beat: " + Global.highScore;
                }
                else
                {
                    message = "While playing press start\n for main menu or\nto pause the game.\n\n High Score to beat: TRIAL MODE";
                    message2 = "High Score and Options will \nnot be saved in trial mode";
                    // Text is drawn at scale 0.5, so half of its measured width is a quarter of
                    // the unscaled width. A 400 px string on a 1280 px viewport starts at 640 -
                    // 100 = 540.
                    messageTextPosition = new Vector2((int)(viewportSize.X / 2 - font.MeasureString(message2).X / 4), 325f);
                }

                Vector2 loadTextPosition = new Vector2((int)(viewportSize.X / 2 - font.MeasureString(message).X / 4), 175f);
               
                Color color = Color.White * TransitionAlpha;

                // Draw the text.
                spriteBatch.Begin();
                // The background goes first so that the text and balls are drawn over it.
                spriteBatch.Draw(bg, bgPos, color);
                spriteBatch.DrawString(font, message, loadTextPosition,
                                       color, 0, textOrigin, scale, SpriteEffects.None, 0);

                if (Guide.IsTrialMode)
                    spriteBatch.DrawString(font, message2, messageTextPosition,
                                       color, 0, textOrigin, scale, SpriteEffects.None, 0);

                spriteBatch.Draw(rball, rPosition, Color.Red * TransitionAlpha);
                spriteBatch.Draw(gball, gPosition, Color.Green * TransitionAlpha);
                spriteBatch.Draw(bball, bPosition, Color.Blue * TransitionAlpha);
                spriteBatch.Draw(yball, yPosition, Color.Yellow * TransitionAlpha);
                spriteBatch.End();

            }
        }


        #endregion
    }
}
