using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace funnel
{
    /// <summary>
    /// Instructions screen built on the loading screen pattern: it replaces every current
    /// screen and adds the queued screens once B is released.
    /// </summary>
    class InstructionScreen : GameScreen
    {
        #region Fields

        bool loadingIsSlow;
        bool otherScreensAreGone;
        bool readyToLoad;
        Texture2D bg;
        Vector2 bgPos;
        SpriteFont highScore;

        GameScreen[] screensToLoad;

        #endregion

        #region Initialization


        /// <summary>
        /// The constructor is private: loading screens should
        /// be activated via the static Load method instead.
        /// </summary>
        private InstructionScreen(ScreenManager screenManager, bool loadingIsSlow, GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;
            readyToLoad = false;
            // Assets load from the manager passed in, before this screen has been added.
            bg = screenManager.Game.Content.Load<Texture2D>("InstructionScreen");
            highScore = screenManager.Game.Content.Load<SpriteFont>("gamefont");
            bgPos = new Vector2(0, 0);
            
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
            InstructionScreen loadingScreen = new InstructionScreen(screenManager,
                                                            loadingIsSlow,
                                                            screensToLoad);

            // Added only after every existing screen has been told to exit.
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

            // If all the previous screens have finished transitioning
            // off, it is time to actually perform the load.
            if (otherScreensAreGone && readyToLoad)
            {
                // Removes itself before adding the queued screens, so it is no longer drawn once
                // they appear.
                ScreenManager.RemoveScreen(this);

                foreach (GameScreen screen in screensToLoad)
                {
                    // Null entries in screensToLoad are skipped.
                    if (screen != null && readyToLoad)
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
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Reads only the controlling player's input; ControllingPlayer must be set, since
            // .Value throws when it is null.
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            int playerIndex = (int)ControllingPlayer.Value;

            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];
            GamePadState lastGamePadState = input.LastGamePadStates[playerIndex];

            // Fires on release (up now, down last frame), so one press triggers once. Only the
            // gamepad B button leaves this screen.
            if (gamePadState.IsButtonUp(Buttons.B) && lastGamePadState.IsButtonDown(Buttons.B))
            {
                // Both flags are set together here, so the next Update performs the load without
                // waiting on the other screens.
                if (!readyToLoad)
                {
                    readyToLoad = true;
                    otherScreensAreGone = true;
                }
            }
        }
        /// <summary>
        /// Draws the loading screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = highScore;

            String score;
            String trial = "Trial Mode";

            Vector2 trialStringPos = new Vector2(0, 0);
            Vector2 rotations = Vector2.Zero;

            float trialScale = .50f;

            // Trial status comes from Guide, which relies on the GamerServicesComponent added in
            // Game1.
            if (!Guide.IsTrialMode)
            {
                score = "" + Global.highScore;
            }
            else
            {
                score = "Trial Mode";
                trial = "High Score and Options will \nnot be saved in trial mode";
                // The note is drawn at 0.5 scale, so a quarter of its measured width is half its
                // drawn width. A 400 pixel string becomes 200 wide and starts at 250 - 100 = 150,
                // centred on x 250.
                trialStringPos = new Vector2((int)(250 - font.MeasureString(trial).X / 4), 425);

            }

            // Centred on x 250 in whole pixels; a 60 pixel wide score starts at 190.
            Vector2 highScorePos = new Vector2((int)((250) - font.MeasureString(score).X / 2), 375);

            // Fade the text to alpha during a transition.
            Color color = Color.White * TransitionAlpha;




            // Draw the text.
            spriteBatch.Begin();
            // The background draws at full white and does not fade; only the score follows
            // TransitionAlpha.
            spriteBatch.Draw(bg, bgPos, Color.White);
            spriteBatch.DrawString(font, score, highScorePos, color);
            if (Guide.IsTrialMode)
            {
                // The trial note is drawn in plain white at half scale and also ignores the
                // transition fade.
                spriteBatch.DrawString(font, trial, trialStringPos, Color.White, 0, rotations, trialScale, SpriteEffects.None, 0);
            }
            spriteBatch.End();


        }

        #endregion
    }
}
