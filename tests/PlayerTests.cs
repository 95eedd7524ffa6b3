// Jobs 18-22: the 2D player on the first planet of "SingleplayerScene". Galaxy 48's first planet is square 7
// (thin air: oxygen drains at 2/s, world ice buildup); landing puts the player at the top, inside the ship's
// region, with the loot crate (legs) to the right at x ~390 and no enemy near.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Xunit.Abstractions;

public class PlayerTests
{
    readonly ITestOutputHelper o;
    public PlayerTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Movement_WalksFacesJumpsAndTheCameraAndBackdropsFollow()
    {
        Game.Singleplayer("1234");   // a windy planet: the wind blows to the left
        Game.Land();
        var p = Game.Player.transform;
        var cam = Host.Find("2dCamera");
        Assert.InRange(R, 1505, 1512);   // gravity holds the player on the floor
        float x = p.position.x;
        Host.Frames(60);
        Assert.InRange(p.position.x, x - 60, x - 40);   // the wind pushes 50 a second

        x = p.position.x;
        Game.Axis("Horizontal", 1, 30);
        Assert.InRange(p.position.x, x + 100, x + 130);
        Assert.Equal((17f, -7.8f), (p.localScale.x, Pc.ArmourStuff.transform.localPosition.x));
        Game.Axis("Horizontal", -1, 30);
        Assert.Equal((-17f, 7.8f), (p.localScale.x, Pc.ArmourStuff.transform.localPosition.x));
        Assert.InRange(R, 1505, 1512);

        Game.Axis("Mouse ScrollWheel", 1, 1);
        Host.Frames(60);
        Assert.Equal(160f, cam.GetComponent<Camera>().orthographicSize);   // 180 on foot, a notch zooms in
        o.WriteLine($"{cam.transform.position} {p.position}");
        Assert.True((cam.transform.position - p.position - new Vector3(0, 0, -40)).magnitude < 10);   // lags the drift
        Assert.Equal(p.rotation.eulerAngles.z, cam.transform.rotation.eulerAngles.z, 3);
        Assert.Equal(p.rotation.eulerAngles.z / 2, Host.Find("Parallax1").transform.rotation.eulerAngles.z, 2);
        var star = Host.Find("Star2d").transform;
        Assert.Equal((cam.transform.position.x, cam.transform.position.y), (star.position.x, star.position.y));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Jump_OnceUntilLanding_AndACompleteIceBuildupSlows()
    {
        Landed();
        float rest = R;
        Game.Key(KeyCode.Space, 10);
        Game.Key(KeyCode.Space);   // in the air: no second jump
        float peak = Peak(100);
        Assert.InRange(peak - rest, 15, 40);
        Game.Key(KeyCode.Space);   // landed: jumps again
        Assert.Equal(peak, Peak(110), 0);

        Hit(0, 0, 200, 0, 0);   // an ice hit completes the ice buildup
        Host.Frame();
        Assert.True(Pc.IceObject.activeSelf);
        float x = Game.Player.transform.position.x;
        Game.Axis("Horizontal", 1, 30);
        Assert.InRange(Game.Player.transform.position.x - x, 5, 25);   // a tenth of the pace
        Game.Key(KeyCode.Space);
        Assert.InRange(Peak(110) - rest, 3, peak - rest - 5);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Ship_EBoardsInItsRegion_FlyingOutPast4000ShowsTheGalaxy()
    {
        Landed();
        var msm = Game.One<MainSceneManager>();
        Assert.True(Host.Find("PressEText").activeSelf);
        Assert.False(Host.Find("PlayerShip").activeSelf);
        Game.Key(KeyCode.E, 2);
        Assert.True(msm.PlayerInsideShip);
        Assert.True(Host.Find("PlayerShip").activeSelf);
        Assert.InRange(R, 3050, 3150);
        Assert.Equal(5000f, Host.Find("2dCamera").GetComponent<Camera>().orthographicSize);   // zoomed out in the ship
        Game.Axis("Vertical", 1, 25);
        Assert.False(Game.One<GlobalManager>().isplanetscene);
        Assert.True(Host.Find("GalaxySceneStuff").activeSelf);
        Assert.False(Host.Find("2dScene").activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Ship_EOutsideItsRegionDoesNotBoard_EInFlightLeavesTheShipWhereItIs()
    {
        Landed();
        var msm = Game.One<MainSceneManager>();
        Game.Axis("Horizontal", 1, 80);
        Assert.False(Host.Find("PressEText").activeSelf);
        Game.Key(KeyCode.E, 2);
        Assert.False(msm.PlayerInsideShip);

        Game.Axis("Horizontal", -1, 80);
        Game.Key(KeyCode.E, 2);
        Assert.True(msm.PlayerInsideShip);
        Game.Axis("Horizontal", 1, 30);   // flies 100 a frame, out of the parked ship's region
        var at = Game.Player.transform.position;
        Game.Key(KeyCode.E, 2);
        Assert.False(msm.PlayerInsideShip);
        Assert.True((Host.Find("Spaceship").transform.position - at).magnitude < 150);
        float r = R;
        Host.Frames(120);
        Assert.True(R < r - 100);   // and falls toward the planet
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Status_OutsideTheShipOxygenDrainsAndTheWorldBuildsUpIce_TheRegionRefills()
    {
        Landed();
        var oxygen = Bar(Pc.OxygenBar);
        Game.Axis("Horizontal", 1, 80);   // out of the ship's region
        Host.Frames(60);
        Assert.InRange(oxygen.Health, 90, 98);   // 2 a second
        Assert.StartsWith("Oxygen Mins: 0 Seconds: 4", Game.Text("OxygenBarText"));
        Assert.Equal("No Oxygen Tank", Game.Text("OxygenText"));
        Assert.InRange(Bar(Pc.IceBuildupBar).Health, 10, 30);   // world ice 7 a second, less 4 a second of decay
        Assert.Equal(0f, Bar(Pc.PoisonBuildupBar).Health);
        Assert.Equal("100 / 100", Game.Text("HealthText"));
        Game.Axis("Horizontal", -1, 80);
        Host.Frames(2);
        Assert.Equal(100f, oxygen.Health);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Health_ArmourReducesHitsAndWears()
    {
        Landed();
        var legs = Pickup();
        Equip(legs, "BoxLegs");
        Assert.True(Pc.PlayerLegsDisplaySprite.activeSelf);
        float def = Pc.TotalDefencePoints, defPoison = Pc.TotalDefencePoison;
        Assert.True(def > 0);
        var health = Bar(Pc.Healthbar);
        Hit(40, 0, 0, 0, 0);
        Assert.Equal(100 - 40 * (1000 - def) / 1000, health.Health, 3);
        Assert.Equal(98f, Bar(legs.DurabilityHealthbar).Health);   // a twentieth of the hit
        Host.Frames(2);
        Assert.Equal(def * 0.98f, Pc.TotalDefencePoints, 1);   // worn armour defends less
        Hit(0, 20, 0, 0, 0);
        Assert.Equal(20 * (1000 - defPoison) / 1000, Bar(Pc.PoisonBuildupBar).Health, 3);
    }

    [Fact]
    public void Buildups_CompleteLightningStrikesUnlessInTheAir_CompletePoisonHurtsEachSecond()
    {
        Landed();
        var health = Bar(Pc.Healthbar);
        Hit(0, 0, 0, 0, 200);
        Host.Frame();
        Assert.Equal(50f, health.Health);   // half the max health
        Assert.Equal(100 / 3f, Bar(Pc.FireBuildupBar).Health, 0);   // and a third in fire
        Assert.True(Pc.LightningObject.activeSelf);
        Game.Key(KeyCode.Space, 5);
        Hit(0, 0, 0, 0, 200);
        Host.Frame();
        Assert.Equal(50f, health.Health);
        Assert.InRange(Bar(Pc.FireBuildupBar).Health, 60, 200 / 3f);   // only the fire

        Host.Frames(120);   // landed
        Hit(0, 200, 0, 0, 0);
        Host.Frames(2);
        Assert.True(Pc.PoisonObject.activeSelf);
        Host.Frames(120);
        Assert.Equal("40 / 100", Game.Text("HealthText"));   // 5 a second
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Death_ResetsThePlayerAndDropsTheLostHalf_WhichTouchingGivesBack()
    {
        Landed();
        Pc.AddXPAndGold(300, 40);   // as a kill pays
        Game.Key(KeyCode.F);   // a health potion
        Game.Axis("Horizontal", 1, 30);
        var at = Game.Player.transform.position;
        Hit(1000, 0, 0, 0, 0);
        Host.Frames(2);
        Assert.Equal(("100 / 100", "X 20", "Gold: 20"), (Game.Text("HealthText"), Game.Text("HealthPotionSlotQuantity"), Game.Text("GoldText")));
        Assert.Equal("Level 0 | XP Until Next Level Up: 850", Game.Text("PlayerLevelText"));
        Assert.True((Game.Player.transform.position - Pc.StartPosition.transform.position).magnitude < 5);
        var drop = Game.One<SimpleCollectableScript>();
        Assert.Equal((150f, 20), (drop.XPAmount, drop.GoldAmount));
        Assert.True((drop.transform.position - at).magnitude < 1);

        Host.Frames(30);
        Game.Axis("Horizontal", 1, 40);
        Assert.Equal(("Gold: 40", 300f), (Game.Text("GoldText"), Pc.PlayerXP));
        Assert.Empty(Host.All<SimpleCollectableScript>());
        Assert.Empty(Host.Errors);
    }

    // ---- helpers for this area ----

    static PlayerControl2d Pc => Game.Player.GetComponent<PlayerControl2d>();
    static HealthbarScript Bar(GameObject bar) => bar.GetComponent<HealthbarScript>();
    static float R => Game.Player.transform.position.magnitude;

    static void Landed()
    {
        Game.Singleplayer("48");
        Game.Land();
    }

    /// A hit as an enemy, an explosion or a geyser deals it: physical damage and buildups, reduced by the armour.
    static void Hit(float damage, float poison, float ice, float fire, float lightning) =>
        Bar(Pc.Healthbar).Damage(damage, poison, ice, fire, lightning);

    /// Walks right to the loot crate on the surface, which puts its item (legs on this planet) in the inventory.
    static InventoryItemScript Pickup()
    {
        Game.Axis("Horizontal", 1, 80);
        return Host.All<InventorySlotScript>().Single(s => s.InventorySlotType == 0 && s.Item != null).Item.GetComponent<InventoryItemScript>();
    }

    /// Opens the inventory, clicks the item, clicks the slot, closes the inventory.
    static void Equip(Component item, string slot)
    {
        Game.Key(KeyCode.I);
        Host.Click(item.gameObject);
        Host.Click(slot);
        Game.Key(KeyCode.I);
    }

    /// The highest the player gets from the planet's centre over the next frames.
    static float Peak(int frames)
    {
        float peak = 0;
        for (int i = 0; i < frames; i++, Host.Frame()) peak = System.Math.Max(peak, R);
        return peak;
    }
}
