/*
 * Runs a scripted GTA V heist from one per-frame tick handler. On the first tick where no mission
 * is running and the first heist isn't completed, it calls StartMission, which stays inside
 * Script.Wait loops for the whole briefing, the chosen smart or loud approach, and a pass or fail
 * ending. The boolean fields are the only state kept between runs. Failures and a "Y" retry clear
 * IsMissionStarted so the next tick starts over, while an "N" answer sets Heist1Completed so the
 * next tick shows closing notices once. The same tick also watches a fixed spot for a one-time
 * easter egg that spawns an armed ped and credits money.
 */
using GTA;
using GTA.Math;
using GTA.Native;
using System;
using System.Windows.Forms;

public class IllgottengainsHeists : Script
{
    /// <summary>
    /// Shown as a notification right after the entry fade-in; the ~g~ and ~w~ tokens switch the
    /// notification text colour.
    /// </summary>
    string ModVersion = "Ill-Gotten Gains Heists V0.2 by ~g~SelneBex~w~";
    /// <summary>
    /// Guard read by onTick: while true, no new run is started. The pass, retry and failure
    /// branches of StartMission set it back to false, so the next tick decides again.
    /// </summary>
    bool IsMissionStarted = false;
    /// <summary>
    /// Set before the easter egg's first wait, so the egg can run at most once per script load.
    /// </summary>
    bool easter1found = false;
    /// <summary>
    /// Set only by the "N" answer after a passed run; once true, onTick stops calling StartMission
    /// and shows the closing notices instead.
    /// </summary>
    bool Heist1Completed = false;
    bool Heist2Completed = false;
    bool Heist3Completed = false;
    /// <summary>
    /// Re-read on every access, so distance and vehicle checks follow whichever ped Game.Player
    /// currently controls.
    /// </summary>
    Ped player { get { return Game.Player.Character; } }
    /// <summary>
    /// Model fields are built from model name strings by implicit conversion and reused by both
    /// routes.
    /// </summary>
    Model lestercrest = "ig_lestercrest";
    Model flat = "Flatbed";
    Model h1car = "Osiris";
    Model skylift = "Skylift";
    Model korecrewJeep = "Mesa3";
    Model kore1 = "g_m_y_korean_01";
    Model kore2 = "g_m_y_korean_02";




    /// <summary>
    /// Entry point. The blue blip sits here, and standing within 1 m of it starts the briefing.
    /// After an approach is chosen, and after a "Y" retry, the player is moved back here.
    /// </summary>
    Vector3 bliploc = new Vector3(1275.011f, -1721.54f, 54.655f);
    Vector3 lesterspwn = new Vector3(1277.754f, -1713.763f, 55.420f);
    /// <summary>
    /// The player lands here after the entry fade. Standing within 0.5 m of it again later moves
    /// the player back out to bliploc, so the two points work as a doorway pair.
    /// </summary>
    Vector3 tpLoc = new Vector3(1274.054f, -1720.214f, 54.771f);
    /// <summary>
    /// Lester walks here to give the briefing; he counts as arrived within 0.5 m.
    /// </summary>
    Vector3 walktoLoc = new Vector3(1275.948f, -1710.750f, 54.771f);
    /// <summary>
    /// Both routes spawn the flatbed here and the car 4 m above it, then attach the car to the
    /// truck.
    /// </summary>
    Vector3 h1truckSpwn = new Vector3(835.082f, -3140.906f, 5.901f);
    Vector3 skyliftSpawn = new Vector3(1266.403f, -1892.314f, 38.496f);
    /// <summary>
    /// The truck's drive target. A run fails once the truck is within 25 m of it before the player
    /// has reached the car.
    /// </summary>
    Vector3 truckDestination = new Vector3(1364.357f, -550.521f, 73.978f);
    Vector3 missionsEndLocation = new Vector3(695.228f, -1014.036f, 22.371f);
    /// <summary>
    /// Same coordinates as skyliftSpawn, so the Skylift is returned to the spot it was picked up
    /// from.
    /// </summary>
    Vector3 missionsEndLocationSkylift = new Vector3(1266.403f, -1892.314f, 38.496f);
    /// <summary>
    /// Spawn points for the three jeeps that attack on the smart route after the car is dropped
    /// off.
    /// </summary>
    Vector3 korecrewspwn1 = new Vector3(1377.836f, -1989.092f, 56.617f);
    Vector3 korecrewspwn2 = new Vector3(1405.075f, -1952.262f, 64.687f);
    Vector3 korecrewspwn3 = new Vector3(1351.922f, -1770.973f, 59.997f);
    /// <summary>
    /// Lester is moved here with a phone task once the drop-off stage begins, and the player walks
    /// to him at the hand-off.
    /// </summary>
    Vector3 lesterendloc = new Vector3(690.047f, -1012.333f, 22.681f);
    Vector3 driverendspwn = new Vector3(689.807f, -1014.045f, 22.654f);
    /// <summary>
    /// Used both as the easter egg trigger in onTick and as the driver's target after an "N"
    /// answer, so following the driver leads the player to the trigger.
    /// </summary>
    Vector3 drivetoloc = new Vector3(-459.700f, 5632.163f, 58.248f);
    /// <summary>
    /// Where the easter egg ped spawns, a short way from the trigger point.
    /// </summary>
    Vector3 bigfspwn = new Vector3(-437.695f, 5628.213f, 61.326f);

