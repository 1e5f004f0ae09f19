using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace funnel
{
    /// <summary>
    /// The title screen. The first select press from any player creates the save device; then the
    /// title leaves and the main menu opens for the player who pressed.
    /// </summary>
    class PressStartScreen : GameScreen
    {
        Texture2D title;

        public PressStartScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            title = ScreenManager.Game.Content.Load<Texture2D>("title");
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                if (!Global.hasCheckedDevice)
                {
                    // Saves go under the user's local data folder, one folder per container.
                    Global.SaveDevice = new EasyStorage.FolderSaveDevice(Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                        Environment.SpecialFolderOption.Create), "funnel"));
                    Global.hasCheckedDevice = true;
                }

                ExitScreen();
                ScreenManager.AddScreen(new MainMenuScreen(), playerIndex);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            Vector2 position = new Vector2((viewport.Width - title.Width) / 2, (viewport.Height - title.Height) / 2);

            spriteBatch.Begin();
            spriteBatch.Draw(title, position, Color.White * TransitionAlpha);
            spriteBatch.End();
        }
    }
}
