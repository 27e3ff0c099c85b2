// Stand-in for ScriptHookVDotNet's v2 API (namespaces GTA, GTA.Math and GTA.Native) over a plain
// world, as the game itself can't run here: only the members that the mod calls. They keep the
// state that they are given and print what they do; GameHost.cs moves the world each frame.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GTA.Math;
using StandIn;

namespace GTA.Math
{
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 operator +(Vector3 left, Vector3 right)
        {
            return new Vector3(left.X + right.X, left.Y + right.Y, left.Z + right.Z);
        }

        public float DistanceTo(Vector3 position)
        {
            float x = X - position.X, y = Y - position.Y, z = Z - position.Z;
            return (float)System.Math.Sqrt(x * x + y * y + z * z);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", X, Y, Z);
        }
    }
}

namespace GTA.Native
{
    public enum Hash
    {
        SET_BLIP_SPRITE
    }

    public static class Function
    {
        /// <summary>
        /// Unlike ScriptHookVDotNet, which calls the game's native function for the hash, this stub
        /// runs no native: it prints the call, and only for SET_BLIP_SPRITE does it store the
        /// second argument as the sprite of each blip whose handle is the first argument.
        /// </summary>
        public static void Call(Hash hash, params object[] arguments)
        {
            GameHost.Print("native " + hash + "(" + string.Join(", ", arguments) + ")");
            if (hash == Hash.SET_BLIP_SPRITE)
            {
                foreach (Blip blip in World.Blips.Where(b => b.Handle == (int)arguments[0]))
                {
                    blip.Sprite = (int)arguments[1];
                }
            }
        }
    }
}

namespace GTA
{
    public enum BlipColor
    {
        White,
        Green,
        Blue,
        Yellow
    }

    public enum WeaponHash
    {
        SMG,
        Railgun
    }

    public enum VehicleSeat
    {
        Driver,
        Passenger,
        LeftRear,
        RightRear
    }

    public enum DrivingStyle
    {
        SometimesOvertakeTraffic
    }

    public static class Game
    {
        public static Player Player { get; internal set; }

        public static bool IsKeyPressed(Keys key)
        {
            return GameHost.IsHeld(key);
        }

        /// <summary>
        /// The screen never fades in this stub, and nothing waits out the time; the call only
        /// prints, where ScriptHookVDotNet fades the game's screen over that many milliseconds.
        /// </summary>
        public static void FadeScreenOut(int time)
        {
            GameHost.Print("screen fades out in " + time + " ms");
        }

        public static void FadeScreenIn(int time)
        {
            GameHost.Print("screen fades in in " + time + " ms");
        }

        /// <summary>
        /// No sound is played here, only printed, unlike the game, which plays the frontend sound.
        /// </summary>
        public static void PlaySound(string soundFile, string soundSet)
        {
            GameHost.Print("sound " + soundFile + " of " + soundSet);
        }
    }

    public sealed class Player
    {
        int money;
        int wantedLevel;

        internal Player(Ped character)
        {
            Character = character;
            CanControlCharacter = true;
        }

        public Ped Character { get; internal set; }

        public bool CanControlCharacter { get; set; }

        public int Money
        {
            get { return money; }
            set
            {
                money = value;
                GameHost.Print("money: $" + value);
            }
        }

        public int WantedLevel
        {
            get { return wantedLevel; }
            set
            {
                wantedLevel = value;
                GameHost.Print("wanted level: " + value);
            }
        }
    }

    public static class UI
    {
        /// <summary>
        /// Only prints the message, where ScriptHookVDotNet shows it as a notification on the
        /// game's screen.
        /// </summary>
        public static void Notify(string message)
        {
            GameHost.Print("notify: " + message);
        }

        public static void ShowSubtitle(string message, int duration)
        {
            GameHost.Print("subtitle for " + duration + " ms: " + message);
        }
    }

    public struct Model
    {
        internal readonly string Name;

        Model(string name)
        {
            Name = name;
        }

        public static implicit operator Model(string name)
        {
            return new Model(name);
        }
    }

    public static class World
    {
        internal static readonly List<Entity> Entities = new List<Entity>();
        internal static readonly List<Blip> Blips = new List<Blip>();
        static int lastHandle;

        public static Blip CreateBlip(Vector3 position)
        {
            return new Blip(position, null);
        }

