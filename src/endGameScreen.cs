/*
 * Offers play again or main menu after a game, both routed through LoadingScreen.Load, which is
 * given the controlling player rather than the player who pressed. Cancel takes the same main menu
 * route as the second entry.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace funnel
{
    /// <summary>
    /// The end of a game over the dimmed last frame: play again (a new game through the slow
    /// loading screen) or main menu, which cancel also chooses.
    /// </summary>
    class endGameScreen : MenuScreen
    {
        MenuEntry playAgainMenuEntry;
        MenuEntry mainMenuEntry;

        public endGameScreen()
            : base(string.Empty)
        {
            playAgainMenuEntry = new MenuEntry(string.Empty);
            mainMenuEntry = new MenuEntry(string.Empty);

            // Both entries share AniPosition (280,150) with spacing 40; MenuScreen.Update lowers
            // each ordinary entry by MenuSpacing per ordinary entry above it, so play again sits
            // at (280,150) and main menu at (280,190).
            playAgainMenuEntry.AniPosition = new Vector2(280, 150);
            mainMenuEntry.AniPosition = new Vector2(280, 150);
            playAgainMenuEntry.MenuSpacing = 40;
            mainMenuEntry.MenuSpacing = 40;

            playAgainMenuEntry.Selected += PlayAgainMenuEntrySelected;
            mainMenuEntry.Selected += MainMenuEntrySelected;

            // Adding order sets both the vertical order and the order up and down step through;
            // the first entry starts selected.
            MenuEntries.Add(playAgainMenuEntry);
            MenuEntries.Add(mainMenuEntry);
        }

        public override void LoadContent()
        {
            playAgainMenuEntry.Texture = ScreenManager.Game.Content.Load<Texture2D>("play_XBOX");
            mainMenuEntry.Texture = ScreenManager.Game.Content.Load<Texture2D>("mainMenu_XBOX");
        }

        void PlayAgainMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new GameplayScreen());
        }

        void MainMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new BackgroundScreen(), new MainMenuScreen());
        }

        protected override void OnCancel(PlayerIndex playerIndex)
        {
            MainMenuEntrySelected(this, new PlayerIndexEventArgs(playerIndex));
        }
    }
}
