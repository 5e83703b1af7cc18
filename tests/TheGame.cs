using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using XNABlocker;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One Game1 for the whole test run, owned by one thread, since its window, GL context and
/// OpenAL device belong to the thread that made them.
/// </summary>
static class TheGame
{
    static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
    static Game1 game;

    static TheGame()
    {
        Thread owner = new Thread(() =>
        {
            game = new Game1();
            // One Update a frame, whatever the time between frames.
            game.IsFixedTimeStep = false;
            foreach (Action a in work.GetConsumingEnumerable())
                a();
        });
        owner.IsBackground = true;
        owner.Start();
    }

    /// <summary>
    /// Runs the test body on the game's thread, after a first frame has loaded the game.
    /// </summary>
    public static void Run(Action<Game1> body)
    {
        ExceptionDispatchInfo error = null;
        ManualResetEventSlim done = new ManualResetEventSlim();
        work.Add(() =>
        {
            try
            {
                if (game.start == null)
                    game.RunOneFrame();
                body(game);
            }
            catch (Exception e)
            {
                error = ExceptionDispatchInfo.Capture(e);
            }
            done.Set();
        });
        done.Wait();
        error?.Throw();
    }

    static readonly MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);

    /// <summary>
    /// Holds the keys down for one frame (none: a frame with nothing held).
    /// </summary>
    public static void Frame(this Game1 g, params Keys[] keys)
    {
        setKeys.Invoke(null, new object[] { new List<Keys>(keys) });
        g.RunOneFrame();
    }

    /// <summary>
    /// Presses and releases each key in turn, a frame down and a frame up.
    /// </summary>
    public static void Press(this Game1 g, params Keys[] keys)
    {
        foreach (Keys k in keys)
        {
            g.Frame(k);
            g.Frame();
        }
    }

    [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
    [DllImport("libSDL2-2.0.so.0")] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
    [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
    [DllImport("libSDL2-2.0.so.0")] static extern void SDL_JoystickUpdate();
    static IntPtr pad;

    /// <summary>
    /// Holds down or lets go one button, in SDL's game-controller order (11 is the D-pad's up), of
    /// a virtual pad that MonoGame takes as player one's.
    /// </summary>
    public static void PadButton(int button, bool down)
    {
        if (pad == IntPtr.Zero)
        {
            // Type 1 is a game controller; its 15 buttons map one to one.
            int device = SDL_JoystickAttachVirtual(1, 6, 15, 0);
            pad = SDL_JoystickOpen(device);
            typeof(GamePad).GetMethod("AddDevice", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { device });
        }
        SDL_JoystickSetVirtualButton(pad, button, (byte)(down ? 1 : 0));
        SDL_JoystickUpdate();
    }

    /// <summary>
    /// Back to the main menu as the program starts it: no engine, Start focused and closed at
    /// level 1, and the unpaid trial.
    /// </summary>
    public static void ToMenu(this Game1 g)
    {
        Guide.SimulateTrialMode = true;
        g.one = null;
        g.two = null;
        g.focused = g.start;
        g.start.setLevelSelect(false);
        g.start.setGameStart(false);
        g.start.resetClick();
        while (g.start.getLevel() > 1)
            g.start.decrementLevel();
        g.Frame();
    }

    /// <summary>
    /// Reads the back buffer after everything else has drawn, before it is shown.
    /// </summary>
    class Grabber : DrawableGameComponent
    {
        public Color[] pixels = new Color[1280 * 720];

        public Grabber(Game game) : base(game) { }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.GetBackBufferData(pixels);
        }
    }

    /// <summary>
    /// Runs one frame and returns the pixels it drew.
    /// </summary>
    public static Color[] Shot(this Game1 g, params Keys[] keys)
    {
        Grabber grabber = new Grabber(g);
        g.Components.Add(grabber);
        g.Frame(keys);
        g.Components.Remove(grabber);
        return grabber.pixels;
    }

    public static Color At(this Color[] pixels, int x, int y)
    {
        return pixels[y * 1280 + x];
    }

    /// <summary>
    /// Starts a one-player game at level 1 the way a player does: Enter twice on Start.
    /// </summary>
    public static GameEngine StartGame(this Game1 g)
    {
        g.ToMenu();
        g.Press(Keys.Enter, Keys.Enter);
        return g.one;
    }
}
