// Weapons, enemies, geysers, explosions and teleporters on a planet of "SingleplayerScene".
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds a game through Game and Host, drives it with keys, mouse clicks and frames, and
/// ends by asserting that Host recorded no errors.
/// </summary>
public class CombatTests
{
    [Fact]
    public void KeysChooseFistOrGun_ClickSwingsOrFiresTowardMouse()
    {
        Game.Singleplayer("22");
        Game.Land();
        var weapon = Game.One<WeaponScript2d>();
        Game.Key(KeyCode.Alpha1);
        Game.MouseAt(Game.Player.transform.position + Vector3.right * 100);
        Click();
        Host.Frame();
        // One frame after the click with key 1 and no sword equipped, the fist, its whoosh and its
        // hitbox must all be active together.
        Assert.True(weapon.Fist.activeSelf && weapon.WhooshAnimation.activeSelf && weapon.SwordHitbox.activeSelf);

        var gun = Equip(6, "BoxGun");
        Game.Key(KeyCode.Alpha2);
        var target = Game.Player.transform.position + new Vector3(100, 40);
        Game.MouseAt(target);
        Click();
        // Click already runs one frame, so exactly one bullet must exist right after it, before
        // any further frame passes.
        var bullet = Assert.Single(Host.All<BulletScript2d>());
        var v = bullet.GetComponent<Rigidbody2D>().velocity;
        // The speed must be 300 to one decimal place, and a dot product above 0.99 keeps the
        // flight direction within about 8 degrees of the player-to-mouse line, since cos 8° is
        // about 0.99.
        Assert.Equal(300, v.magnitude, 1);
        Assert.True(Vector2.Dot(v.normalized, ((Vector2)(target - Game.Player.transform.position)).normalized) > 0.99f);
        Assert.False(weapon.Fist.activeSelf);
        // The held weapon's sprite takes the bought gun's ItemColour as its tint.
        Assert.Equal(gun.ItemColour, weapon.Weapon.GetComponent<SpriteRenderer>().color);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FistAndSwordHitAnEnemy_OncePerCooldown_SwordWearsDown()
    {
        Game.Singleplayer("100");
        Game.Land();
        var plant = Host.All<Enemy2dScript>().Where(e => e.name.StartsWith("PlantEnemy1"))
            .OrderBy(e => (e.transform.position - Game.Player.transform.position).magnitude).First();
        // Walk reports whether the player came within 40 units of the nearest PlantEnemy1 inside
        // its default 200 frames.
        Assert.True(Walk(plant.transform.position, () => Near(plant.gameObject, 40)));
        var health = plant.Healthbar.GetComponent<HealthbarScript>();
        float start = health.Health;
        Game.Key(KeyCode.Alpha2);   // the gun slot without a gun: the fist
        Game.MouseAt(plant.transform.position);
        Click();
        Host.Frames(24);
        Assert.False(Game.One<WeaponScript2d>().SwordHitbox.activeSelf);   // the swing is over, its cooldown is not
        Click();
        Host.Frames(2);
        // Across the first two clicks the plant loses 2 health in all, a single fist hit, so one
        // of the two clicks landed inside the cooldown.
        Assert.Equal(start - 2, health.Health);
        Host.Frames(10);
        Click();
        Host.Frames(2);
        // The third click, 13 frames after the second, lands another 2, bringing the total loss to
        // 4.
        Assert.Equal(start - 4, health.Health);

        var sword = Equip(7, "BoxSword");
        Game.Key(KeyCode.Alpha1, 30);
        Game.MouseAt(plant.transform.position);
        Click();
        Host.Frames(2);
        // The sword's damage is added on top of the 4 dealt by the fist, and after this single hit
        // its durability bar must read 99.9, both checked to three decimals.
        Assert.Equal(start - 4 - sword.Damage, health.Health, 3);
        Assert.Equal(99.9f, sword.DurabilityHealthbar.GetComponent<HealthbarScript>().Health, 3);
        Assert.False(Game.One<WeaponScript2d>().Fist.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MageComesShootsTheLandedPlayer_GunKillsItForXPAndGold()
    {
        Game.Singleplayer("113");
        Game.Land();
        var player = Game.Player.GetComponent<PlayerControl2d>();
        Enemy2dScript mage = null;
        // The mage is whichever enemy first comes within 150 units of the player, waited for up to
        // 900 frames.
        Assert.True(WaitFor(() => (mage = Host.All<Enemy2dScript>().FirstOrDefault(e => Near(e.gameObject, 150))) != null, 900));
        Assert.Equal("2dPlanet", mage.transform.parent.tag);
        Assert.InRange(mage.EnemyLevel, 1, player.PlayerLevel + 7);
        Assert.Equal("LVL " + mage.EnemyLevel, mage.EnemyLevelTextGameobject.GetComponent<Text>().text);
        var hp = player.Healthbar.GetComponent<HealthbarScript>();
        Assert.True(WaitFor(() => hp.Health < hp.MaxHealth, 600));
        // Health is read in the first frame it drops below max, so exactly one hit of the mage's
        // Damage must have landed by then.
        Assert.Equal(hp.MaxHealth - mage.Damage, hp.Health);

        Equip(6, "BoxGun");
        Game.Key(KeyCode.Alpha2);
        int gold = mage.GoldWorth;
        float xp = mage.XPWorth;
        var at = mage.transform.position;
        // Up to 60 shots, 10 frames apart. The loop stops once the mage is destroyed, since a
        // destroyed object converts to false, and `at` keeps its last position for the explosion
        // check.
        for (int i = 0; i < 60 && mage; i++)
        {
            at = mage.transform.position;
            Game.MouseAt(at);
            Click();
            Host.Frames(10);
        }
        Assert.False(mage);
        Assert.Contains(Host.All<SpriteRenderer>(), r => r.name == "Explosion(Clone)" && r.color == Color.green && (r.transform.position - at).magnitude < 30);
        Assert.Equal("Gold: " + gold, Game.Text("GoldText"));
        // The XP text shows 1000 minus the mage's XPWorth at level 0; for an XPWorth of 150 it
        // would read 850.
        Assert.Equal("Level 0 | XP Until Next Level Up: " + (1000 - xp), Game.Text("PlayerLevelText"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Spawners_StopAtTheirCap_CountingTheTagTheyName()
    {
        Game.Singleplayer("87");   // slime, snake, bat, wheel and mage spawners; three count "EnemyTag"
        int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;
        Assert.True(WaitFor(() => Count("EnemyTag") == 5, 1500));   // each spawns while it counts fewer than 5
        int bats = Count("Enemy2dBat");
        Host.Frames(400);
        Assert.Equal(5, Count("EnemyTag"));
        // Over 400 more frames EnemyTag holds at 5 while the bat count still rises, so the bats
        // are not held down by the EnemyTag cap.
        Assert.True(Count("Enemy2dBat") > bats);
        Assert.All(Host.All<Enemy2dScript>(), e => Assert.Equal("2dPlanet", e.transform.parent.tag));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BossExplosives_HurtThePlayerOnlyWithinTheirRadius()
    {
        Game.Singleplayer("1");
        Game.Land();
        Assert.Equal("Skeleton King", Game.Text("BossNameText"));
        var hp = Game.Player.GetComponent<PlayerControl2d>().Healthbar.GetComponent<HealthbarScript>();
        bool near = false, far = false;
        for (int i = 0; i < 3000 && !(near && far); i++)
        {
            // This takes a snapshot of every SpriteAnimator whose UniqueType is 1, with its
            // position, so that any which vanish during the next frame can be judged by their
            // distance from the player.
            var live = Host.All<SpriteAnimator>().Where(s => s.UniqueType == 1).ToDictionary(s => s, s => s.transform.position);
            float before = hp.Health;
            Host.Frame();
            foreach (var gone in live.Where(e => !e.Key))
            {
                float d = (gone.Value - Game.Player.transform.position).magnitude;
                // Distances between 140 and 160 are not checked. Beyond 160, health must stay
                // unchanged; under 140, it must fall by exactly that object's PhysicalDamage.
                if (d > 160) { far = true; Assert.Equal(before, hp.Health); }
                if (d < 140) { near = true; Assert.Equal(before - gone.Key.PhysicalDamage, hp.Health); }
            }
        }
        // Both a near case and a far case must have been seen within 3000 frames.
        Assert.True(near && far);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheBossShotDownPaysItsXPAndGoldOnce()
    {
        Game.Singleplayer("1");
        Game.Land();
        Equip(6, "BoxGun");
        Game.Key(KeyCode.Alpha2);
        var boss = Host.All<Enemy2dScript>().Single(e => e.name == "BossSkeleton");
        Assert.Equal(100, boss.EnemyLevel);
        int gold = boss.GoldWorth;
        float xp = boss.XPWorth;
        // The loop clicks at the boss once per frame, for at most 1500 frames.
        for (int i = 0; i < 1500 && boss; i++)
        {
            Game.MouseAt(boss.transform.position);
            Click();
            Host.Frame();
        }
        Assert.False(boss);
        // After one more frame, gold and XP must each equal a single payout from this boss, so a
        // payout counted twice would show as double.
        Host.Frame();
        Assert.Equal("Gold: " + gold, Game.Text("GoldText"));
        Assert.Equal(xp, Game.One<PlayerControl2d>().PlayerXP);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GeyserHurtsWhileVenting_TeleporterMovesThePlayer()
    {
        Game.Singleplayer("78");
        Game.Land();
        // This picks the nearest geyser that is at least 100 units away from the player.
        var geyser = Host.All<GeyserScript>().Where(g => !Near(g.gameObject, 100)).OrderBy(g => (g.transform.position - Game.Player.transform.position).magnitude).First();
        Assert.Null(geyser.GetComponent<Rigidbody2D>());   // fell and settled on the floor
        Assert.InRange(geyser.transform.position.magnitude, 1500, 1600);
        Assert.True(Walk(geyser.transform.position, () => Near(geyser.gameObject, 90)));
        bool off = false;
        // `off` latches once the vent has been seen off, so the wait only ends when the vent turns
        // on after being off: the start of a venting phase.
        Assert.True(WaitFor(() => (off |= !geyser.IsVentOn) && geyser.IsVentOn, 900));
        Assert.True(geyser.VentVisual.activeSelf);
        var hp = Game.Player.GetComponent<PlayerControl2d>().Healthbar.GetComponent<HealthbarScript>();
        float before = hp.Health;
        Assert.True(Walk(geyser.transform.position, () => Near(geyser.gameObject, 60)));
        // Stepping within 60 units while the geyser vents costs exactly one PhysicalDamage.
        Assert.Equal(before - geyser.PhysicalDamage, hp.Health);

        // The player walks toward Teleporter1 for up to 400 frames, and the walk succeeds once the
        // player is within 20 units of TPPoint2.
        Assert.True(Walk(Host.Find("Teleporter1").transform.position, () => Near(Host.Find("TPPoint2"), 20), 400));
        Assert.Empty(Host.Errors);
    }

    // ---- helpers ----

    static bool Near(GameObject go, float d) => (go.transform.position - Game.Player.transform.position).magnitude < d;

    static bool WaitFor(Func<bool> done, int frames)
    {
        // `done` is checked before each frame and once more after the last, so it is tested frames
        // + 1 times; with 0 frames it is tested just once.
        for (int i = 0; i < frames; i++, Host.Frame()) if (done()) return true;
        return done();
    }

    static void Click()
    {
        // This presses button 0 and runs one frame, so checks made right after Click see that
        // frame's results, as the bullet test relies on.
        Host.PressMouse(0);
        Host.Frame();
    }

    /// Walks along the surface toward a point until done (or the frames run out).
    static bool Walk(Vector3 toward, Func<bool> done, int frames = 200) =>
        Game.Walk(Vector3.Dot(toward - Game.Player.transform.position, Game.Player.transform.right) < 0 ? -1 : 1, done, frames);

    /// With debug mode's item worth slider at 0 the shop is free: opens the inventory, refreshes the shop until it
    /// offers an item of the type, buys it and places it in the box.
    static InventoryItemScript Equip(int type, string box)
    {
        Game.FreeShop();
        Game.Key(KeyCode.I, 2);
        InventoryItemScript item = null;
        // Each of up to 30 tries looks for the first slot of type -2 holding an item whose
        // ItemType matches.
        for (int i = 0; i < 30 && item == null; i++)
        {
            item = Host.All<InventorySlotScript>().Where(s => s.InventorySlotType == -2 && s.Item != null)
                .Select(s => s.Item.GetComponent<InventoryItemScript>()).FirstOrDefault(it => it.ItemType == type);
            // Until a match appears, the shop is refreshed. Once found, the item itself is clicked
            // and the loop ends because item is set. After 30 misses item stays null, and the
            // check below fails.
            Host.Click(item == null ? Host.Find("ShopRefreshButton") : item.gameObject);
            Host.Frames(2);   // a new item prices itself from its second frame
        }
        Host.Click(box);
        Game.Key(KeyCode.I);
        Assert.Same(item.gameObject, Host.Find(box).GetComponent<InventorySlotScript>().Item);
        return item;
    }
}
