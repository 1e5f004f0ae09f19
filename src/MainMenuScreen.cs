/*
 * Builds the main menu from texture-only entries and restores saved settings and the high score
 * before play starts. The constructor creates the Play, Options and Exit entries, adds a Purchase
 * entry in trial mode, and hooks each to its handler. LoadContent then gives each entry its
 * texture, hit rectangle and start position, places the pointer, and reads the options and game
 * files through Global.SaveDevice. The handlers play a click and either hand off to
 * InstructionScreen, push OptionsMenuScreen on top, open the Marketplace, or raise a quit
 * confirmation whose acceptance ends the game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using EasyStorage;
using System.IO;
using Microsoft.Xna.Framework.Media;

namespace funnel
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        #region Fields

        MenuEntry newGameMenuEntry;
        MenuEntry optionsMenuEntry;
        MenuEntry exitMenuEntry;
        
        /// <summary>
        /// Divisor for each entry's texture size in its MenuBound, so a 300x90 texture gives a
        /// 100x30 rectangle.
        /// </summary>
        int scaleBy = 3;
        
        SoundEffect menuClick;
        /// <summary>
        /// Vertical start for every entry's AniPosition: 140 in trial mode, where there are four
        /// entries, and 150 otherwise, where there are three.
        /// </summary>
        int trialMenuOffsets;
        /// <summary>
        /// Created only in trial mode and left null otherwise, so each use of it sits behind the
        /// same Guide.IsTrialMode check.
        /// </summary>
        MenuEntry purchaseMenuEntry;
        #endregion
        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public MainMenuScreen()
            : base("")
        {
            // Create our menu entries.
            newGameMenuEntry = new MenuEntry("");
            optionsMenuEntry = new MenuEntry("");
            if (Guide.IsTrialMode)
            {
                purchaseMenuEntry = new MenuEntry("");
            }
            exitMenuEntry = new MenuEntry("");

            newGameMenuEntry.MenuSpacing = 40;
            optionsMenuEntry.MenuSpacing = 40;
            if (Guide.IsTrialMode)
            {
                purchaseMenuEntry.MenuSpacing = 40;
            }
            exitMenuEntry.MenuSpacing = 40;


            newGameMenuEntry.Selected += StartGameMenuEntrySelected;
            optionsMenuEntry.Selected += OptionsMenuEntrySelected;
            if (Guide.IsTrialMode)
            {
                purchaseMenuEntry.Selected += purchaseMenuEntrySelected;
            }
            // Exit goes through OnCancel, so choosing Exit and backing out of the menu both lead
            // to the same quit confirmation.
            exitMenuEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(newGameMenuEntry);
            MenuEntries.Add(optionsMenuEntry);
            // The order of these adds is the on-screen order: Play, Options, Purchase (trial
            // only), Exit.
            if (Guide.IsTrialMode)
            {
                MenuEntries.Add(purchaseMenuEntry);
            }
            MenuEntries.Add(exitMenuEntry);

            if (Guide.IsTrialMode)
            {
                trialMenuOffsets = 140;
            }
            else
            {
                trialMenuOffsets = 150;
            }
            
        }

        public override void LoadContent()
        {
            
            newGameMenuEntry.Texture = ScreenManager.Game.Content.Load<Texture2D>("play_XBOX");
            // The hit rectangle starts at the entry's current Position and takes the texture size
            // divided by scaleBy.
            newGameMenuEntry.MenuBound = new Rectangle((int)newGameMenuEntry.Position.X, (int)newGameMenuEntry.Position.Y,
                newGameMenuEntry.Texture.Width / scaleBy, newGameMenuEntry.Texture.Height / scaleBy);
            // All entries share one AniPosition, built from the trial-dependent offset.
            newGameMenuEntry.AniPosition = new Vector2(280, trialMenuOffsets);
            optionsMenuEntry.Texture = ScreenManager.Game.Content.Load<Texture2D>("options_XBOX");
            optionsMenuEntry.MenuBound = new Rectangle((int)optionsMenuEntry.Position.X, (int)optionsMenuEntry.Position.Y,
                optionsMenuEntry.Texture.Width / scaleBy, optionsMenuEntry.Texture.Height / scaleBy);
            optionsMenuEntry.AniPosition = new Vector2(280, trialMenuOffsets);
            if (Guide.IsTrialMode)
            {
                purchaseMenuEntry.Texture = ScreenManager.Game.Content.Load<Texture2D>("purchase");
                purchaseMenuEntry.MenuBound = new Rectangle((int)purchaseMenuEntry.Position.X, (int)purchaseMenuEntry.Position.Y,
                    purchaseMenuEntry.Texture.Width / scaleBy, purchaseMenuEntry.Texture.Height / scaleBy);
                purchaseMenuEntry.AniPosition = new Vector2(280, trialMenuOffsets);
            }
            exitMenuEntry.Texture = ScreenManager.Game.Content.Load<Texture2D>("exit_XBOX");
            exitMenuEntry.MenuBound = new Rectangle((int)exitMenuEntry.Position.X, (int)exitMenuEntry.Position.Y,
                exitMenuEntry.Texture.Width / scaleBy, exitMenuEntry.Texture.Height / scaleBy);
            exitMenuEntry.AniPosition = new Vector2(280, trialMenuOffsets);
            mPointer = ScreenManager.Game.Content.Load<Texture2D>("pointer");
            // The pointer starts on the Play entry, and its rectangle covers the whole pointer
            // texture.
            pointerPosition = newGameMenuEntry.AniPosition;
            pointerRec = new Rectangle((int)pointerPosition.X, (int)pointerPosition.Y, mPointer.Width, mPointer.Height);
            menuClick = ScreenManager.Game.Content.Load<SoundEffect>("menuClick");

            // Options are read only outside trial mode; OptionsMenuScreen also skips saving in
            // trial mode, so trial play keeps the default settings.
            if (Global.SaveDevice.IsReady && Global.SaveDevice.FileExists(Global.containerName, Global.fileName_options) && !Guide.IsTrialMode)
            {


                Global.SaveDevice.Load(
                    Global.containerName, Global.fileName_options, delegate(Stream stream)
            {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        // Lines are read in the order OptionsMenuScreen.OnCancel writes them,
                        // music first and then sound effects; bool.Parse throws a FormatException
                        // if a line is anything other than true or false.
                        OptionsMenuScreen.Music = bool.Parse(reader.ReadLine());
                        OptionsMenuScreen.SoundFx = bool.Parse(reader.ReadLine());
                    }
                });
            }

            // The high score is read even in trial mode, and becomes 10 when the save device isn't
            // ready or the file doesn't exist.
            if (Global.SaveDevice.IsReady && Global.SaveDevice.FileExists(Global.containerName, Global.fileName_game))
            {


                Global.SaveDevice.Load(
                    Global.containerName, Global.fileName_game, delegate(Stream stream)
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            // int.Parse throws if the first line isn't a whole number.
                            Global.highScore = int.Parse(reader.ReadLine());
                        }
                    });
            }
            else
            {
                Global.highScore = 10;
            }
        }

        #region Handle Input
        /// <summary>
        /// Event handler for when the Play Game menu entry is selected.
        /// </summary>
        void StartGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            menuClick.Play();
            // Passes a fresh GameplayScreen and the choosing player's index, with loadingIsSlow
            // set to true.
            InstructionScreen.Load(this.ScreenManager, true, e.PlayerIndex,
                                              new GameplayScreen());
        }

        /// <summary>
        /// Event handler for when the Options menu entry is selected.
        /// </summary>
        void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            menuClick.Play();
            // The options screen is added over this one without exiting it, so leaving the options
            // returns here.
            ScreenManager.AddScreen(new OptionsMenuScreen(), e.PlayerIndex);
        }

        void purchaseMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The entry is null when no profile is signed in at that index, and then nothing is
            // opened.
            SignedInGamer gamer = SignedInGamer.SignedInGamers[e.PlayerIndex];
            if ((gamer != null) && (gamer.Privileges.AllowPurchaseContent) &&
    !Guide.IsVisible)
            {
                // The Guide shows and hides asynchronously, so it can open between the IsVisible
                // check and this call, and the exception is ignored.
                try
                {
                    /* Call ShowMarketplace if AllowPurchaseContent is true and the
                 * Guide is not visible. */
                    Guide.ShowMarketplace(e.PlayerIndex);
                }
                catch (GuideAlreadyVisibleException)
                {
                    /* We might throw a GuideAlreadyVisibleException since calling Show and Hide
                     * on the Guide are completed asynchronously. */
                }
            }
        }

        /// <summary>
        /// When the user cancels the main menu, ask if they want to exit the sample.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // The confirmation uses its own graphic, and its Quit event leads to
            // ConfirmExitMessageBoxAccepted.
            MessageBoxGraphicScreen confirmExitMessageBox = new MessageBoxGraphicScreen("quitGame_XBOX");

            confirmExitMessageBox.Quit += ConfirmExitMessageBoxAccepted;
            menuClick.Play();
            ScreenManager.AddScreen(confirmExitMessageBox, ControllingPlayer);
            // Under the same conditions as the Purchase entry, the Marketplace is opened for the
            // cancelling player, while the confirmation box goes to ControllingPlayer.
            SignedInGamer gamer = SignedInGamer.SignedInGamers[playerIndex];
            if ((gamer != null) && (gamer.Privileges.AllowPurchaseContent) &&
                !Guide.IsVisible)
            {
                try
                {
                    /* Call ShowMarketplace if AllowPurchaseContent is true and the
                 * Guide is not visible. */
                    Guide.ShowMarketplace(playerIndex);
                }
                catch (GuideAlreadyVisibleException)
                {
                    /* We might throw a GuideAlreadyVisibleException since calling Show and Hide
                     * on the Guide are completed asynchronously. */
                }
            }
        }


        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to exit" message box.
        /// </summary>
        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Game.Exit ends the game loop and closes the game.
            ScreenManager.Game.Exit();
        }


        #endregion
    }
}
