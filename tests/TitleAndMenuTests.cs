using System.IO;
using System.Linq;
using funnel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace funnel.Tests
{
    public class TitleAndMenuTests
    {
        static readonly Color Background = new Color(0x20, 0x30, 0x40);
        static readonly Color Title = new Color(0xc0, 0x80, 0x30);
        static readonly Color Pointer = new Color(0xff, 0xd7, 0x00);

        [Fact]
        public void TitleShowsOverBackgroundAndStartOpensMainMenuWithSaveDevice()
        {
            using (var h = new Harness())
            {
                h.WaitFor<PressStartScreen>();
                Assert.Equal(Background, h.Pixel(10, 10));
                Assert.Equal(Title, h.Pixel(400, 300));
                Assert.Null(Global.SaveDevice);

                h.Tap(Buttons.Start);
                h.WaitFor<MainMenuScreen>();

                Assert.NotNull(Global.SaveDevice);
                Assert.Equal(Background, h.Pixel(10, 10));
            }
        }
    }
}
