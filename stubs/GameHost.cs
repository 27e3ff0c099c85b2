// Stand-in for the game and ScriptHookVDotNet's script loader, neither of which runs here. Like the
// loader, it creates every Script subclass in the DLLs of its scripts folder and raises Tick each
// frame of game time; the world moves peds and vehicles as their tasks say; a player types commands.
// The console paces frames at real time; tests call Frame themselves, unpaced.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GTA;
using GTA.Math;

namespace StandIn
{
    public sealed class GameHost
    {
        public const int FrameMs = 50;
        const int RespawnMs = 5000;
        const string Commands = "commands: map, goto X Y Z, goto H, enter, leave, switch, key K, destroy H, die, wanted N, quit";

        public static readonly List<string> Output = new List<string>();
        static readonly Dictionary<Keys, int> heldUntil = new Dictionary<Keys, int>();
        static bool echo;
        readonly List<Script> scripts = new List<Script>();
        int diedAt = -1;

        public GameHost(string gameFolder)
        {
            Time = 0;
            Output.Clear();
            heldUntil.Clear();
            World.Clear();
            Environment.CurrentDirectory = gameFolder;
            Game.Player = new GTA.Player(World.CreatePed("player_zero", new Vector3(1278f, -1724f, 54.655f)));
            // Only *.dll files are loaded, and only from the top of the scripts folder.
            // ScriptHookVDotNet's loader also compiles .cs and .vb script files found there.
            foreach (string file in Directory.GetFiles(Path.Combine(gameFolder, "scripts"), "*.dll"))
            {
                foreach (Type type in Assembly.LoadFrom(file).GetTypes().Where(t => t.IsSubclassOf(typeof(Script)) && !t.IsAbstract))
                {
                    Script script = (Script)Activator.CreateInstance(type);
                    scripts.Add(script);
                    script.Start();
                    Print("loaded " + type.Name + " from scripts/" + Path.GetFileName(file));
                }
            }
        }

        public static int Time { get; private set; }