        public static Ped CreatePed(Model model, Vector3 position)
        {
            return new Ped(model, position, 0f);
        }

        public static Ped CreatePed(Model model, Vector3 position, float heading)
        {
            return new Ped(model, position, heading);
        }

        public static Vehicle CreateVehicle(Model model, Vector3 position)
        {
            return new Vehicle(model, position);
        }

        internal static int NewHandle()
        {
            return ++lastHandle;
        }

        internal static void Clear()
        {
            Entities.Clear();
            Blips.Clear();
            lastHandle = 0;
        }
    }

    public abstract class Entity
    {
        Vector3 position;
        Entity parent;
        Vector3 offset;
        // Pitch, roll and heading in degrees.
        internal Vector3 Rotation;

        internal Entity(Model model, Vector3 position, float heading, int health)
        {
            Handle = World.NewHandle();
            ModelName = model.Name;
            this.position = position;
            Rotation = new Vector3(0f, 0f, heading);
            Health = health;
            World.Entities.Add(this);
            GameHost.Print("created " + this + " at " + position);
        }

        internal int Handle { get; private set; }

        internal string ModelName { get; private set; }

        public int Health { get; set; }

        public bool IsDead
        {
            get { return Health <= 0; }
        }

        public bool IsAlive
        {
            get { return !IsDead; }
        }

        public bool IsPersistent { get; set; }

        public bool IsUpsideDown
        {
            get { return System.Math.Abs(Rotation.Y) > 90f; }
        }

        public virtual Vector3 Position
        {
            get { return parent == null ? position : parent.Position + offset; }
            set
            {
                parent = null;
                position = value;
            }
        }

        /// <summary>
        /// The bone index is ignored here, and the offset is added to the parent's position without
        /// turning it by the parent's rotation; the game places the entity relative to that bone of
        /// the parent.
        /// </summary>
        public void AttachTo(Entity entity, int boneIndex, Vector3 position, Vector3 rotation)
        {
            parent = entity;
            offset = position;
            Rotation = entity.Rotation + rotation;
            GameHost.Print(this + " attached to " + entity);
        }

        public void Detach()
        {
            Position = Position;
            GameHost.Print(this + " detached");
        }

        public Blip AddBlip()
        {
            return new Blip(Position, this);
        }

        public void Delete()
        {
            if (World.Entities.Remove(this))
            {
                GameHost.Print("deleted " + this);
            }
            foreach (Blip blip in World.Blips.Where(b => b.Entity == this).ToList())
            {
                blip.Remove();
            }
        }

        public override string ToString()
        {
            return GetType().Name + " " + Handle + " " + ModelName;
        }
    }

    public sealed class Ped : Entity
    {
        internal Vehicle Vehicle;
        internal VehicleSeat Seat;

        internal Ped(Model model, Vector3 position, float heading) : base(model, position, heading, 200)
        {
            Task = new Tasks(this);
            Weapons = new WeaponCollection(this);
        }

        public int Armor { get; set; }

        public DrivingStyle DrivingStyle { get; set; }

        public Tasks Task { get; private set; }

        public WeaponCollection Weapons { get; private set; }

        public override Vector3 Position
        {
            get { return Vehicle == null ? base.Position : Vehicle.Position; }
            set
            {
                Vehicle = null;
                base.Position = value;
            }
        }

        public bool IsInVehicle(Vehicle vehicle)
        {
            return Vehicle != null && Vehicle == vehicle;
        }

        internal void SitIn(Vehicle vehicle, VehicleSeat seat)
        {
            Vehicle = vehicle;
            Seat = seat;
            GameHost.Print(this + " sits in " + vehicle + " (" + seat + ")");
        }
    }

    public sealed class Vehicle : Entity
    {
        internal Vehicle(Model model, Vector3 position) : base(model, position, 0f, 1000)
        {
        }

        public Ped CreatePedOnSeat(VehicleSeat seat, Model model)
        {
            Ped ped = new Ped(model, Position, Rotation.Z);
            ped.SitIn(this, seat);
            return ped;
        }

        public Ped GetPedOnSeat(VehicleSeat seat)
        {
            return World.Entities.OfType<Ped>().FirstOrDefault(p => p.Vehicle == this && p.Seat == seat);
        }

        public void Repair()
        {
            if (IsAlive)
            {
                Health = 1000;
            }
            GameHost.Print(this + " repaired");
        }

