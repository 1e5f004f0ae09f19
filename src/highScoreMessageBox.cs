using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace funnel
{
    /// <summary>
    /// Has to be in this namespace for theEventHandler to attach
    /// </summary>
    class PlayerIndexEventArgs : EventArgs
    {
        private PlayerIndex playerIndex;

        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }

    }
    /// <summary>
    /// Pop-up screen that shows one texture centred on the viewport and closes on menu select,
    /// raising Quit first.
    /// </summary>
    class highScoreMessageBox:GameScreen
    {

        #region Fields

        Texture2D messageBox;

        string imageToLoad;

        #endregion

        #region Events

        /// <summary>
        /// May have no subscribers; HandleInput checks for null before raising it.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Quit;

        #endregion

        #region Initialization

        public highScoreMessageBox(string graphic)
        {
            // Marked as a pop-up so the screens beneath stay drawn; Draw darkens them.
            IsPopup = true;

            // Only the content asset name is kept here; the texture loads in LoadContent through
            // the ScreenManager.
            imageToLoad = graphic;

            TransitionOnTime = TimeSpan.FromSeconds(.2);
            TransitionOffTime = TimeSpan.FromSeconds(.2);

        }

        /// <summary>
        /// Loads graphics content for this screen. This uses the shared ContentManager
        /// provided by the Game class, so the content will remain loaded forever.
        /// Whenever a subsequent MessageBoxScreen tries to load this same content,
        /// it will just get back another reference to the already loaded data.
        /// </summary>
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            messageBox = content.Load<Texture2D>(imageToLoad);
        }

        #endregion

        #region Handle Input


        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;


            // We pass in our ControllingPlayer, which may either be null (to
            // accept input from any player) or a specific index. If we pass a null
            // controlling player, the InputState helper returns to us which player
            // actually provided the input. We pass that through to our Accepted and
            // Cancelled events, so they can tell which player triggered them.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                // Raise the accepted event, then exit the message box.
                if (Quit != null)
                    Quit(this, new PlayerIndexEventArgs(playerIndex));

                // Quit is raised before ExitScreen, so handlers run while this box is still in the
                // screen list.
                this.ExitScreen();

            }

        }


        #endregion

        #region Draw


        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;


            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Center the message text in the viewport.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

            //center show graphics
            Rectangle rec = new Rectangle((int)viewportSize.X / 2 - messageBox.Width / 2, (int)viewportSize.Y / 2 - messageBox.Height / 2, messageBox.Width, messageBox.Height);

            // TransitionAlpha fades the image in and out over the 0.2 second transitions set in
            // the constructor.
            Color color = Color.White * TransitionAlpha;


            spriteBatch.Begin();
            spriteBatch.Draw(messageBox, rec, color);
            spriteBatch.End();
        }

        #endregion
    }
}