        public static void Print(string text)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "[{0,8:0.00}] {1}", Time / 1000.0, text);
            Output.Add(line);
            if (echo)
            {
                Console.WriteLine(line);
            }
        }

        internal static bool IsHeld(Keys key)
        {
            int until;
            return heldUntil.TryGetValue(key, out until) && Time < until;
        }

        public void Frame()
        {
            Time += FrameMs;
            Ped player = Game.Player.Character;
            if (!player.IsDead)
            {
                diedAt = -1;
            }
            else if (diedAt < 0)
            {
                diedAt = Time;
            }
            else if (Time - diedAt >= RespawnMs)
            {
                player.Health = 200;
                player.Position = player.Position;
                Print("the player respawns");
            }
            foreach (Ped ped in World.Entities.OfType<Ped>().Where(p => p.IsAlive && p.Task.Mover != null).ToList())
            {
                Move(ped.Task);
            }
            foreach (Script script in scripts)
            {
                script.RunFrame();
            }
        }

        static void Move(Tasks task)
        {
            Entity mover = task.Mover;
            Vector3 from = mover.Position;
            Vector3 to = task.Target == null ? task.Destination : task.Target.Position;
            float left = from.DistanceTo(to);
            float step = Math.Min(task.Speed * FrameMs / 1000f, left - task.Radius);
            if (!World.Entities.Contains(mover) || step <= 0f)
            {
                task.Mover = null;
                return;
            }
            float share = step / left;
            mover.Position = new Vector3(from.X + (to.X - from.X) * share, from.Y + (to.Y - from.Y) * share, from.Z + (to.Z - from.Z) * share);
        }

        // Carries out one typed command; false once the player quits.
        public bool Command(string line)
        {
            Print("> " + line);
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Ped player = Game.Player.Character;
            try
            {
                switch (words.Length == 0 ? "" : words[0])
                {
                    case "map":
                        Print("player at " + player.Position + (player.Vehicle == null ? " on foot" : " in " + player.Vehicle) + ", health " + player.Health + ", money $" + Game.Player.Money + ", wanted level " + Game.Player.WantedLevel);
                        foreach (Blip blip in World.Blips)
                        {
                            Print("blip " + blip.Handle + " " + blip.Color + " sprite " + blip.Sprite + " at " + blip.Position + (blip.Entity == null ? "" : " marks " + blip.Entity));
                        }
                        return true;
                    case "goto":
                        if (!Game.Player.CanControlCharacter || player.IsDead)
                        {
                            Print("the player can't move now");
                            return true;
                        }
                        Vector3 to = words.Length == 4 ? new Vector3(Number(words[1]), Number(words[2]), Number(words[3])) : Locate(words[1]);
                        if (player.Vehicle == null)
                        {
                            player.Position = to;
                        }
                        else
                        {
                            player.Vehicle.Position = to;
                        }
                        Print("the player is at " + player.Position);
                        return true;
                    case "enter":
                        // Enters the nearest vehicle within 10 m at once, into the driver's seat,
                        // even when another ped already sits there; no walking or entering task
                        // runs.
                        Vehicle nearest = World.Entities.OfType<Vehicle>().Where(v => !player.IsInVehicle(v) && v.Position.DistanceTo(player.Position) <= 10f).OrderBy(v => v.Position.DistanceTo(player.Position)).FirstOrDefault();
                        if (nearest == null || player.IsDead)
                        {
                            Print("no vehicle within 10 m");
                        }
                        else
                        {
                            player.SitIn(nearest, VehicleSeat.Driver);
                        }
                        return true;
                    case "leave":
                        player.Task.LeaveVehicle();
                        return true;
                    case "switch":
                        Game.Player.Character = World.CreatePed("player_one", player.Position);
                        Print("the player switches to " + Game.Player.Character);
                        return true;
                    case "key":
                        Keys key = (Keys)Enum.Parse(typeof(Keys), words[1], true);
                        // Game.IsKeyPressed reports a typed key as held for 500 ms of game time
                        // (10 frames), while the real call reads the keyboard's state.
                        heldUntil[key] = Time + 500;
                        foreach (Script script in scripts)
                        {
                            script.Press(key);
                        }
                        return true;
                    case "destroy":
                        Entity entity = Find(words[1]);
                        entity.Health = 0;
                        Print(entity + " is destroyed");
                        return true;
                    case "die":
                        player.Health = 0;
                        Print("the player dies");
                        return true;
                    case "wanted":
                        Game.Player.WantedLevel = int.Parse(words[1]);
                        return true;
                    case "quit":
                        return false;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is InvalidOperationException || e is OverflowException)
            {
                Print(e.Message);
            }
            Print(Commands);
            return true;
        }

        // The entity with handle H, or the one that blip H marks.
        static Entity Find(string handle)
        {
            int h = int.Parse(handle);
            Blip blip = World.Blips.FirstOrDefault(b => b.Handle == h && b.Entity != null);
            return blip != null ? blip.Entity : World.Entities.First(e => e.Handle == h);
        }

        // Where blip H or entity H is.
        static Vector3 Locate(string handle)
        {
            Blip blip = World.Blips.FirstOrDefault(b => b.Handle == int.Parse(handle));
            return blip != null ? blip.Position : Find(handle).Position;
        }

        static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        static void Main()
        {
            echo = true;
            GameHost game = new GameHost(AppDomain.CurrentDomain.BaseDirectory);
            Print(Commands);
            ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    typed.Enqueue(line);
                }
                typed.Enqueue("quit");
            });
            reader.IsBackground = true;
            reader.Start();
            Stopwatch clock = Stopwatch.StartNew();
            while (true)
            {
                string line;
                while (typed.TryDequeue(out line))
                {
                    if (!game.Command(line))
                    {
                        return;
                    }
                }
                game.Frame();
                int ahead = Time - (int)clock.ElapsedMilliseconds;
                if (ahead > 0)
                {
                    Thread.Sleep(ahead);
                }
            }
        }
    }
}
