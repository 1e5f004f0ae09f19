using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace funnel
{
    /// <summary>
    /// A menu of texture entries. Up and down step through MenuEntries in list order and wrap,
    /// with the pointer drawn beside the selected entry; select raises that entry's Selected for
    /// the player who pressed, and cancel calls OnCancel.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        List<MenuEntry> menuEntries = new List<MenuEntry>();
        int selectedEntry = 0;

        protected Texture2D mPointer;
        protected Vector2 pointerPosition;
        protected Rectangle pointerRec;

        /// <summary>
        /// The menus have no title of their own to show.
        /// </summary>
        public MenuScreen(string menuTitle)
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        public override void HandleInput(InputState input)
        {
            if (input.IsMenuUp(ControllingPlayer))
                selectedEntry = (selectedEntry + menuEntries.Count - 1) % menuEntries.Count;

            if (input.IsMenuDown(ControllingPlayer))
                selectedEntry = (selectedEntry + 1) % menuEntries.Count;

            PlayerIndex playerIndex;

            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
                menuEntries[selectedEntry].OnSelectEntry(playerIndex);
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
                OnCancel(playerIndex);
        }

        /// <summary>
        /// Cancelling a menu closes it.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        /// <summary>
        /// Lets an entry's Selected event close the menu as cancel does.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        /// <summary>
        /// Places the entries: an ordinary entry stands MenuSpacing lower for each ordinary entry
        /// above it, an option entry at its own AniPosition. The pointer follows the selection.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            int ordinaryAbove = 0;
            foreach (MenuEntry entry in menuEntries)
            {
                if (entry.IsOption)
                {
                    entry.Position = entry.AniPosition;
                }
                else
                {
                    entry.Position = entry.AniPosition + new Vector2(0, entry.MenuSpacing * ordinaryAbove);
                    ordinaryAbove++;
                }
            }

            pointerPosition = menuEntries[selectedEntry].Position;
            pointerRec.X = (int)pointerPosition.X;
            pointerRec.Y = (int)pointerPosition.Y;
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // Menus that set no pointer of their own share the main menu's.
            if (mPointer == null)
                mPointer = ScreenManager.Game.Content.Load<Texture2D>("pointer");

            spriteBatch.Begin();

            foreach (MenuEntry entry in menuEntries)
                entry.Draw(spriteBatch, TransitionAlpha);

            spriteBatch.Draw(mPointer, new Vector2(pointerRec.X - mPointer.Width, pointerRec.Y),
                             Color.White * TransitionAlpha);

            spriteBatch.End();
        }
    }
}