        public void PlaceOnGround()
        {
            Rotation = new Vector3(0f, 0f, Rotation.Z);
            GameHost.Print(this + " placed on its wheels");
        }
    }

    public sealed class Blip
    {
        readonly Vector3 position;
        internal readonly Entity Entity;
        internal int Sprite = 1;

        internal Blip(Vector3 position, Entity entity)
        {
            this.position = position;
            Entity = entity;
            Handle = World.NewHandle();
            World.Blips.Add(this);
            GameHost.Print("blip " + Handle + " created " + (entity == null ? "at " + position : "for " + entity));
        }

        public int Handle { get; private set; }

        public BlipColor Color { get; set; }

        public bool ShowRoute { get; set; }

        internal Vector3 Position
        {
            get { return Entity == null ? position : Entity.Position; }
        }

        public void Remove()
        {
            if (World.Blips.Remove(this))
            {
                GameHost.Print("blip " + Handle + " removed");
            }
        }
    }

    public sealed class WeaponCollection
    {
        readonly Ped ped;

        internal WeaponCollection(Ped ped)
        {
            this.ped = ped;
        }

        /// <summary>
        /// Only prints: the ped gets no weapon, and the ammo count is not kept, unlike the game.
        /// </summary>
        public void Give(WeaponHash weapon, int ammoCount, bool equipNow, bool isAmmoLoaded)
        {
            GameHost.Print(ped + " is given a " + weapon + " with " + ammoCount + " rounds");
        }
    }

    public sealed class Tasks
    {
        const float WalkSpeed = 1.4f;
        readonly Ped ped;

        // The movement that the world carries out each frame, if any: Mover goes towards Target,
        // or towards Destination when there is no Target, until it is within Radius.
        internal Entity Mover;
        internal Entity Target;
        internal Vector3 Destination;
        internal float Speed;
        internal float Radius;

        internal Tasks(Ped ped)
        {
            this.ped = ped;
        }

        /// <summary>
        /// This method and the other tasks that only call Give (look at, fight, shoot, phone, flee)
        /// change nothing in this stub, where the game would make the ped carry them out.
        /// </summary>
        public void PlayAnimation(string animDict, string animName, float speed, int duration, bool lastAnimation, float playbackRate)
        {
            Give("play " + animDict + " " + animName);
        }

        public void LookAt(Entity target)
        {
            Give("look at " + target);
        }

        /// <summary>
        /// The ped moves in a straight line at a fixed 1.4 m/s, which GameHost applies each frame,
        /// and not along the paths that the game's navigation would pick.
        /// </summary>
        public void GoTo(Vector3 position)
        {
            Give("go to " + position);
            Move(ped, null, position, WalkSpeed, 0f);
        }

        public void GoTo(Entity target)
        {
            Give("go to " + target);
            Move(ped, target, target.Position, WalkSpeed, 0f);
        }

        public void DriveTo(Vehicle vehicle, Vector3 position, float radius, float speed)
        {
            Give("drive " + vehicle + " to " + position + " at " + speed + " m/s");
            Move(vehicle, null, position, speed, radius);
        }

        /// <summary>
        /// Seats the ped at once in the given seat, wherever the ped stands, while in the game the
        /// ped first walks to the vehicle and climbs in.
        /// </summary>
        public void EnterVehicle(Vehicle vehicle, VehicleSeat seat)
        {
            Give("enter " + vehicle);
            ped.SitIn(vehicle, seat);
        }

        public void LeaveVehicle()
        {
            Give("leave the vehicle");
            ped.Position = ped.Position;
        }

        public void ClearAllImmediately()
        {
            Give("clear all");
            Mover = null;
        }

        public void FightAgainst(Ped target)
        {
            Give("fight " + target);
        }

        public void ShootAt(Ped target)
        {
            Give("shoot at " + target);
        }

        public void UseMobilePhone()
        {
            Give("use the mobile phone");
        }

        public void ReactAndFlee(Ped ped)
        {
            Give("react and flee from " + ped);
        }

        void Give(string task)
        {
            GameHost.Print(ped + " task: " + task);
        }

        void Move(Entity mover, Entity target, Vector3 destination, float speed, float radius)
        {
            Mover = mover;
            Target = target;
            Destination = destination;
            Speed = speed;
            Radius = radius;
        }
    }
}
