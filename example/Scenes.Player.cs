using UnityEngine;

public static partial class Scenes
{
    // On the surface: the floor blocks' outer face is at radius 1500 (see Block in Scenes.Planet.cs).
    static readonly Vector3 StartPos = V(0, 1510, 0);

    /// The 2D player (tag "2dplayer") with its sprites, weapon and ship, the HUD bars and texts that
    /// PlayerControl2d reads, the consumable slots, and the parked spaceship with its boarding region.
    static void BuildPlayer()
    {
        // StartPos puts the player 10 units above the floor's outer face at 1500.
        Player = Sprite2d("Player", Scene2d, StartPos, "2dplayer");
        Add<Rigidbody2D>(Player, "mass", 1f);
        Add<CircleCollider2D>(Player, "radius", 0.5f);
        var walk = Animated("WalkStickMan", Player, default, "IsPlay", false);
        Add<SortLayerScript>(walk, "Layer", 5);
        var armour = Obj("ArmourStuff", Player);
        // Armour pieces and status effects start hidden.
        GameObject Piece(string name) => Off(Sprite2d(name, armour));
        GameObject Status(string name) => Off(Sprite2d(name, Player));

        var bars = Obj("PlayerBars", Hud, V(200, 1040));
        // Buildup bars start empty at 0 of 100. Types 0..3 are poison, ice, fire and lightning,
        // each placed 40 lower: -40, -80, -120, -160.
        GameObject Buildup(string name, int type, float y) => Bar(name, bars, 100, 0, V(0, y),
            "isabuildupbar", true, "BuildupBarType", type, "IsPlayerRelated", true, "IsDamagePlayer", true);
        // Oxygen starts full at 100 of 100.
        var oxygen = Bar("OxygenBar", bars, 100, 100, V(0, -200), "IsOxygenBar", true, "IsPlayerRelated", true);

        // StartPosition is a separate marker under Scene2d, not under Player, so it stays at
        // StartPos while the player moves.
        Pc = Add<PlayerControl2d>(Player, "speed", 5f, "StartPosition", Obj("StartPosition", Scene2d, StartPos),
            "WalkStickMan", walk, "ArmourStuff", armour, "PlayerHelmetDisplaySprite", Piece("HelmetSprite"),
            "PlayerShirtDisplaySprite", Piece("ShirtSprite"), "PlayerLegsDisplaySprite", Piece("LegsSprite"),
            "PlayerBootsDisplaySprite", Piece("BootsSprite"), "PlayerOxygenDisplaySprite", Piece("OxygenTankSprite"),
            "PlayerShieldDisplaySprite", Piece("ShieldSprite"),
            "LightningObject", Status("LightningEffect"), "FireObject", Status("FireEffect"),
            "PoisonObject", Status("PoisonEffect"), "IceObject", Status("IceEffect"),
            "SpaceshipObject", Sprite2d("PlayerShip", Player),
            "Healthbar", Bar("Healthbar", bars, 100, 100, default, "IsPlayerRelated", true),
            "PoisonBuildupBar", Buildup("PoisonBuildupBar", 0, -40), "IceBuildupBar", Buildup("IceBuildupBar", 1, -80),
            "FireBuildupBar", Buildup("FireBuildupBar", 2, -120), "LightningBuildupBar", Buildup("LightningBuildupBar", 3, -160),
            "OxygenBar", oxygen, "XPHealthBar", Bar("XPBar", bars, 1000, 0, V(0, -260)),
            "PotionCooldownBar", Bar("PotionCooldownBar", bars, 100, 0, V(0, -300), "isabuildupbar", true, "BuildupBarType", -1),
            "HealthbarUITextGameObject", Label("HealthText", bars, "", V(150, 0)),
            "PlayerLevelText", Label("PlayerLevelText", Hud, "", V(960, 1040)),
            "GoldTextGameobject", Label("GoldText", Hud, "", V(960, 1000)),
            "UIOxygenText", Label("OxygenText", Hud, "", V(200, 760)),
            "TotalDefenceText", Label("TotalDefenceText", Hud, "", V(1700, 1000)),
            "PressEUIObject", Off(Label("PressEText", Hud, "Press E", V(960, 300))),
            "XPCollectableTemplate", XPCollectable(), "HealthPotions", 20, "StatusCurePotions", 10);

        // Two consumable slots, found by tag in this order: health potion, status cure.
        foreach (var (name, x) in new[] { ("HealthPotionSlot", 800f), ("StatusCureSlot", 900f) })
        {
            var slot = Panel(name, Hud, V(x, 80), "ConsumableSlot");
            Add<ConsumableSlotReferences>(slot, "PotionItem", Picture("PotionItem", slot),
                "QuantityText", Label(name + "Quantity", slot, "", V(0, -40)), "ConsumableHighlightedVisual", Panel("Highlight", slot));
        }

        // This needs Player set above, because the weapon is its child.
        BuildWeapon();

        // The parked ship MainSceneManager moves; its trigger region reaches the floor below it.
        var ship = Sprite2d("Spaceship", Scene2d, V(0, 3000));
        Add<SortLayerScript>(ship, "Layer", 2, "uniquetype", 1, "rotatespeed", 0.5f);
        ShipTrigger = Obj("SpaceshipTrigger", ship);
        Add<CircleCollider2D>(ShipTrigger, "radius", 320f, "isTrigger", true);
        Add<SpaceshipTriggerScript>(ShipTrigger, "Spaceship", ship);
        // The oxygen bar was built before the ship existed, so its trigger and text are set here
        // afterwards.
        var oxygenBar = oxygen.GetComponent<HealthbarScript>();
        Set(oxygenBar, "SpaceshipTriggerObject", ShipTrigger, "HealthbarText", Label("OxygenBarText", oxygenBar.HealthbarCanvas, "", V(0, -20)));
        // Msm is made in BuildSingleplayer before this runs. With Msm null, Set would throw on
        // target.GetType().
        Set(Msm, "Spaceship", ship, "StartPosition", Pc.StartPosition);
    }

