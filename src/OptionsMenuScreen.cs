/*
 * Lets the player switch music and sound effects on or off and keeps both choices in two static
 * flags shared by every instance. The flags are set from the saved file by MainMenuScreen and read
 * elsewhere through getMusic and getSoundFx. Selecting a label or its on/off entry flips the flag
 * and swaps the on/off texture. Leaving the screen writes both flags to the options file outside
 * trial mode.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using EasyStorage;
using Microsoft.Xna.Framework.GamerServices;
using System.IO;

namespace funnel
{
    /// <summary>
    /// The options screen is brought up over the top of the main menu
    /// screen, and gives the user a chance to configure the game
    /// in various hopefully useful ways.
    /// </summary>
    class OptionsMenuScreen : MenuScreen
    {
        MenuEntry musicYesNo;
        MenuEntry musicEntry;
        MenuEntry soundfxEntry;
        MenuEntry exitMenuEntry;
        MenuEntry fxYesNo;
        Texture2D musicTextureYes;
        Texture2D musicTextureNo;
        SoundEffect menuClick;
        /// <summary>
        /// Static, so a value set before this screen exists is what LoadContent shows when the
        /// screen opens.
        /// </summary>
        static bool music = true;
        static bool soundFx = true;
        /// <summary>
        /// Constructor.
        /// </summary>
        public OptionsMenuScreen()
            : base(string.Empty)
        {
            // Create our menu entries.
            musicYesNo = new MenuEntry(string.Empty);
            fxYesNo = new MenuEntry(string.Empty);
            musicEntry = new MenuEntry(string.Empty);
            exitMenuEntry = new MenuEntry(string.Empty);
            soundfxEntry = new MenuEntry(string.Empty);

            // The on/off entries sit at x 505, 40 apart in y (150 and 190), which matches the 40
            // spacing of the labels.
            musicEntry.AniPosition = new Vector2(280, 150);
            musicYesNo.AniPosition = new Vector2(505, 150);
            
            fxYesNo.AniPosition = new Vector2(505, 190);
            exitMenuEntry.AniPosition = new Vector2(280, 150);
            soundfxEntry.AniPosition = new Vector2(280, 150);

            musicYesNo.IsOption = true;
            fxYesNo.IsOption = true;

            exitMenuEntry.MenuSpacing = 40;
            soundfxEntry.MenuSpacing = 40;
            musicEntry.MenuSpacing = 40;
            musicYesNo.MenuSpacing = 40;
            fxYesNo.MenuSpacing = 40;

            // Hook up menu event handlers.
            musicYesNo.Selected += musicYesNoSelected;
            fxYesNo.Selected += soundfxEntrySelected;
            musicEntry.Selected += musicYesNoSelected;
            soundfxEntry.Selected += soundfxEntrySelected;
            exitMenuEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(musicEntry);
            MenuEntries.Add(soundfxEntry);
            MenuEntries.Add(exitMenuEntry);
            MenuEntries.Add(musicYesNo);
            MenuEntries.Add(fxYesNo);
            
        }

        /// <summary>
        /// Write-only setters used when MainMenuScreen loads saved options; reads go through
        /// getMusic and getSoundFx.
        /// </summary>
        public static bool Music { set { music = value; } }

        public static bool SoundFx { set { soundFx = value; } }

        public static bool getMusic()
        {
            return music;
        }

        public static bool getSoundFx()
        {
            return soundFx;
        }

        /// <summary>
        /// Loads the textures and the click sound for the options menu.
        /// </summary>
        public override void LoadContent()
        {
            exitMenuEntry.Texture = ScreenManager.Game.Content.Load<Texture2D>("exit_XBOX");
            musicTextureYes = ScreenManager.Game.Content.Load<Texture2D>("on_XBOX");
            musicTextureNo = ScreenManager.Game.Content.Load<Texture2D>("off_XBOX");
            musicEntry.Texture = ScreenManager.Game.Content.Load<Texture2D>("music_XBOX");
            soundfxEntry.Texture = ScreenManager.Game.Content.Load<Texture2D>("soundFX_XBOX");
            // Each on/off texture is picked from the current flag, so the screen opens showing the
            // saved or last chosen state.
            musicYesNo.Texture = music == true ? musicTextureYes : musicTextureNo;
            fxYesNo.Texture = soundFx == true ? musicTextureYes : musicTextureNo;
            menuClick = ScreenManager.Game.Content.Load<SoundEffect>("menuClick");
        }

        void SetMenuEntryText()
        {
        }


        #region Handle Input



        void musicYesNoSelected(object sender, PlayerIndexEventArgs e)
        {
            // Flips the flag and redraws the on/off entry right away; the new value is only stored
            // when the screen is left.
            music = !music;
            musicYesNo.Texture = music == true ? musicTextureYes : musicTextureNo;
            menuClick.Play();
        }

        void soundfxEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            soundFx = !soundFx;
            fxYesNo.Texture = soundFx == true ? musicTextureYes : musicTextureNo;
            menuClick.Play();
        }
        
   
        protected override void OnCancel(PlayerIndex playerIndex)
        {
             // Nothing is saved in trial mode or when the save device isn't ready, and the flags
             // then last only for this session.
             if (!Guide.IsTrialMode)
             {
                 if (Global.SaveDevice.IsReady)
                 {

                     Global.SaveDevice.SaveAsync(Global.containerName, Global.fileName_options, delegate(Stream stream)
                         {
                             using (StreamWriter writer = new StreamWriter(stream))
                             {
                                 // bool writes as "True" or "False", one per line, in the order
                                 // MainMenuScreen reads them back.
                                 writer.WriteLine(music);
                                 writer.WriteLine(soundFx);
                             }
                         });
                 }
             }
             
             // The save is only queued here with SaveAsync, and the base cancel runs without
             // waiting for it.
             base.OnCancel(playerIndex);
        }



        #endregion
    }

}