    //Audio clips
    WMPLib.WindowsMediaPlayer audioclip1 = new WMPLib.WindowsMediaPlayer();
    /// <summary>
    /// Each clip has its own player instance. A clip is loaded by setting URL and started with
    /// controls.play(). The script never reads playback state and only waits fixed times after each
    /// play. Clips 1 to 8 belong to the briefing, with 5 and 6 being the two approach replies; clip
    /// 9 belongs to the easter egg.
    /// </summary>
    WMPLib.WindowsMediaPlayer audioclip2 = new WMPLib.WindowsMediaPlayer();
    WMPLib.WindowsMediaPlayer audioclip3 = new WMPLib.WindowsMediaPlayer();
    WMPLib.WindowsMediaPlayer audioclip4 = new WMPLib.WindowsMediaPlayer();
    WMPLib.WindowsMediaPlayer audioclip5 = new WMPLib.WindowsMediaPlayer();
    WMPLib.WindowsMediaPlayer audioclip6 = new WMPLib.WindowsMediaPlayer();
    WMPLib.WindowsMediaPlayer audioclip7 = new WMPLib.WindowsMediaPlayer();
    WMPLib.WindowsMediaPlayer audioclip8 = new WMPLib.WindowsMediaPlayer();
    WMPLib.WindowsMediaPlayer audioclip9 = new WMPLib.WindowsMediaPlayer();

    /// <summary>
    /// Registers the handlers with the script host; all mission logic runs from onTick, and key
    /// input is read by polling Game.IsKeyPressed inside StartMission.
    /// </summary>
    public IllgottengainsHeists()
    {
        Tick += onTick;
        KeyUp += onKeyUp;
        KeyDown += onKeyDown;
    }

    /// <summary>
    /// Called each frame by the host. StartMission and the easter egg block with Script.Wait, so a
    /// single call can last a whole mission, and the checks further down only run after that
    /// returns. The start check comes first, then the after-completion notices, then the easter egg
    /// check.
    /// </summary>
    void onTick(object sender, EventArgs e)
    {
        // True after a load and again after any failure or "Y" retry, since those clear
        // IsMissionStarted while Heist1Completed stays false.
        if (IsMissionStarted == false && Heist1Completed == false)
        {
            // Set before the one-second wait, so the run is already marked active before
            // StartMission begins.
            IsMissionStarted = true;

            Script.Wait(1000);


            StartMission();



        }

        // Reached on the tick after an "N" answer. IsMissionStarted is set here and never cleared,
        // so these notices appear only once per load.
        if (IsMissionStarted == false && Heist1Completed == true && Heist2Completed == false)
        {
            IsMissionStarted = true;

            Script.Wait(4000);
            UI.Notify("Thanks for using my mod. Follow up heist will be released later next week, hope you enjoyed");
            UI.Notify("Feel free to follow me on twitter for daily updates");
            UI.Notify(":~g~Twitter.com/CalteZa~w~");
            Script.Wait(2000);
            UI.Notify("Have a great day :]");



        }

        // Can fire whenever the player comes within 10 m of drivetoloc, whether or not the heist
        // is done. It is only checked on ticks that aren't already blocked inside StartMission.
        if (Game.Player.Character.Position.DistanceTo(drivetoloc) <= 10f && easter1found == false)
        {
            easter1found = true;

            Ped enemy = World.CreatePed("ig_Orleans", bigfspwn, 90f);

            // Tightens to 3 m of the trigger before the hint appears; the ped has already spawned
            // at bigfspwn.
            while (Game.Player.Character.Position.DistanceTo(drivetoloc) > 3f)
            {
                Script.Wait(0);
            }

            UI.Notify("Search the area");

            // Waits until the player is within 3 m of the ped. Only then is the ped armed, the
            // clip played and the shooting order given.
            while (player.Position.DistanceTo(enemy.Position) > 3f)
            {
                Script.Wait(0);
            }

            enemy.Weapons.Give(WeaponHash.Railgun, 100, true, true);

            // The 2.2 s wait lets the clip start before the ped is told to fire.
            audioclip9.URL = "scripts/heistaudio/audioclip9.mp3";
            audioclip9.controls.play();
            Script.Wait(2200);

            enemy.Task.ShootAt(player);

            Script.Wait(2000);

            // The reward is added after the fixed waits, with no check on how the fight went.
            UI.Notify("Amount credited: ~g~$100000~w~");
            UI.Notify("Congratulations, you found the easter egg. Hope you like it lol :')");


            Game.Player.Money = Game.Player.Money + 100000;






        }
    }

    void onKeyUp(object sender, KeyEventArgs e)
    {

    }

    void onKeyDown(object sender, KeyEventArgs e)
    {

    }

