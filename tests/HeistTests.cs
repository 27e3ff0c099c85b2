using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GTA;
using StandIn;
using Xunit;

// Each test starts the stand-in game with the mod from game/scripts, unpaced, and plays it with the
// commands that a player types.
public class HeistTests
{
    const string StartBlip = "goto 1275.011 -1721.54 54.655";
    const string Door = "goto 1274.054 -1720.214 54.771";
    const string Factory = "goto 695.228 -1014.036 22.371";
    const string SkyliftBack = "goto 1266.403 -1892.314 38.496";
    const string DriverDestination = "goto -459.700 5632.163 58.248";

    /// <summary>
    /// The path climbs from the test binary folder to the game folder beside the tests. xUnit makes
    /// a new instance of the class for each test, so every test gets a fresh GameHost.
    /// </summary>
    readonly GameHost game = new GameHost(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../game"));
    int seen;

    // Plays frames until a line printed after the last one found holds the text.
    void Until(string text)
    {
        // 300000 ms is 6000 frames of game time; the assert fails the test instead of letting it
        // loop forever.
        int limit = GameHost.Time + 300000;
        int at;
        while ((at = GameHost.Output.FindIndex(seen, l => l.Contains(text))) < 0)
        {
            Assert.True(GameHost.Time < limit, "never printed: " + text);
            game.Frame();
        }
        // Moving the cursor past the match keeps the same line from satisfying the next call, so a
        // later Until only sees lines printed after this one.
        seen = at + 1;
    }

    void Play(int ms)
    {
        // Rounds up to whole frames: 1000 ms runs 20 frames, and 1010 ms would run 21.
        for (int t = 0; t < ms; t += GameHost.FrameMs)
        {
            game.Frame();
        }
    }

    void Type(params string[] commands)
    {
        foreach (string command in commands)
        {
            game.Command(command);
        }
    }

    // The handles of the entities of this model, as the game printed them.
    static string[] Handles(string model)
    {
        // Matches lines such as "created Vehicle 7 Osiris at (...)" and returns "7", in the order
        // of creation, so Last is the newest. The model text goes into the pattern as it is, so a
        // dot in it matches any character.
        return GameHost.Output.Select(l => Regex.Match(l, @"created \w+ (\d+) " + model + " ")).Where(m => m.Success).Select(m => m.Groups[1].Value).ToArray();
    }

    static int Count(string text)
    {
        return GameHost.Output.Count(l => l.Contains(text));
    }

    void Briefing(string choice)
    {
        Type(StartBlip);
        Until("fades in");
        // Typing goto with a handle puts the player on the newest Lester ped, through Locate and
        // Find.
        Type("goto " + Handles("ig_lestercrest").Last());
        Until("Press I");
        Type("key " + choice);
    }

    void SmartUntilTruckDrives()
    {
        Briefing("I");
        Until("Get into the ~b~Skylift");
        Type(Door);
        Until("fades in");
        Type("goto " + Handles("Skylift").Last(), "enter");
        Until("task: drive");
    }

    void LoudUntilCarTaken()
    {
        Briefing("J");
        Until("yellow blip");
        Type(Door);
        Until("task: drive");
        Type("goto " + Handles("Osiris").Last());
        Until("Osiris detached");
    }

    void LoudPass()
    {
        LoudUntilCarTaken();
        Type("enter");
        Until("Lose the cops");
        Type("wanted 0");
        Until("Well done! Drive");
        Type("leave", Factory);
        Play(1000);
        Type("goto " + Handles("Osiris").Last(), "enter", Factory);
        Until("Mission Passed");
        Until("If yes press");
    }

    [Fact]
    public void BriefingPlaysLestersLinesAndAsksForTheApproach()
    {
        // Handle 2, because World.Clear resets the counter and the player ped takes handle 1.
        Until("blip 2 created at (1275.01, -1721.54, 54.66)");
        Assert.Equal(BlipColor.Blue, World.Blips.Single().Color);
        // The briefing then runs with the ped that switch creates, not the ped the game started
        // with.
        Type("switch");
        Briefing("K");
        Assert.Equal(1, Count("come in, good to see you"));
        Assert.Equal(1, Count("Run in through the front door"));
        for (int clip = 1; clip <= 4; clip++)
        {
            Assert.Equal(1, Count("audio: playing scripts/heistaudio/audioclip" + clip + ".mp3"));
        }
    }

    [Fact]
    public void AnyKeyButIOrJChoosesNothing()
    {
        Briefing("K");
        // 100 frames in which a wrong key could trigger either approach; neither approach line may
        // appear.
        Play(5000);
        Assert.Equal(0, Count("wise and cautious") + Count("hothead"));
        Type("key I");
        Until("wise and cautious");
    }

    [Fact]
    public void SmartRouteDeliversTheCarForMissionPassed()
    {
        SmartUntilTruckDrives();
        Type("goto " + Handles("Osiris").Last());
        Until("take the Skylift back");
        Type("leave", SkyliftBack);
        Play(1000);
        Type("goto " + Handles("Skylift").Last(), "enter", SkyliftBack);
        Until("The Koreans are on your back");
        Assert.Equal(3, Handles("Mesa3").Length);
        // The trailing dot matches any one character, so the count covers every model named with
        // that prefix plus one character.
        Assert.Equal(12, Handles("g_m_y_korean_0.").Length);
        Play(5000);
        Assert.Equal(0, Count("lose 'em"));
        // Sets the health of each Mesa3 to zero; lose 'em must not appear until all are destroyed.
        Type(Handles("Mesa3").Select(h => "destroy " + h).ToArray());
        Until("lose 'em");
        Assert.Equal(5, Game.Player.WantedLevel);
        Type("wanted 0");
        Until("Drive the car to Lester's factory");
        Type("enter", "leave", Factory);
        Play(1000);
        Type("goto " + Handles("Osiris").Last(), "enter", Factory);
        Until("Mission Passed");
        Until("money: $100000");
    }

    [Fact]
    public void LoudRouteLosesTheCopsAndDeliversForMissionPassed()
    {
        LoudPass();
        Assert.Equal(100000, Game.Player.Money);
    }

    [Fact]
    public void EachFailureEndsTheMissionCleansUpAndStartsAgain()
    {
        Briefing("J");
        Until("yellow blip");
        Type(Door);
        Until("Truck reached it's destination");
        Until("SET_BLIP_SPRITE");
        // After the failure only one blip is left in the world.
        Assert.Single(World.Blips);

        SmartUntilTruckDrives();
        Type("die");
        Until("Mission failed~w~. You died");
        Until("SET_BLIP_SPRITE");
        Assert.Single(World.Blips);
        Until("the player respawns");

        LoudUntilCarTaken();
        Type("destroy " + Handles("Osiris").Last());
        Until("Car was destroyed");
        Until("SET_BLIP_SPRITE");
        Assert.Single(World.Blips);
        // None of the three failures pays the player.
        Assert.Equal(0, Game.Player.Money);
    }

    [Fact]
    public void YReplaysTheHeistAndNSendsTheDriverOffWithNotesOnce()
    {
        LoudPass();
        Type("key Y");
        LoudPass();
        Assert.Equal(2, Count("Mission Passed"));
        Assert.Equal(0, Count("Have a great day"));
        Type("key N");
        Until("Clue: follow the driver");
        Until("Have a great day");
        Entity car = World.Entities.Last(e => e.ToString().EndsWith(" Osiris"));
        GTA.Math.Vector3 destination = new GTA.Math.Vector3(-459.7f, 5632.163f, 58.248f);
        float before = car.Position.DistanceTo(destination);
        Play(20000);
        // Getting more than 300 m closer in 20 s of game time (400 frames) needs over 15 m/s of
        // straight-line progress.
        Assert.True(car.Position.DistanceTo(destination) < before - 300f);
        Assert.Equal(1, Count("Have a great day"));
        // One SET_BLIP_SPRITE call per pass; sending the driver off adds none.
        Assert.Equal(2, Count("SET_BLIP_SPRITE"));
    }

    [Fact]
    public void BonusEncounterAtTheDriversDestinationPaysOnce()
    {
        LoudPass();
        Type("key N");
        Until("Have a great day");
        Type(DriverDestination);
        Until("Search the area");
        Type("goto " + Handles("ig_Orleans").Single());
        Until("Railgun");
        Until("audioclip9.mp3");
        Until("money: $200000");
        // Leaving and coming back must not start the encounter again or pay a second time.
        Type(Factory, DriverDestination);
        Play(10000);
        Assert.Equal(1, Count("Search the area"));
        Assert.Equal(200000, Game.Player.Money);
    }
}
