// Stand-in for ScriptHookVDotNet's v2 GTA.Script, which needs the game to run. Each script runs on a
// thread of its own; Wait hands the frame back to the stand-in game (GameHost.cs) and resumes the
// script once the game time has passed, so only one side runs at a time.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using StandIn;

namespace GTA
{
    public abstract class Script
    {
        [ThreadStatic]
        static Script running;

        readonly AutoResetEvent resumed = new AutoResetEvent(false);
        readonly AutoResetEvent paused = new AutoResetEvent(false);
        readonly Queue<Keys> pressed = new Queue<Keys>();
        int wakeAt;
        bool stopped;

        public event EventHandler Tick;
        public event KeyEventHandler KeyUp;
        public event KeyEventHandler KeyDown;

        public static void Wait(int ms)
        {
            Script script = running;
            script.wakeAt = GameHost.Time + ms;
            script.paused.Set();
            script.resumed.WaitOne();
            script.RaiseKeys();
        }

        internal void Start()
        {
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        internal void RunFrame()
        {
            if (!stopped && GameHost.Time >= wakeAt)
            {
                resumed.Set();
                paused.WaitOne();
            }
        }

        internal void Press(Keys key)
        {
            pressed.Enqueue(key);
        }

        void Run()
        {
            running = this;
            resumed.WaitOne();
            RaiseKeys();
            try
            {
                while (true)
                {
                    if (Tick != null)
                    {
                        Tick(this, EventArgs.Empty);
                    }
                    Wait(0);
                }
            }
            catch (Exception e) when (!(e is ThreadAbortException))
            {
                GameHost.Print(GetType().Name + " threw and was stopped: " + e);
                stopped = true;
                paused.Set();
            }
        }

        void RaiseKeys()
        {
            while (pressed.Count > 0)
            {
                Keys key = pressed.Dequeue();
                if (KeyDown != null)
                {
                    KeyDown(this, new KeyEventArgs(key));
                }
                if (KeyUp != null)
                {
                    KeyUp(this, new KeyEventArgs(key));
                }
            }
        }
    }
}
