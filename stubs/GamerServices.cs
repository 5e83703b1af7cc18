// Stand-in for XNA's GamerServices (sign-in, trial and marketplace), which MonoGame does not ship.
// Nobody is signed in, the game answers as the unpaid trial, and the marketplace cannot be reached.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public class SignedInGamer : Gamer
    {
    }

    public class SignedInGamerCollection
    {
        /// <summary>
        /// Nobody is signed in on any pad.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    public static class Guide
    {
        /// <summary>
        /// Only a test's own call may set this to false; nothing in the program does.
        /// </summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("The marketplace cannot be reached here; nothing was bought.");
        }
    }
}
