using Microsoft.Xna.Framework;

namespace funnel
{
    /// <summary>
    /// The pop-up box of highScoreMessageBox that cancel can also close: select raises Quit and
    /// closes it, cancel only closes it.
    /// </summary>
    class MessageBoxGraphicScreen : highScoreMessageBox
    {
        public MessageBoxGraphicScreen(string graphic)
            : base(graphic)
        {
        }

        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);

            PlayerIndex playerIndex;
            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
                ExitScreen();
        }
    }
}
