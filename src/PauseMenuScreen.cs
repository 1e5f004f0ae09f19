/*
 * Builds the pause menu's two entries, wires each one's Selected event, and loads their images
 * when the ScreenManager calls LoadContent; MenuScreen then places, steps through and draws them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace funnel
{
    /// <summary>
    /// The menu over the stopped, dimmed game: resume (or cancel) closes it and play goes on;
    /// main menu leaves the game through the loading screen.
    /// </summary>
    class PauseMenuScreen : MenuScreen
    {
        MenuEntry resumeMenuEntry;
        MenuEntry mainMenuEntry;

        public PauseMenuScreen()
            : base(string.Empty)
        {
            resumeMenuEntry = new MenuEntry(string.Empty);
            mainMenuEntry = new MenuEntry(string.Empty);

            // Both entries share one AniPosition, so MenuScreen.Update stacks them 40 apart:
            // resume at y 150, main menu at y 190.
            resumeMenuEntry.AniPosition = new Vector2(280, 150);
            mainMenuEntry.AniPosition = new Vector2(280, 150);
            resumeMenuEntry.MenuSpacing = 40;
            mainMenuEntry.MenuSpacing = 40;

            // Resume goes through the cancel path, so choosing it closes the menu just as cancel
            // does.
            resumeMenuEntry.Selected += OnCancel;
            mainMenuEntry.Selected += MainMenuEntrySelected;

            // Resume is added first, so it is the entry selected when the menu opens.
            MenuEntries.Add(resumeMenuEntry);
            MenuEntries.Add(mainMenuEntry);
        }

        public override void LoadContent()
        {
            resumeMenuEntry.Texture = ScreenManager.Game.Content.Load<Texture2D>("resume_XBOX");
            mainMenuEntry.Texture = ScreenManager.Game.Content.Load<Texture2D>("mainMenu_XBOX");
        }

        void MainMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new BackgroundScreen(), new MainMenuScreen());
        }
    }
}
