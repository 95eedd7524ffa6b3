using UnityEngine;

public static partial class Scenes
{
    /// The enemy prefabs, their spawners, the explosion and the geyser: MainSceneManager's surface spawns.
    /// Tags: "EnemyTag" for what the turrets (LookAtNearestEnemy) aim at, "Enemy2dSnake" for the small snakes the
    /// big snake removes, "Enemy2dBat" for the bats their own falling bombs pass through, "Enemy2d" for plants.
    static void BuildCombat()
    {
        var explosion = Animated("Explosion");   // its frames loop until DespawnTimer removes it
        Add<DespawnTimer>(explosion, "TheDespawnTimer", 2f);
        Set(Msm, "ExplosionObject", Prefab(explosion));

        var slime = Prefab(Enemy("Slime1", null, 0, "EnemyTag", explosion));
        var snake = Snake("Snake1", 1, "Enemy2dSnake", explosion);
        var bat = Prefab(Enemy("Bat1", null, 2, "Enemy2dBat", explosion, "ProjectileTemplate", Projectile("BatBomb", 1, 0)));
        var wheel = Enemy("Wheel1", null, 3, "EnemyTag", explosion, "speed", 3000f);
        wheel.GetComponent<Rigidbody2D>().drag = 0.5f;   // rolls at up to 100 units/s: much faster and it would leave the planet
        var mage = Prefab(Enemy("SkeletonMage1", null, 4, "EnemyTag", explosion, "ProjectileTemplate", Projectile("MageProjectile", 0, 2)));
        var plant = Enemy("PlantEnemy1", null, 6, "Enemy2d", explosion);
        plant.GetComponent<Rigidbody2D>().mass = 100000;   // its gravity force is 1e7 per frame: it settles gently

        Set(Msm, "SlimeSpawner1", Spawner("SlimeSpawner1", slime, "EnemyTag"), "SnakeSpawner1", Spawner("SnakeSpawner1", snake, "Enemy2dSnake"),
            "BatSpawner1", Spawner("BatSpawner1", bat, "Enemy2dBat"), "WheelSpawner1", Spawner("WheelSpawner1", Prefab(wheel), "EnemyTag"),
            "SkeletonMageSpawner1", Spawner("SkeletonMageSpawner1", mage, "EnemyTag"), "plantenemy1", Prefab(plant),
            "Boss1", Boss(explosion), "BossSnake1", Snake("BossSnake1", 8, "EnemyTag", explosion), "Geyser1", Geyser());
    }

    /// An Enemy2dScript enemy: body, health bar, the four buildup bars (Enemy set), status effects, level text.
    static GameObject Enemy(string name, GameObject parent, int type, string tag, GameObject explosion, params object[] fields)
    {
        var enemy = Sprite2d(name, parent, default, tag);
        Add<Rigidbody2D>(enemy);
        if (type != 1 && type != 8) Add<CircleCollider2D>(enemy, "radius", 15f);   // snakes are hit through their heads
        var bars = Obj("Bars", enemy, V(0, 25));
        GameObject Buildup(string n, int t, float y) => Bar(n, bars, 20, 0, V(0, y), "isabuildupbar", true, "BuildupBarType", t, "Enemy", enemy);
        GameObject Status(string n) => Off(Sprite2d(n, enemy));
        Add<Enemy2dScript>(enemy, Fields("EnemyType", type, "ExplosionObject", explosion,
            "Healthbar", Bar("Healthbar", bars, 20, 20, default, "Enemy", enemy),
            "PoisonBuildupBar", Buildup("PoisonBuildupBar", 0, 4), "IceBuildupBar", Buildup("IceBuildupBar", 1, 8),
            "FireBuildupBar", Buildup("FireBuildupBar", 2, 12), "LightningBuildupBar", Buildup("LightningBuildupBar", 3, 16),
            "LightningObject", Status("LightningEffect"), "FireObject", Status("FireEffect"),
            "PoisonObject", Status("PoisonEffect"), "IceObject", Status("IceEffect"),
            "EnemyLevelTextGameobject", Label("LevelText", bars, "", V(0, 20)), fields));
        return enemy;
    }

    /// A snake (type 1) or the big snake (type 8): a trigger head (snakehead2d) that burrows, three body parts.
    static GameObject Snake(string name, int type, string tag, GameObject explosion)
    {
        var snake = Enemy(name, null, type, tag, explosion);
        var head = Animated("SnakeHead", snake);
        Add<Rigidbody2D>(head);
        Add<CircleCollider2D>(head, "radius", 10f, "isTrigger", true);
        Add<snakehead2d>(head, "Enemy2dController", snake);
        Set(snake.GetComponent<Enemy2dScript>(), "SnakeHead", head, "SnakeBody1", Animated("SnakeBody1", snake, V(20, 0)),
            "SnakeBody2", Animated("SnakeBody2", snake, V(40, 0)), "SnakeBody3", Animated("SnakeBody3", snake, V(60, 0)));
        return Prefab(snake);
    }

    /// The skeleton boss (type 5) inside its parent object, with hands, their rest markers and explosives.
    static GameObject Boss(GameObject explosion)
    {
        var boss = Obj("Boss1");
        var explosive = Animated("Explosive", null, default, "UniqueType", 1, "IsAffectedByGravity", true, "gravityforce", 50f,
            "DestroyAfterAnimation", true, "TimePerFrame", 0.5f, "PhysicalDamage", 20f, "FireDamage", 10f, "DamageRadius", 150f);
        Add<Rigidbody2D>(explosive);
        Add<BoxCollider2D>(explosive, "size", new Vector2(10, 10));
        var body = Enemy("BossSkeleton", boss, 5, "EnemyTag", explosion, "ParentGameobject", boss, "ExplosiveObject", Prefab(explosive),
            "BossName", "Skeleton King", "BossNameTextObject", Label("BossNameText", boss, "", V(0, 80)));
        Set(body.GetComponent<Enemy2dScript>(), "BossHand1", Sprite2d("BossHand1", boss, V(-60, 0)), "BossHand1Marker", Obj("BossHand1Marker", body, V(-60, 0)),
            "BossHand2", Sprite2d("BossHand2", boss, V(60, 0)), "BossHand2Marker", Obj("BossHand2Marker", body, V(60, 0)));
        return Prefab(boss);
    }

    /// A mage's homing projectile (type 0) or a bat's falling bomb (type 1); scaled to 100 when spawned.
    static GameObject Projectile(string name, int type, float speed)
    {
        var shot = Sprite2d(name);
        Add<Rigidbody2D>(shot);
        Add<CircleCollider2D>(shot, "radius", 0.2f, "isTrigger", true);
        Add<MageProjectileScript>(shot, "EnemyType", type, "speed", speed);
        return Prefab(shot);
    }

    static GameObject Spawner(string name, GameObject enemy, string enemyTag) =>
        Prefab(Add<EnemySpawnerScript>(Obj(name), "Enemy", enemy, "EnemyTag", enemyTag, "MaxEnemyCount", 5, "spawntimer", 5f).gameObject);

    /// A geyser: a trigger that falls until it meets the floor, then vents on and off.
    static GameObject Geyser()
    {
        var geyser = Sprite2d("Geyser1");
        Add<Rigidbody2D>(geyser);
        Add<BoxCollider2D>(geyser, "isTrigger", true);
        Add<GeyserScript>(geyser, "VentVisual", Off(Sprite2d("Vent", geyser, V(0, 1))));
        return Prefab(geyser);
    }
}
