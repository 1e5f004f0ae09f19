// Stand-in for the Xbox gamer services (Microsoft.Xna.Framework.GamerServices), which MonoGame
// does not have. It is a billing and sign-in stand-in, not a rebuild: only the members the game
// calls are here. The game is always in trial mode (unpaid); only a test's own call may change
// that. One local gamer is signed in on PlayerIndex.One, allowed to purchase. The marketplace
// makes no purchase: asking for it only says so on the console.
using System;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Registered by the game as its gamer services component; the stand-in needs no per-frame work.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        /// <summary>
        /// True (unpaid) unless a test sets it; nothing in the game sets it.
        /// </summary>
        public static bool IsTrialMode { get; set; } = true;

        /// <summary>
        /// The stand-in has no overlay of its own, so the guide is never showing.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Makes no purchase and leaves trial mode on; it only reports the request.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Marketplace asked for by " + player + ": no purchase made (trial mode stays on).");
        }
    }

    public class GuideAlreadyVisibleException : Exception
    {
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; internal set; }
    }

    public class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }

    public class SignedInGamer : Gamer
    {
        readonly GamerPrivileges privileges = new GamerPrivileges { AllowPurchaseContent = true };

        public GamerPrivileges Privileges
        {
            get { return privileges; }
        }
    }

    /// <summary>
    /// The gamers signed in on this machine: one, on PlayerIndex.One; the indexer gives null for a
    /// controller with nobody signed in.
    /// </summary>
    public class SignedInGamerCollection
    {
        readonly SignedInGamer playerOne = new SignedInGamer();

        public SignedInGamer this[PlayerIndex index]
        {
            get { return index == PlayerIndex.One ? playerOne : null; }
        }
    }
}