    /// The weapon (tag "2dplayerWeapon") aimed at the mouse: sprite, fist, the whoosh animation and its hitbox.
    static void BuildWeapon()
    {
        Weapon = Obj("Weapon", Player, default, "2dplayerWeapon");
        // The whoosh and the hitbox both start hidden, 1.5 units ahead of the weapon's origin and
        // half a unit past the sprites at 1.
        var whoosh = Off(Animated("WhooshAnimation", Weapon, V(1.5f, 0), "IsSetInactiveAfterAnimation", true));
        var hitbox = Off(Obj("SwordHitbox", Weapon, V(1.5f, 0), "SwordHitbox"));
        Add<BoxCollider2D>(hitbox, "size", new Vector2(2, 2), "isTrigger", true);
        // Passing false makes the player's bullets solid rather than triggers.
        Add<WeaponScript2d>(Weapon, "BulletTemplate", Bullet("Bullet", false), "SwordSprite", BlankSprite(), "GunSprite", BlankSprite(),
            "EmptySprite", BlankSprite(), "Weapon", Sprite2d("WeaponSprite", Weapon, V(1, 0)), "Fist", Sprite2d("Fist", Weapon, V(1, 0)),
            "WhooshAnimation", whoosh, "SwordHitbox", hitbox);
    }

    /// A bullet (tag "2dbullet"). The player's gun bullets are solid (enemies take the gun item's damage on
    /// collision); the turrets' are triggers (enemies take the flat bullet damage).
    static GameObject Bullet(string name, bool trigger)
    {
        // No parent, so the bullet is its own prefab root.
        var bullet = Sprite2d(name, null, default, "2dbullet");
        Add<Rigidbody2D>(bullet);
        Add<CircleCollider2D>(bullet, "radius", 3f, "isTrigger", trigger);
        Add<BulletScript2d>(bullet);
        return Prefab(bullet);
    }

    /// What a dead player drops: the lost XP and gold, given back when the player touches it.
    static GameObject XPCollectable()
    {
        var drop = Sprite2d("XPCollectable", null, default, "XPCollectable");
        Add<CircleCollider2D>(drop, "radius", 10f, "isTrigger", true);
        Add<SimpleCollectableScript>(drop);
        return Prefab(drop);
    }
}