    /// <summary>
    /// Runs the whole first heist as one blocking sequence: a briefing at Lester's, a key choice
    /// between the Skylift route (I) and the loud route (J), then pass or fail. Every wait polls
    /// with Script.Wait(0), which yields a frame to the game and then resumes here. Entities are
    /// locals, so the cleanup for each ending is written inside its own branch. The branches that
    /// finish a run clear IsMissionStarted so onTick can start the next attempt.
    /// </summary>
    void StartMission()
    {

        //Set temporary blip
        Blip bliptemp1 = World.CreateBlip(bliploc);
        // Sets the sprite through the native call with the blip's handle; 77 is passed as the
        // sprite id.
        Function.Call(Hash.SET_BLIP_SPRITE, bliptemp1.Handle, 77);
        bliptemp1.Color = BlipColor.Blue;



        //Create Lester



        Ped lester = World.CreatePed(lestercrest, lesterspwn + new Vector3(0f, 0f, 0.3f), 180);
        // Lester has just been spawned 0.3 m above lesterspwn facing heading 180. This loop holds
        // until the player is within 1 m of the blip.
        while (bliploc.DistanceTo(player.Position) > 1)
        {
            Script.Wait(0);
        }



        Script.Wait(600);
        // An entry animation plays, then the screen fades out for 1 s. Lester's sit-up loop and
        // the move to tpLoc both happen while the screen is dark, before the fade-in.
        player.Task.PlayAnimation("anim@mp_player_intupperfinger", "enter_fp", 8f, -1, false, -1f);

        Script.Wait(700);

        Game.FadeScreenOut(1000);
        lester.Task.PlayAnimation("amb@world_human_sit_ups@male@base", "base", 8f, -1, true, -1f);
        Script.Wait(1000);
        player.Position = tpLoc;
        Script.Wait(1000);
        Game.FadeScreenIn(1000);
        UI.Notify("Make sure you turn off cheats like god mode, never wanted, etc. Don't be a pussy");
        UI.Notify(ModVersion);


        while (player.Position.DistanceTo(lester.Position) > 3f) //Loop to play dialogue when player reaches lester
        {
            Script.Wait(0);

        }

        // The entry blip is removed only once the player is within 3 m of Lester.
        bliptemp1.Remove();

        audioclip1.URL = "scripts/heistaudio/audioclip1.mp3";
        audioclip1.controls.play();
        UI.ShowSubtitle("Yes.Come in..come in, good to see you... again, been awhile.", 6000);
        // Lester plays a standing-up exit, looks at the player and walks to walktoLoc. His talk
        // loop starts only once he is within 0.5 m of it.
        lester.Task.PlayAnimation("amb@world_human_sit_ups@male@exit", "exit_flee", 8f, -1, false, -1f);
        Script.Wait(1000);
        lester.Task.LookAt(player);

        Script.Wait(1000);

        lester.Task.GoTo(walktoLoc);

        while (lester.Position.DistanceTo(walktoLoc) > 0.5)
        {
            Script.Wait(0);
        }
        lester.Task.PlayAnimation("missfbi3_party_b", "talk_balcony_loop_male2", 8f, -1, true, -1f);
        audioclip2.URL = "scripts/heistaudio/audioclip2.mp3";
        audioclip2.controls.play();

        // Each subtitle's duration equals the wait after it (5800 ms, then 1200 ms), so each line
        // clears just as the next appears.
        UI.ShowSubtitle("This job, it's a high speed car.Instead of getting one legitimately, you are gonna be jacking one ", 5800);
        Script.Wait(5800);
        UI.ShowSubtitle("from a nasty korean crew. ", 1200);
        Script.Wait(1200);



        audioclip3.URL = "scripts/heistaudio/audioclip3.mp3";
        audioclip3.controls.play();
        UI.ShowSubtitle("There's two ways I see of doing this. We go in smart or we go in loud and dumb", 6000);
        Script.Wait(6000);
        // Each notice is followed by a menu sound and a pause, so the two choices are explained
        // one after another before the prompt.
        UI.Notify("If you want to do this nice and clean by jacking the car with a Skylift choose the smart way");
        Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");
        Script.Wait(2000);
        UI.Notify("Also you don't have to worry about the cops.");
        Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");
        Script.Wait(5000);

        UI.Notify("Or if you wanna go guns blazing choose the loud and dumb way");
        Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");
        Script.Wait(2000);
        UI.Notify("But remember, the cops will be all over your ass");
        Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");
        Script.Wait(5000);

        audioclip4.URL = "scripts/heistaudio/audioclip4.mp3";
        audioclip4.controls.play();
        UI.ShowSubtitle("So, how do you wanna do this ? Run in through the front door or try to play it smart.", 3900);
        Script.Wait(3900);

        Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");
        UI.Notify("Press I to go in ~g~smart~w~ or press J to go ~r~loud and dumb!~w~ ");

        while (!Game.IsKeyPressed(Keys.I) && !Game.IsKeyPressed(Keys.J))
        {
            Script.Wait(0);

        }

        if (Game.IsKeyPressed(Keys.I))
        {

            audioclip6.URL = "scripts/heistaudio/audioclip6.mp3";
            audioclip6.controls.play();
            UI.ShowSubtitle("You've gone wise and cautious in your old age, Ok", 4000);

            Script.Wait(4000);

            audioclip7.URL = "scripts/heistaudio/audioclip7.mp3";
            audioclip7.controls.play();
            // Fixed waits hold the script while clips 7 and 8 play; the Skylift is spawned only
            // after both.
            Script.Wait(25000);

            audioclip8.URL = "scripts/heistaudio/audioclip8.mp3";
            audioclip8.controls.play();

            Script.Wait(8000);

            // The Skylift gets a blue blip and is repaired right after it spawns.
            Vehicle Sklft1 = World.CreateVehicle(skylift, skyliftSpawn);
            Blip sklftblip = Sklft1.AddBlip();
            sklftblip.Color = BlipColor.Blue;
            Sklft1.Repair();

            Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");
            UI.Notify("Get into the ~b~Skylift~w~ marked on the map");

            // The player has to walk back to tpLoc inside Lester's place. Reaching it within 0.5 m
            // fades the screen out and moves the player to bliploc outside.
            while (player.Position.DistanceTo(tpLoc) > 0.5)
            {
                Script.Wait(0);
            }

            Script.Wait(700);

            Game.FadeScreenOut(1000);
            Script.Wait(1000);
            player.Position = bliploc;
            Script.Wait(500);
            Game.FadeScreenIn(1200);
            Script.Wait(1000);

            // The truck and car are not spawned until the player is inside the Skylift.
            while (!player.IsInVehicle(Sklft1))
            {
                Script.Wait(0);
            }

            Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");
            UI.Notify("Steal the ~r~car~w~ before the truck reaches it's destination");
            Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");
            UI.Notify("The truck's ~y~destination~w~ is marked with an yellow blip on the map");

            // The car spawns 4 m above the truck and is attached at a fixed offset on bone index
            // 0. IsPersistent keeps the game from despawning it. The one-second waits separate
            // creating, attaching and seating the driver.
            Vehicle h1truck = World.CreateVehicle(flat, h1truckSpwn);
            Script.Wait(1000);
            Vehicle h1h1car = World.CreateVehicle(h1car, h1truckSpwn + new Vector3(0f, 0f, 4f));
            Blip h1h1carBlip = h1h1car.AddBlip();
            h1h1car.IsPersistent = true;
            h1h1carBlip.ShowRoute = true ;
            h1h1car.AttachTo(h1truck, 0, new Vector3(0f,-2.2f,0.95f), new Vector3(0f,0f,0f));
            Script.Wait(1000);
            h1truck.CreatePedOnSeat(VehicleSeat.Driver, "s_m_y_xmech_01");
            Script.Wait(1000);
            // The driver created on the seat is read back and sent to truckDestination. The last
            // two arguments are the arrival radius and the speed: 19 here, against 22 on the loud
            // route.
            h1truck.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(h1truck, truckDestination, 0.8f, 19f);
            Blip endloca = World.CreateBlip(truckDestination);
            endloca.Color = BlipColor.Yellow;
            // Ends on the first of three events: the car within 8 m of the player, the truck
            // within 25 m of its destination, or the player's death. The branches below test them
            // in that order.
            while (h1h1car.Position.DistanceTo(player.Position) > 8f && h1truck.Position.DistanceTo(truckDestination) > 25f && player.IsDead == false)
            {
                Script.Wait(0);
            } 
            // Coming within 8 m counts as hooking the car. It is detached from the truck and
            // attached under the Skylift at a negative height offset, with a second between the
            // steps.
            if (h1h1car.Position.DistanceTo(player.Position) < 8f)
            {
                h1h1car.Detach();
                Script.Wait(1000);
                h1h1car.AttachTo(Sklft1, 0, new Vector3(0f, -2.8f, -0.49f), new Vector3(0f, 0f, 0f));
                Script.Wait(1000);

                endloca.Remove();



                UI.Notify("Well done! Now take the Skylift back and drive the car to Lester's factory");
                Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");
                // A green route blip leads back to the Skylift's own spawn point.
                Blip endloc = World.CreateBlip(missionsEndLocationSkylift);
                endloc.ShowRoute = true;
                endloc.Color = BlipColor.Green;
                // Ends on arrival within 8 m in the Skylift or on death.
                while ((player.Position.DistanceTo(missionsEndLocationSkylift) > 8f || !player.IsInVehicle(Sklft1)) && player.IsDead == false)
                {
                    Script.Wait(0);
                } if (player.Position.DistanceTo(missionsEndLocationSkylift) < 9f && player.IsInVehicle(Sklft1))
                {
                    UI.Notify("Drive the car to Lester's factory");
                    Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");
                    // Detaching drops the car. After 2 s it is set upright if it landed upside
                    // down, and then repaired.
                    h1h1car.Detach();

                    Script.Wait(2000);

                    if (h1h1car.IsUpsideDown)
                    {
                        h1h1car.PlaceOnGround();
                    }
                    h1h1car.Repair();
                    endloc.Remove();

                    sklftblip.Remove();
                    Blip endloca1 = World.CreateBlip(missionsEndLocation);
                    endloca1.ShowRoute = true;
                    endloca1.Color = BlipColor.Blue;
                    // The car blip turns white. The blue destination blip is removed again after 7
                    // s, just before the jeeps spawn.
                    h1h1carBlip.Color = BlipColor.White;

                    Script.Wait(7000); //wait for a few secs before turning up the heat

                    endloca1.Remove();

                    // Each of the three jeeps gets four gang peds, alternating the two models by
                    // seat. Each ped is given an SMG with 500 rounds and told to fight the player,
                    // with the seats read back through GetPedOnSeat to give the orders.
                    Vehicle Korecourierjeep1 = World.CreateVehicle(korecrewJeep, korecrewspwn1);
                    Korecourierjeep1.CreatePedOnSeat(VehicleSeat.Driver, kore1);
                    Korecourierjeep1.CreatePedOnSeat(VehicleSeat.Passenger, kore2);
                    Korecourierjeep1.CreatePedOnSeat(VehicleSeat.RightRear, kore1);
                    Korecourierjeep1.CreatePedOnSeat(VehicleSeat.LeftRear, kore2);
                    Blip korejeepBlip1 = Korecourierjeep1.AddBlip();


                    Korecourierjeep1.GetPedOnSeat(VehicleSeat.Driver).Weapons.Give(WeaponHash.SMG, 500, true, true);
                    Korecourierjeep1.GetPedOnSeat(VehicleSeat.Passenger).Weapons.Give(WeaponHash.SMG, 500, true, true);
                    Korecourierjeep1.GetPedOnSeat(VehicleSeat.RightRear).Weapons.Give(WeaponHash.SMG, 500, true, true);
                    Korecourierjeep1.GetPedOnSeat(VehicleSeat.LeftRear).Weapons.Give(WeaponHash.SMG, 500, true, true);

                    Korecourierjeep1.GetPedOnSeat(VehicleSeat.Driver).Task.FightAgainst(player);
                    Korecourierjeep1.GetPedOnSeat(VehicleSeat.Passenger).Task.FightAgainst(player);
                    Korecourierjeep1.GetPedOnSeat(VehicleSeat.RightRear).Task.FightAgainst(player);
                    Korecourierjeep1.GetPedOnSeat(VehicleSeat.LeftRear).Task.FightAgainst(player);

                    Vehicle Korecourierjeep2 = World.CreateVehicle(korecrewJeep, korecrewspwn2);
                    Korecourierjeep2.CreatePedOnSeat(VehicleSeat.Driver, kore1);
                    Korecourierjeep2.CreatePedOnSeat(VehicleSeat.Passenger, kore2);
                    Korecourierjeep2.CreatePedOnSeat(VehicleSeat.RightRear, kore1);
                    Korecourierjeep2.CreatePedOnSeat(VehicleSeat.LeftRear, kore2);
                    Blip korejeepBlip2 = Korecourierjeep2.AddBlip();


                    Korecourierjeep2.GetPedOnSeat(VehicleSeat.Driver).Weapons.Give(WeaponHash.SMG, 500, true, true);
                    Korecourierjeep2.GetPedOnSeat(VehicleSeat.Passenger).Weapons.Give(WeaponHash.SMG, 500, true, true);
                    Korecourierjeep2.GetPedOnSeat(VehicleSeat.RightRear).Weapons.Give(WeaponHash.SMG, 500, true, true);
                    Korecourierjeep2.GetPedOnSeat(VehicleSeat.LeftRear).Weapons.Give(WeaponHash.SMG, 500, true, true);

                    Korecourierjeep2.GetPedOnSeat(VehicleSeat.Driver).Task.FightAgainst(player);
                    Korecourierjeep2.GetPedOnSeat(VehicleSeat.Passenger).Task.FightAgainst(player);
                    Korecourierjeep2.GetPedOnSeat(VehicleSeat.RightRear).Task.FightAgainst(player);
                    Korecourierjeep2.GetPedOnSeat(VehicleSeat.LeftRear).Task.FightAgainst(player);

                    Vehicle Korecourierjeep3 = World.CreateVehicle(korecrewJeep, korecrewspwn3);
                    Korecourierjeep3.CreatePedOnSeat(VehicleSeat.Driver, kore1);
                    Korecourierjeep3.CreatePedOnSeat(VehicleSeat.Passenger, kore2);
                    Korecourierjeep3.CreatePedOnSeat(VehicleSeat.RightRear, kore1);
                    Korecourierjeep3.CreatePedOnSeat(VehicleSeat.LeftRear, kore2);
                    Blip korejeepBlip3 = Korecourierjeep3.AddBlip();


                    Korecourierjeep3.GetPedOnSeat(VehicleSeat.Driver).Weapons.Give(WeaponHash.SMG, 500, true, true);
                    Korecourierjeep3.GetPedOnSeat(VehicleSeat.Passenger).Weapons.Give(WeaponHash.SMG, 500, true, true);
                    Korecourierjeep3.GetPedOnSeat(VehicleSeat.RightRear).Weapons.Give(WeaponHash.SMG, 500, true, true);
                    Korecourierjeep3.GetPedOnSeat(VehicleSeat.LeftRear).Weapons.Give(WeaponHash.SMG, 500, true, true);

                    Korecourierjeep3.GetPedOnSeat(VehicleSeat.Driver).Task.FightAgainst(player);
                    Korecourierjeep3.GetPedOnSeat(VehicleSeat.Passenger).Task.FightAgainst(player);
                    Korecourierjeep3.GetPedOnSeat(VehicleSeat.RightRear).Task.FightAgainst(player);
                    Korecourierjeep3.GetPedOnSeat(VehicleSeat.LeftRear).Task.FightAgainst(player);

                    Script.Wait(2000);
                    UI.Notify("Oh.. shit! The Koreans are on your back, take 'em out and blow their Jeeps");
                    UI.Notify("before you deliver the car!");
                    Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");
                    // Health and armour are set to 100 as the attack begins.
                    player.Health = 100;
                    player.Armor = 100;

                    // Ends only when all three jeeps are no longer alive, meaning each vehicle is
                    // destroyed; killing the crews alone does not end it.
                    while (Korecourierjeep1.IsAlive || Korecourierjeep2.IsAlive || Korecourierjeep3.IsAlive)
                    {
                        Script.Wait(0);
                    }

                    korejeepBlip2.Remove();
                    korejeepBlip1.Remove();
                    korejeepBlip3.Remove();

                    // The wanted level is forced to 5. The notice shows only if it is still above
                    // zero 2 s later, and the loop below ends only when the level reaches zero.
                    Game.Player.WantedLevel = 5;

                    Script.Wait(2000);
                    if (Game.Player.WantedLevel > 0)
                    {
                        UI.Notify("Ah... fucking cops, lose 'em");
                        Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");
                    }
                    while (Game.Player.WantedLevel > 0)
                    {
                        Script.Wait(0);
                    }
                    UI.Notify("Ah... well that didn't go as planned but you made it");
                    Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");

                    UI.Notify("Drive the car to Lester's factory");
                    Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");

                    Blip endloca2 = World.CreateBlip(missionsEndLocation);
                    endloca2.ShowRoute = true;
                    Script.Wait(1000);
                    // Lester moves to the drop-off with a phone task, and a mechanic ped spawns
                    // next to it to take the car at the hand-off.
                    lester.Position = lesterendloc;
                    lester.Task.UseMobilePhone();

                    Ped driver = World.CreatePed("s_m_y_xmech_01", driverendspwn);

                    // Ends on arrival within 5 m in the car, on the player's death, or when the car
                    // is destroyed.
                    while ((player.Position.DistanceTo(missionsEndLocation) > 5f || !player.IsInVehicle(h1h1car)) && player.IsDead == false && h1h1car.IsDead == false)
                    {
                        Script.Wait(0);
                    }

                    // Uses the same 5 m as the loop, so a live exit in the car lands here.
                    // Otherwise the player's death is tested before the car's destruction.
                    if (player.Position.DistanceTo(missionsEndLocation) < 5f && player.IsInVehicle(h1h1car))
                    {

                        UI.Notify("You made it! Nice.. nice.. nice!");
                        // Player control is taken away for the hand-off and given back only after
                        // Y or N is pressed.
                        Game.Player.CanControlCharacter = false;
                        player.Task.LeaveVehicle();
                        player.Task.GoTo(lester);
                        Script.Wait(1000);
                        UI.Notify("This guy is gonna take care of the rest");
                        Script.Wait(2000);
                        UI.Notify("Your pay is on it's way");
                        // The driver boards the car, the blips are removed and Lester flees from
                        // the player before the pay notice.
                        driver.Task.EnterVehicle(h1h1car, VehicleSeat.Driver);
                        Script.Wait(2000);

                        Script.Wait(1000);
                        endloca2.Remove();
                        h1h1carBlip.Remove();
                        lester.Task.ReactAndFlee(player);

                        h1h1carBlip.Remove();
                        UI.Notify("~g~Mission Passed~w~");
                        Script.Wait(1000);
                        UI.Notify("Money credited ~g~$100,000~w~");
                        // Adds the 100000 pay to the player's current money.
                        Game.Player.Money = Game.Player.Money + 100000;
                        Script.Wait(3000);
                        UI.Notify("Do you want to try a different approach ?");
                        Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");
                        Script.Wait(1000);
                        UI.Notify("If yes press ~g~Y~w~.If no press ~r~N~w~");
                        Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");
                        // Waits until Y or N is held. The key is read again below, and Y is tested
                        // first.
                        while (!Game.IsKeyPressed(Keys.Y) && !Game.IsKeyPressed(Keys.N))
                        {
                            Script.Wait(0);

                        }
                        Game.Player.CanControlCharacter = true;
                        if (Game.IsKeyPressed(Keys.Y))
                        {

                            // Y path: deletes Lester, the driver, the car, the truck and the
                            // Skylift, clears the flag and moves the player to bliploc.
                            // Heist1Completed is still false, so the next tick starts the whole
                            // mission again with a fresh briefing.
                            Script.Wait(1000);
                            lester.Delete();
                            driver.Delete();
                            h1h1car.Delete();
                            h1truck.Delete();
                            Sklft1.Delete();
                            IsMissionStarted = false;

                            player.Position = bliploc;

                        }
                        else if (Game.IsKeyPressed(Keys.N))
                        {
                            // N path: the driver takes the car toward drivetoloc, the easter egg
                            // trigger. Setting Heist1Completed stops further runs and lets onTick
                            // show the closing notices.
                            UI.Notify("Easter egg unlocked. Clue: follow the driver");
                            Script.Wait(1000);


                            driver.Task.DriveTo(h1h1car, drivetoloc, 0.8f, 15f);
                            driver.DrivingStyle = DrivingStyle.SometimesOvertakeTraffic;

                            Heist1Completed = true;
                            IsMissionStarted = false;
                        }


                    }
                    else if (player.IsDead == true)
                    {
                        // Dying on the drive to the drop-off: the blips are removed, Lester and
                        // the car are deleted and the flag is cleared so onTick retries.
                        UI.Notify("~r~Mission failed~w~. You died");
                        endloca2.Remove();
                        h1h1carBlip.Remove();
                        lester.Delete();

                        h1h1car.Delete();
                        Script.Wait(2000);
                        endloca.Remove();
                        IsMissionStarted = false;
                    }
                    else if (h1h1car.IsDead == true)
                    {
                        // The car was destroyed before delivery; this cleanup matches the death
                        // branch above.
                        h1h1carBlip.Remove();
                        UI.Notify("~r~Mission failed~w~. Car was destroyed");
                        endloca2.Remove();
                        lester.Delete();
                        h1h1car.Delete();
                        Script.Wait(2000);
                        endloca.Remove();
                        IsMissionStarted = false;
                    }


                }
                else if (player.IsDead == true)
                {
                    // Dying while flying back: the Skylift, car and destination blips are removed,
                    // Lester and the truck are deleted, and the flag is cleared.
                    UI.Notify("~r~Mission failed~w~. You died");
                    sklftblip.Remove();
                    h1h1carBlip.Remove();
                    lester.Delete();
                    h1truck.Delete();
                    endloc.Remove();

                    Script.Wait(2000);
                    IsMissionStarted = false;
                }


            }
            else if (h1truck.Position.DistanceTo(truckDestination) < 25f) //failed mission & truck reached it's destination
            {
                // The truck reached its destination first: the car, the truck and Lester are
                // deleted, the blips are removed and the flag is cleared for a retry.
                UI.Notify("~r~Mission failed~w~.Truck reached it's destination.");
                sklftblip.Remove();
                h1h1car.Delete();
                endloca.Remove();
                h1h1carBlip.Remove();
                lester.Delete();
                h1truck.Delete();
                Script.Wait(2000);
                IsMissionStarted = false;

            }
            else if (player.IsDead == true)
            {
                // Dying before reaching the car gets the same cleanup as the truck-arrival branch.
                UI.Notify("~r~Mission failed~w~. You died");
                sklftblip.Remove();
                h1h1car.Delete();
                endloca.Remove();
                h1h1carBlip.Remove();
                lester.Delete();
                h1truck.Delete();
                Script.Wait(2000);
                IsMissionStarted = false;
            }
        }

        //----------------------------------------------------------------------------------

        else if (Game.IsKeyPressed(Keys.J))
        {
            // The loud route plays reply 5, then the same clip 7 and clip 8 waits as the smart
            // route.
            audioclip5.URL = "scripts/heistaudio/audioclip5.mp3";
            audioclip5.controls.play();
            UI.ShowSubtitle("Still a hothead ? Somethings never change.", 3300);
            Script.Wait(3300);

            audioclip7.URL = "scripts/heistaudio/audioclip7.mp3";
            audioclip7.controls.play();
            Script.Wait(25000);

            audioclip8.URL = "scripts/heistaudio/audioclip8.mp3";
            audioclip8.controls.play();
            Script.Wait(8000);

            UI.Notify("Steal the ~r~car~w~ before the truck reaches it's destination");
            Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");
            UI.Notify("The truck's ~y~destination~w~ is marked with an yellow blip on the map");
            Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");

            //Delay
            Script.Wait(1000);



            // The car spawns 4 m above the truck but is attached only after the player has walked
            // back to tpLoc and been moved outside.
            Vehicle Flatbed1 = World.CreateVehicle(flat, h1truckSpwn);
            Script.Wait(1000);
            Vehicle Osiris1 = World.CreateVehicle(h1car, h1truckSpwn + new Vector3(0f, 0f, 4f));
            Blip h1carBlip = Osiris1.AddBlip();
            h1carBlip.ShowRoute = true;
            Osiris1.IsPersistent = true;



            Blip endloc = World.CreateBlip(truckDestination);
            endloc.Color = BlipColor.Yellow;
            //Delay 
            while (player.Position.DistanceTo(tpLoc) > 0.5)
            {
                Script.Wait(0);
            }

            Script.Wait(700);

            Game.FadeScreenOut(1000);
            Script.Wait(1000);
            player.Position = bliploc;
            Script.Wait(500);
            Game.FadeScreenIn(1200);
            Script.Wait(1000);
            Osiris1.AttachTo(Flatbed1, 0, new Vector3(0f, -2.2f, 0.95f), new Vector3(0f, 0f, 0f));

            Script.Wait(1000);

            Flatbed1.CreatePedOnSeat(VehicleSeat.Driver, "s_m_y_xmech_01");

            Script.Wait(1000);
            // Same drive order as the smart route, but with speed 22.
            Flatbed1.GetPedOnSeat(VehicleSeat.Driver).Task.DriveTo(Flatbed1, truckDestination, 0.8f, 22f);

            // Ends when the player is within 2 m of the car or the truck is within 25 m of its
            // destination. After a proximity exit, the 10 m test below always passes.
            while (Osiris1.Position.DistanceTo(player.Position) > 2f && Flatbed1.Position.DistanceTo(truckDestination) > 25f)
            {
                Script.Wait(0);
            }
            if (Osiris1.Position.DistanceTo(player.Position) < 10f)
            {
                // Releases the car from the truck. The next loop waits until the player is inside
                // it or it is destroyed.
                Osiris1.Detach();
                while (!player.IsInVehicle(Osiris1) && Osiris1.IsDead == false)
                {
                    Script.Wait(0);

                }
                if (player.IsInVehicle(Osiris1))
                {
                    endloc.Remove();
                    // Taking the car sets the wanted level to 5. The loop below ends on losing the
                    // cops, on death, or on the car's destruction, and the branches then test
                    // death first.
                    Game.Player.WantedLevel = 5;
                    UI.Notify("Lose the cops");
                    Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");
                    while (Game.Player.WantedLevel > 0 && player.IsDead == false && Osiris1.IsDead == false)
                    {
                        Script.Wait(0);

                    }

                    if (player.IsDead == true)
                    {
                        UI.Notify("~r~Mission failed~w~. You died");
                        Osiris1.Delete();
                        h1carBlip.Remove();
                        lester.Delete();

                        Script.Wait(2000);
                        IsMissionStarted = false;
                    }
                    else if (Osiris1.IsDead == true)
                    {
                        UI.Notify("~r~Mission failed~w~. Car was destroyed");
                        Osiris1.Delete();
                        h1carBlip.Remove();
                        lester.Delete();

                        Script.Wait(2000);
                        IsMissionStarted = false;
                    }
                    else
                    {
                        UI.Notify("Well done! Drive the car to Lester's factory");
                        Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");

                        // The route blip leads to the drop-off, where Lester and a mechanic ped
                        // are placed as on the smart route.
                        Blip endloca = World.CreateBlip(missionsEndLocation);
                        endloca.ShowRoute = true;
                        endloca.Color = BlipColor.Green;
                        lester.Position = lesterendloc;
                        lester.Task.UseMobilePhone();

                        Ped driver = World.CreatePed("s_m_y_xmech_01", driverendspwn);
                        // Arrival in the car on the loud route needs 2 m, tighter than the 5 m on
                        // the smart route.
                        while ((player.Position.DistanceTo(missionsEndLocation) > 2f || !player.IsInVehicle(Osiris1)) && Osiris1.IsDead == false && player.IsDead == false)
                        {
                            Script.Wait(0);

                        }

                        // Uses <= 2 to match the loop, so arriving in the car always reaches the
                        // pass branch.
                        if (player.Position.DistanceTo(missionsEndLocation) <= 2f && player.IsInVehicle(Osiris1))
                        {

                            UI.Notify("You made it! Nice.. nice.. nice!");
                            Game.Player.CanControlCharacter = false;
                            player.Task.LeaveVehicle();
                            player.Task.GoTo(lester);
                            Script.Wait(1000);
                            UI.Notify("This guy is gonna take care of the rest");
                            Script.Wait(2000);
                            UI.Notify("Your pay is on it's way");
                            driver.Task.EnterVehicle(Osiris1, VehicleSeat.Driver);
                            Script.Wait(2000);

                            Script.Wait(1000);
                            endloca.Remove();
                            h1carBlip.Remove();
                            lester.Task.ReactAndFlee(player);

                            h1carBlip.Remove();
                            UI.Notify("~g~Mission Passed~w~");
                            Script.Wait(1000);
                            UI.Notify("Money credited ~g~$100,000~w~");
                            Game.Player.Money = Game.Player.Money + 100000;
                            Script.Wait(3000);
                            UI.Notify("Do you want to try a different approach ?");
                            Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");
                            Script.Wait(1000);
                            UI.Notify("If yes press ~g~Y~w~.If no press ~r~N~w~");
                            Game.PlaySound("NAV_UP_DOWN", "HUD_FRONTEND_DEFAULT_SOUNDSET");
                            while (!Game.IsKeyPressed(Keys.Y) && !Game.IsKeyPressed(Keys.N))
                            {
                                Script.Wait(0);

                            }
                            Game.Player.CanControlCharacter = true;
                            // Y restarts the mission exactly as on the smart route; there is no
                            // Skylift to delete on this route.
                            if (Game.IsKeyPressed(Keys.Y))
                            {


                                Script.Wait(1000);
                                lester.Delete();
                                driver.Delete();
                                Osiris1.Delete();
                                Flatbed1.Delete();
                                IsMissionStarted = false;

                                player.Position = bliploc;

                            }
                            else if (Game.IsKeyPressed(Keys.N))
                            {
                                UI.Notify("Easter egg unlocked. Clue: follow the driver");
                                Script.Wait(1000);


                                // Clears the driver's pending tasks before sending the car toward
                                // drivetoloc at speed 20.
                                driver.Task.ClearAllImmediately();
                                driver.Task.DriveTo(Osiris1, drivetoloc, 0.8f, 20f);
                                driver.DrivingStyle = DrivingStyle.SometimesOvertakeTraffic;

                                Heist1Completed = true;
                                IsMissionStarted = false;
                            }


                        }
                        else if (Osiris1.IsDead == true)
                        {
                            // The car was destroyed on the way to the drop-off: the blips are
                            // removed and Lester is deleted before a retry.
                            UI.Notify("~r~Mission failed~w~. Car was destroyed");
                            endloca.Remove();
                            h1carBlip.Remove();
                            lester.Delete();

                            Script.Wait(2000);
                            IsMissionStarted = false;
                        }
                        else if (player.IsDead == true)
                        {
                            // The player died on the way to the drop-off: same cleanup as the
                            // destroyed-car branch.
                            UI.Notify("~r~Mission failed~w~. You died");
                            endloca.Remove();
                            h1carBlip.Remove();
                            lester.Delete();

                            Script.Wait(2000);
                            IsMissionStarted = false;

                        }
                    }
                }
                else if (Osiris1.IsDead == true)
                {
                    // The car was destroyed before the player got in.
                    UI.Notify("~r~Mission failed~w~. Car was destroyed");
                    endloc.Remove();
                    h1carBlip.Remove();
                    lester.Delete();

                    Script.Wait(2000);
                    IsMissionStarted = false;
                }




            }
            else if (Flatbed1.Position.DistanceTo(truckDestination) < 25f) //failed mission & truck reached it's destination
            {
                // The truck arrived first: the car and Lester are deleted and the blips are
                // removed before the flag is cleared.
                UI.Notify("~r~Mission failed~w~. Truck reached it's destination");

                Osiris1.Delete();
                endloc.Remove();
                h1carBlip.Remove();

                lester.Delete();
                Script.Wait(2000);
                IsMissionStarted = false;





            }

        }
    }

    /// <summary>
    /// Shows a restart notice and calls StartMission from the top, so the blip, Lester and the
    /// briefing are created again; IsMissionStarted is left unchanged.
    /// </summary>
    void RetryAnotherApproach()
    {
        UI.Notify("Mission restarted");
        StartMission();
    }
}
