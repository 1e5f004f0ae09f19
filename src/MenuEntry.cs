using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace funnel
{
    /// <summary>
    /// One entry of a MenuScreen, shown as its texture at Position. MenuScreen places it from
    /// AniPosition and MenuSpacing; an IsOption entry (an on/off image) stands at its own
    /// AniPosition beside its label.
    /// </summary>
    class MenuEntry
    {
        /// <summary>
        /// The entries are drawn from their textures only; the text is not shown.
        /// </summary>
        public MenuEntry(string text)
        {
        }

        public Texture2D Texture { get; set; }

        public Rectangle MenuBound { get; set; }

        public Vector2 AniPosition { get; set; }

        public int MenuSpacing { get; set; }

        public bool IsOption { get; set; }

        public Vector2 Position { get; set; }

        public event EventHandler<PlayerIndexEventArgs> Selected;

        internal void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        public void Draw(SpriteBatch spriteBatch, float alpha)
        {
            if (Texture != null)
                spriteBatch.Draw(Texture, Position, Color.White * alpha);
        }
    }
}
