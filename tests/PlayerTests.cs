// The 2D player. Galaxy 689's first planet is square 7 (thin air: oxygen drains 2 a second; world ice
// buildup): the player lands at its top inside the parked ship's region, the loot crate (legs) lies at x ~390.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Each test starts a singleplayer game and lands. It then drives input through Game and Host and
/// checks the scene, the player's bars and the on-screen text, and it ends by asserting that
/// Host.Errors is empty.
/// </summary>
public class PlayerTests
{
    [Fact]
    public void Movement_WalksFacesRestsOnTheFloor_WindPushes_CameraAndBackdropsFollow()
    {
        Game.Singleplayer("37");   // a planet whose wind blows left
        Game.Land();
        var p = Game.Player.transform;
        var cam = Host.Find("2dCamera").transform;
        // R is the distance from the centre, so this range checks that the player comes to rest on
        // the floor after landing.
        Assert.InRange(R, 1505, 1512);
        float x = p.position.x;
        // With no input for 60 frames, only the wind moves the player. At 50 a second to the left,
        // x should drop by about 50, and the check allows 40 to 60.
        Host.Frames(60);
        Assert.InRange(p.position.x, x - 60, x - 40);   // 50 a second

        x = p.position.x;
        Game.Axis("Horizontal", 1, 30);
        // The net move of 100 to 130 to the right already includes the wind's leftward drift.
        Assert.InRange(p.position.x, x + 100, x + 130);
        // Facing right sets scale x to +17 and the armour holder to -7.8, and facing left mirrors
        // both, so the sign of scale x gives the facing.
        Assert.Equal((17f, -7.8f), (p.localScale.x, Pc.ArmourStuff.transform.localPosition.x));
        Game.Axis("Horizontal", -1, 30);
        Assert.Equal((-17f, 7.8f), (p.localScale.x, Pc.ArmourStuff.transform.localPosition.x));
        // Walking in either direction must not lift the player off the floor.
        Assert.InRange(R, 1505, 1512);

        // The 60 frames after one scroll notch let the camera settle before its size and position
        // are read.
        Game.Axis("Mouse ScrollWheel", 1, 1);
        Host.Frames(60);
        Assert.Equal(160f, cam.GetComponent<Camera>().orthographicSize);   // 180 on foot, less a notch
        Assert.True((cam.position - p.position - new Vector3(0, 0, -40)).magnitude < 10);   // lags the drift
        // The camera matches the player's z rotation to 3 places, while Parallax1 turns only half
        // as far.
        Assert.Equal(p.rotation.eulerAngles.z, cam.rotation.eulerAngles.z, 3);
        Assert.Equal(p.rotation.eulerAngles.z / 2, Host.Find("Parallax1").transform.rotation.eulerAngles.z, 2);
        // The star backdrop is pinned to the camera in x and y, so it never scrolls.
        var star = Host.Find("Star2d").transform.position;
        Assert.Equal((cam.position.x, cam.position.y), (star.x, star.y));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Jump_OnceUntilLanding_CompleteIceSlowsWalkAndJump()
    {
        Landed();
        float rest = R;
        // The first press starts a jump, and the second press comes while the player is still
        // airborne.
        Game.Key(KeyCode.Space, 10);
        Game.Key(KeyCode.Space);   // in the air: no second jump
        // Peak samples R over 100 frames, which spans the second press, so a double jump would
        // show up as a taller peak.
        float peak = Peak(100);
        Assert.InRange(peak - rest, 15, 40);
        Game.Key(KeyCode.Space);   // landed: jumps again
        // After landing, the same jump reaches the same height, which shows that touching the
        // ground restores the jump.
        Assert.Equal(peak, Peak(110), 0);

        // Ice buildup of 200 is well past the bar's 100, so it completes the bar, and one frame
        // later the ice object shows.
        Hit(0, 0, 200, 0, 0);
        Host.Frame();
        Assert.True(Pc.IceObject.activeSelf);
        float x = Game.Player.transform.position.x;
        Game.Axis("Horizontal", 1, 30);
        Assert.InRange(Game.Player.transform.position.x - x, 5, 25);   // a tenth of the pace
        Game.Key(KeyCode.Space);
        // An iced jump must still rise at least 3, but it must stay at least 5 short of the normal
        // height.
        Assert.InRange(Peak(110) - rest, 3, peak - rest - 5);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Ship_EBoardsInItsRegion_FlyingOutPast4000ShowsTheGalaxy()
    {
        Landed();
        // At landing the player is inside the ship's region, so the board prompt shows while the
        // flying ship stays hidden.
        Assert.True(Host.Find("PressEText").activeSelf);
        Assert.False(Host.Find("PlayerShip").activeSelf);
        // E boards the ship. It appears, the player is lifted to about 3100 from the centre, and
        // the camera zooms out to 5000.
        Game.Key(KeyCode.E, 2);
        Assert.True(Game.One<MainSceneManager>().PlayerInsideShip);
        Assert.True(Host.Find("PlayerShip").activeSelf);
        Assert.InRange(R, 3050, 3150);
        Assert.Equal(5000f, Host.Find("2dCamera").GetComponent<Camera>().orthographicSize);
        // Climbing for 25 frames carries the ship past 4000 from the centre, which swaps the
        // planet scene for the galaxy view.
        Game.Axis("Vertical", 1, 25);
        Assert.False(Game.One<GlobalManager>().isplanetscene);
        Assert.True(Host.Find("GalaxySceneStuff").activeSelf);
        Assert.False(Host.Find("2dScene").activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Ship_ThePushesBelow1700AndPast4000GoAlongTheRadius_AlsoWhereGravityTurnsTheShip()
    {
        Landed();
        var (msm, p) = (Game.One<MainSceneManager>(), Game.Player.transform);
        Game.Key(KeyCode.E, 2);
        Game.Axis("Horizontal", 1, 30);   // 100 a frame around the planet: the ship turns about 50 degrees
        Vector3 Step(System.Func<bool> going, float vertical)   // the last frame's move, less the push's radial direction
        {
            var at = p.position;
            Host.SetAxis("Vertical", vertical);
            // Frames run while going() holds, up to 200 of them. Because at is stored before each
            // frame, it ends up holding the position before the frame that landed or left.
            for (int i = 0; i < 200 && going(); i++)
            {
                at = p.position;
                Host.Frame();
            }
            Host.SetAxis("Vertical", 0);
            // A move straight along the radius cancels out here. Landing with vertical -1 moves
            // outward, so the unit move at.normalized plus at.normalized times -1 gives zero.
            // Leaving with +1 moves inward and cancels the same way, while any sideways part
            // leaves a nonzero length.
            return (p.position - at).normalized + at.normalized * System.Math.Sign(vertical);
        }
        // The 0.01 tolerance allows almost no sideways part, even though the ship has turned about
        // 50 degrees.
        Assert.True(Step(() => msm.PlayerInsideShip, -1).magnitude < 0.01f, "below 1700 the ship lands with a push out from the planet");
        // Game.Walk walks left until the prompt shows, and it must report that it got there.
        Assert.True(Game.Walk(-1, () => Host.Find("PressEText").activeSelf));
        Game.Key(KeyCode.E, 2);
        Assert.True(Step(() => Game.One<GlobalManager>().isplanetscene, 1).magnitude < 0.01f, "past 4000 a push back toward it");
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Ship_OutsideItsRegionNoBoardingAndOxygenDrains_BackInItRefills_EInFlightLeaves()
    {
        Landed();
        var msm = Game.One<MainSceneManager>();
        Game.Axis("Horizontal", 1, 80);
        // Outside the region the prompt hides, E does nothing and oxygen starts to drain.
        Assert.False(Host.Find("PressEText").activeSelf);
        Game.Key(KeyCode.E, 2);
        Assert.False(msm.PlayerInsideShip);
        Assert.True(Bar(Pc.OxygenBar).Health < 100);

        // Walking back for the same 80 frames returns the player to the region, where oxygen
        // refills to exactly 100.
        Game.Axis("Horizontal", -1, 80);
        Assert.Equal(100f, Bar(Pc.OxygenBar).Health);
        Game.Key(KeyCode.E, 2);
        Assert.True(msm.PlayerInsideShip);
        Game.Axis("Horizontal", 1, 30);   // 100 a frame, away from the parked ship
        var at = Game.Player.transform.position;
        // E in flight drops the player out, and the ship is parked within 150 of where it was.
        Game.Key(KeyCode.E, 2);
        Assert.False(msm.PlayerInsideShip);
        Assert.True((Host.Find("Spaceship").transform.position - at).magnitude < 150);   // parked here
        float r = R;
        Host.Frames(120);
        // Out of the ship, the player falls more than 100 closer to the centre in 120 frames.
        Assert.True(R < r - 100);   // the player falls
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Status_OutsideTheShipOxygenDrainsAndIceBuildsUp_ABoughtTankKeepsTheBarFull()
    {
        Landed();
        var oxygen = Bar(Pc.OxygenBar);
        Pickup();   // out of the ship's region
        Host.Frames(60);
        // The drain starts partway through the walk, so the lower bound leaves room for the extra
        // frames spent outside.
        Assert.InRange(oxygen.Health, 90, 98);
        Assert.StartsWith("Oxygen Mins: 0 Seconds: 4", Game.Text("OxygenBarText"));
        Assert.Equal("No Oxygen Tank", Game.Text("OxygenText"));
        Assert.InRange(Bar(Pc.IceBuildupBar).Health, 10, 30);   // 7 a second, less 4 of decay
        Assert.Equal(0f, Bar(Pc.PoisonBuildupBar).Health);

        Game.FreeShop();   // its tanks cost more than the legs would fetch
        Game.Key(KeyCode.I, 2);
        // This picks the cheapest type-8 item that is still sitting in a shop slot.
        var tank = Host.All<InventoryItemScript>().Where(i => i.ItemType == 8 && i.CurrentSlot.name.StartsWith("ShopSlot")).OrderBy(i => i.GoldValue).First();
        // Because the shop is free, moving the item into the oxygen box buys it and equips it.
        Move(tank, "BoxOxygen");
        Game.Key(KeyCode.I);
        float full = tank.Oxygen;
        Host.Frames(60);
        // With a tank equipped, the bar stays at 100 and the tank supplies the drain instead.
        Assert.Equal(100f, oxygen.Health);
        Assert.InRange(tank.Oxygen, full - 3, full - 1);   // 2 a second from the tank
        Assert.True(Pc.PlayerOxygenDisplaySprite.activeSelf);
        // The oxygen text ends with the tank's remaining oxygen over its starting oxygen.
        Assert.EndsWith(tank.Oxygen + " / " + tank.StartOxygen, Game.Text("OxygenText"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Health_ArmourReducesHitsAndWears()
    {
        Landed();
        var legs = Pickup();
        Game.Key(KeyCode.I);
        // Equipping the legs shows their sprite and gives nonzero defence.
        Move(legs, "BoxLegs");
        Game.Key(KeyCode.I);
        Assert.True(Pc.PlayerLegsDisplaySprite.activeSelf);
        float def = Pc.TotalDefencePoints, defPoison = Pc.TotalDefencePoison;
        Assert.True(def > 0);
        Hit(40, 0, 0, 20, 0);
        // Armour scales damage by (1000 - defence) / 1000. For example, with defence 100 a hit of
        // 40 removes 36 and leaves 64.
        Assert.Equal(100 - 40 * (1000 - def) / 1000, Bar(Pc.Healthbar).Health, 3);
        Assert.Equal(98f, Bar(legs.DurabilityHealthbar).Health);   // a twentieth of the hit; the fire buildup does not repair it
        Host.Frames(60);
        Assert.Equal(98f, Bar(legs.DurabilityHealthbar).Health);   // the planet's ice buildup does not repair it either
        // Losing 2 of the legs' 100 durability cuts total defence by the same 2 percent.
        Assert.Equal(def * 0.98f, Pc.TotalDefencePoints, 1);
        Hit(0, 20, 0, 0, 0);
        // Poison buildup is reduced by the separate poison defence using the same formula, so
        // poison defence 50 turns 20 into 19.
        Assert.Equal(20 * (1000 - defPoison) / 1000, Bar(Pc.PoisonBuildupBar).Health, 3);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Buildups_CompleteLightningStrikesUnlessInTheAir_CompletePoisonHurtsEachSecond()
    {
        Landed();
        var health = Bar(Pc.Healthbar);
        // Lightning of 200 completes that bar. The strike halves health to 50 and fills a third of
        // the fire bar.
        Hit(0, 0, 0, 0, 200);
        Host.Frame();
        Assert.Equal(50f, health.Health);
        Assert.Equal(100 / 3f, Bar(Pc.FireBuildupBar).Health, 0);
        Assert.True(Pc.LightningObject.activeSelf);
        // Jumping puts the player in the air, so a second full lightning bar leaves health at 50.
        Game.Key(KeyCode.Space, 5);
        Hit(0, 0, 0, 0, 200);
        Host.Frame();
        Assert.Equal(50f, health.Health);
        // The upper bound of 200/3 is two thirds of the fire bar.
        Assert.InRange(Bar(Pc.FireBuildupBar).Health, 60, 200 / 3f);   // only the fire

        Host.Frames(120);
        Hit(0, 200, 0, 0, 0);
        Host.Frames(2);
        Assert.True(Pc.PoisonObject.activeSelf);
        Host.Frames(120);
        // Starting from 50, health reads 40 once the completed poison has run for 120 frames.
        Assert.Equal("40 / 100", Game.Text("HealthText"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Death_ResetsThePlayerAndDropsTheLostHalf_WhichTouchingGivesBack()
    {
        Landed();
        Pc.AddXPAndGold(300, 40);   // as a kill pays
        // F uses one health potion, so the count of 20 read after death shows that dying refills
        // the potions.
        Game.Key(KeyCode.F);
        Game.Axis("Horizontal", 1, 30);
        var at = Game.Player.transform.position;
        // A hit of 1000 kills the player. The lost half, 150 XP and 20 gold, drops where the
        // player died, and the player keeps 150 XP, which shows as 850 to the next level.
        Hit(1000, 0, 0, 0, 0);
        Host.Frames(2);
        Assert.Equal(("100 / 100", "X 20", "Gold: 20"), (Game.Text("HealthText"), Game.Text("HealthPotionSlotQuantity"), Game.Text("GoldText")));
        Assert.Equal("Level 0 | XP Until Next Level Up: 850", Game.Text("PlayerLevelText"));
        // The player respawns within 5 of StartPosition.
        Assert.True((Game.Player.transform.position - Pc.StartPosition.transform.position).magnitude < 5);
        var drop = Game.One<SimpleCollectableScript>();
        Assert.Equal((150f, 20), (drop.XPAmount, drop.GoldAmount));
        Assert.True((drop.transform.position - at).magnitude < 1);

        Host.Frames(30);
        // Walking right over the drop gives back the lost half, so gold returns to 40 and XP to
        // 300, and the drop is removed.
        Game.Axis("Horizontal", 1, 40);
        Assert.Equal(("Gold: 40", 300f), (Game.Text("GoldText"), Pc.PlayerXP));
        Assert.Empty(Host.All<SimpleCollectableScript>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Consumables_QSelects_FUsesAPotionWithItsSideEffect_NotAgainDuringTheCooldown()
    {
        Landed();
        // lit is a lazy LINQ query, so each assert below reads the highlights afresh.
        var lit = new[] { "HealthPotionSlot", "StatusCureSlot" }.Select(n => Host.Find(n).GetComponent<ConsumableSlotReferences>().ConsumableHighlightedVisual);
        Assert.Equal(("X 20", "X 10"), (Game.Text("HealthPotionSlotQuantity"), Game.Text("StatusCureSlotQuantity")));
        Assert.Equal(new[] { true, false }, lit.Select(h => h.activeSelf));
        // Q moves the highlight to the other slot, and a second Q wraps it back.
        Game.Key(KeyCode.Q, 2);
        Assert.Equal(new[] { false, true }, lit.Select(h => h.activeSelf));
        Game.Key(KeyCode.Q, 2);
        Assert.Equal(new[] { true, false }, lit.Select(h => h.activeSelf));

        Game.Key(KeyCode.F, 2);
        Assert.Equal("X 19", Game.Text("HealthPotionSlotQuantity"));
        Assert.Equal(45, Bar(Pc.PoisonBuildupBar).Health, 0);   // the side effect
        // The cooldown bar starts full at scale 1, and while it runs a second F uses nothing.
        Assert.Equal(Vector3.one, Host.Find("PotionCooldownBar").transform.localScale);
        Game.Key(KeyCode.F, 2);
        Assert.Equal("X 19", Game.Text("HealthPotionSlotQuantity"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Consumables_HealthPotionHealsHalfTheMax_StatusCureClearsTheBuildups()
    {
        Landed();
        // The 70 hit leaves health at 30, and the potion heals half the max of 100, which gives
        // 80.
        Hit(70, 40, 40, 40, 40);
        Game.Key(KeyCode.F, 2);
        Assert.Equal("80 / 100", Game.Text("HealthText"));
        Host.Frames(300);   // the cooldown empties at 20 a second
        // Q selects the status cure, which uses one of its ten and clears all four buildups.
        Game.Key(KeyCode.Q);
        Game.Key(KeyCode.F, 2);
        Assert.Equal("X 9", Game.Text("StatusCureSlotQuantity"));
        Assert.All(new[] { Pc.PoisonBuildupBar, Pc.IceBuildupBar, Pc.FireBuildupBar, Pc.LightningBuildupBar }, b => Assert.Equal(0f, Bar(b).Health));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Gold_SellingTheLootShowsItsValue_LevelShown()
    {
        Landed();
        var legs = Pickup();
        Game.Key(KeyCode.I);
        // Dropping the legs on the sell slot pays their gold value on top of zero gold.
        Move(legs, "SellSlot");
        Host.Frames(2);
        Assert.True(legs.GoldValue > 0);
        Assert.Equal("Gold: " + legs.GoldValue, Game.Text("GoldText"));
        // Selling adds no XP, so level 0 still needs the full 1000.
        Assert.Equal("Level 0 | XP Until Next Level Up: 1000", Game.Text("PlayerLevelText"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Level_IsXPOverAThousand_RaisesMaxHealthByTwentyEach()
    {
        Landed();
        Pc.AddXPAndGold(2500, 30);   // as kills, producers and sales pay
        Host.Frames(2);
        // At a thousand XP a level, 2500 XP is level 2 with 500 gained toward the next, which
        // leaves 1000 - 500 = 500 to go.
        Assert.Equal("Level 2 | XP Until Next Level Up: 500", Game.Text("PlayerLevelText"));
        // Each level adds 20 to max health, 100 + 2 * 20 = 140, while current health stays at 100.
        Assert.Equal(("100 / 140", "Gold: 30"), (Game.Text("HealthText"), Game.Text("GoldText")));
        // The poison bar's max follows max health.
        Assert.Equal(140f, Bar(Pc.PoisonBuildupBar).MaxHealth);
        // The XP bar holds only the XP gained within the current level.
        Assert.Equal(500f, Bar(Pc.XPHealthBar).Health);
        Assert.Empty(Host.Errors);
    }

    // ---- helpers for this area ----

    static PlayerControl2d Pc => Game.Player.GetComponent<PlayerControl2d>();
    static HealthbarScript Bar(GameObject bar) => bar.GetComponent<HealthbarScript>();
    /// <summary>
    /// This is the player's distance from the world origin, which these tests treat as the planet's
    /// centre.
    /// </summary>
    static float R => Game.Player.transform.position.magnitude;

    static void Landed()
    {
        Game.Singleplayer("689");
        Game.Land();
    }

    /// A hit as an enemy, an explosion or a geyser deals it: damage and buildups, reduced by the armour.
    static void Hit(float damage, float poison, float ice, float fire, float lightning) =>
        Bar(Pc.Healthbar).Damage(damage, poison, ice, fire, lightning);

    /// Walks right to the loot crate, which puts its item (legs here) in the inventory.
    static InventoryItemScript Pickup()
    {
        Game.Axis("Horizontal", 1, 80);
        // Single throws unless exactly one type-0 slot holds an item, so that slot must hold only
        // the crate's item.
        return Host.All<InventorySlotScript>().Single(s => s.InventorySlotType == 0 && s.Item != null).Item.GetComponent<InventoryItemScript>();
    }

    /// In the open inventory: clicks the item, then the slot.
    static void Move(Component item, string slot)
    {
        // The inventory must already be open. The first click picks up the item, and the second
        // drops it on the slot named here.
        Host.Click(item.gameObject);
        Host.Click(slot);
    }

    /// The highest the player gets from the planet's centre over the next frames.
    static float Peak(int frames)
    {
        // R is a magnitude and never negative, so 0 is a starting floor that every sample meets or
        // beats.
        float peak = 0;
        // R is read before each frame, so the first sample is the current position and the result
        // of the last frame is never sampled.
        for (int i = 0; i < frames; i++, Host.Frame()) peak = System.Math.Max(peak, R);
        return peak;
    }
}
