/*
 * Builds each level's objects when Engine loads a scene: Build is Engine.buildScene and takes the
 * level number. Small helpers stack up: Obj makes a positioned object, Box gives it a collider,
 * Effect makes an off-scene prefab with a sprite, and Actor, Mover, Shot, Enemy and Boss build on
 * those. Shared parts come first: the ground, the camera with its edge colliders, the ButtonAction
 * UI, and the player with weapon, effects and bars. The street then gets camera bounds and an
 * enemy generator, and an arena gets a right wall and a live boss.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part of the levels: builds the objects the scripts expect, with blank placeholder
/// art and Inspector values set as a designer would. Scene 0 is the street, 1 and 2 the boss arenas.
/// </summary>
public static class Scenes
{
    public static void Build(int level)
    {
        // A fresh EventSystem on every build drops the pointers and selection of the scene before.
        UnityEngine.EventSystems.EventSystem.current = new UnityEngine.EventSystems.EventSystem();
        // The ground's top is at -1.6 + 2/2 = -0.6; the street's ground spans x -100 to 300, an
        // arena's -20 to 20.
        var ground = Obj("BGCollider", level == 0 ? 100 : 0, -1.6f);
        Box(ground, level == 0 ? 400 : 40, 2, false);
        float start = level == 0 ? -10 : -5;
        var camera = Obj("Main Camera", start + (level == 0 ? 4 : 0), 1);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // Children of the camera at x -9 and 9, so they travel with it; PlayerAction receives both
        // below.
        var back = Box(Obj("ColliderCamera", -9, 0, camera), 0.5f, 20, true).gameObject;
        var front = Box(Obj("ColliderMaxCamera", 9, 0, camera), 0.5f, 20, true).gameObject;
        // A solid wall 7 behind the start: its centre is at x -17 in the street and -12 in an
        // arena.
        var minBound = Obj("minBound", start - 7, 0);
        Box(minBound, 1, 20, false);

        var buttons = Obj("ButtonAction", 0, 0).AddComponent<ButtonAction>();
        buttons.challengePanel = Obj("ChallengePanel", 0, 0, buttons.gameObject);
        buttons.rewardPanel = Obj("RewardPanel", 0, 0, buttons.gameObject);
        buttons.backScreen = Obj("BackScreen", 0, 0, buttons.gameObject);
        buttons.backScreen.AddComponent<BackScreen>();
        // Panels start hidden; ButtonAction.Update then sets the challenge and reward panels from
        // its static flags each frame.
        buttons.challengePanel.SetActive(false);
        buttons.rewardPanel.SetActive(false);
        buttons.backScreen.SetActive(false);
        foreach (string name in Game.buttonNames)
        {
            // One empty object per button name, so Game.Run can find it and mark it selected.
            Obj(name, 0, 0, buttons.gameObject);
        }
        var fade = Obj("Fade", 0, 0).AddComponent<Fade>();
        fade.textureFadeOff = new Texture2D();

        // Player height 2 at y 0.4 puts its bottom at -0.6, exactly on the ground's top.
        var player = Actor("Player", start, 0.4f, "Idle", 1, 2);
        player.tag = "Player";
        camera.AddComponent<SmoothFollow>().target = player.transform;
        var weapon = Box(Obj("Weapon", 0.8f, 0, player), 1, 1, true).gameObject.AddComponent<WeaponAction>();
        weapon.hitRateLight = 4;
        weapon.bloodSword = Effect("BloodSword");
        var powerOut = Obj("PowerOut", 0.5f, 0, player);
        powerOut.transform.localScale = new Vector3(3, 1, 1);
        powerOut.AddComponent<LineRenderer>();
        powerOut.AddComponent<AudioSource>();
        powerOut.AddComponent<LineScript>();
        var action = player.AddComponent<PlayerAction>();
        // Clip lengths in seconds, name then length; other states last the Animator's default 0.5.
        // At 60 frames a second, "power" at 2.9 runs 174 frames before returning to Idle.
        Lengths(player, "Run", 0.5f, "power", 2.9f, "thunder", 2, "FireKick", 1.5f, "Floor", 0.6f, "PlayerDie", 1,
            "sword1", 0.6f, "sword2", 0.6f, "sword3", 0.6f, "smallgun", 0.2f, "Idle", 1);
        action.hitRate = 10;
        action.hitRateLight = 10;
        action.minBound = minBound;
        action.colliderCamera = back;
        action.colBackCamera = back.transform;
        action.colFrontCamera = front.transform;
        action.bloodHight = Effect("BloodHight");
        action.bloodLow = Effect("BloodLow");
        action.bloodDie = Effect("BloodDie");
        action.bloodSword = weapon.bloodSword;
        action.hitLight1 = Effect("HitLight1");
        action.hitLight2 = Effect("HitLight2");
        action.hitLight3 = Effect("HitLight3");
        action.power = Effect("PowerBeam");
        action.glow = Effect("Glow");
        action.dustLeft = Effect("DustLeft");
        action.dustRight = Effect("DustRight");
        action.fire = Mover("Fire", 0.5f, 0.5f, true);
        action.thunderGreen = Mover("ThunderGreen", 0.5f, 12, false);
        action.thunderRed = Mover("ThunderRed", 0.5f, 12, false);
        action.thunderYellow = Mover("ThunderYellow", 0.5f, 12, false);
        // Gravity picks the bullet kind: 0 flies level with isBomb false, 1 falls with isBomb
        // true.
        action.bullet = Shot("BulletSmall", 0.3f, 0);
        action.bomb = Shot("BulletSmallBomb", 0.4f, 1);
        action.hpBlood = Bar("hpBlood", 0);
        action.manaPower = Bar("manaPower", -30);
        action.punchPower = Bar("punchPower", -60);
        action.goldCount = Obj("GoldText", 0, 0).AddComponent<Text>();
        action.energyPercent = Obj("EnergyText", 0, 0).AddComponent<Text>();
        action.energyPercent.gameObject.AddComponent<EnergyScript>();
        // This boss has no player and no HP bar, and it is taken out of the scene at once, so only
        // copies of it act.
        action.boss = Boss("Boss", 0, 1, null);
        Engine.MakePrefab(action.boss);
        if (level == 0)
        {
            // An 11-wide trigger centred at -12, spanning x -17.5 to -6.5 around the street start.
            Box(Obj("MinBoundCamera", -12, 1), 11, 20, true);
            for (int i = 1; i <= 9; i++)
            {
                // Nine triggers named MinBound01 to MinBound09: the first at x 0, then 15i - 20,
                // so 10, 25 and on to 115.
                Box(Obj("MinBound0" + i, i == 1 ? 0 : 15 * i - 20, 1), 0.5f, 20, true);
            }
            player.AddComponent<GenerateEnemies>().enemy = Enemy();
        }
        else
        {
            // A solid right wall closes the arena; between minBound's right face and this wall's
            // left face the room runs from -11.5 to 20.
            Box(Obj("maxBound", 20.5f, 0), 1, 20, false);
            // The arena boss starts at x 5 and, unlike the prefab, knows the player and gets an HP
            // bar.
            Boss("Boss", 5, 1, player);
        }
    }

    static GameObject Obj(string name, float x, float y, GameObject parent = null)
    {
        var o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.transform.localPosition = new Vector3(x, y, 0);
        o.GetComponent<RectTransform>().rect = new Rect(0, 0, 200, 20);
        return o;
    }

    static BoxCollider2D Box(GameObject o, float width, float height, bool trigger)
    {
        var box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static void Lengths(GameObject o, params object[] pairs)
    {
        var animator = o.GetComponent<Animator>();
        // Pairs alternate name and length; Convert.ToSingle takes ints such as 2 as well as
        // floats, and an odd count ends in an index error.
        for (int i = 0; i < pairs.Length; i += 2)
        {
            animator.lengths[(string)pairs[i]] = System.Convert.ToSingle(pairs[i + 1]);
        }
    }

    static GameObject Prefab(GameObject o)
    {
        Engine.MakePrefab(o);
        return o;
    }

    static GameObject Effect(string name)
    {
        var o = Obj(name, 0, 0);
        o.AddComponent<SpriteRenderer>();
        // Each call makes a separate prefab, so the several BloodHight effects are distinct
        // objects.
        return Prefab(o);
    }

    static GameObject Actor(string name, float x, float y, string entry, float width, float height)
    {
        var o = Obj(name, x, y);
        o.AddComponent<SpriteRenderer>();
        o.AddComponent<AudioSource>();
        o.AddComponent<Animator>().entryState = entry;
        o.AddComponent<CharacterController2D>();
        // The actor's own box is a trigger, so other actors are not solids to
        // CharacterController2D.move; they stop only at the ground and walls.
        Box(o, width, height, true);
        return o;
    }

    static GameObject Bar(string name, float y)
    {
        var bar = Obj(name, 0, y);
        bar.AddComponent<Image>();
        return bar;
    }

    static GameObject Mover(string name, float width, float height, bool isFire)
    {
        var o = Effect(name);
        var move = o.AddComponent<ThunderMove>();
        move.isFire = isFire;
        move.moveVelocity = new Vector3(0.05f, 0, 0);
        Box(o, width, height, true);
        return o;
    }

    static GameObject Shot(string name, float size, float gravity)
    {
        var o = Effect(name);
        Box(o, size, size, true);
        o.AddComponent<Rigidbody2D>().gravityScale = gravity;
        o.AddComponent<AudioSource>();
        o.AddComponent<Animator>().entryState = "throw";
        o.AddComponent<BulletDestroyScript>().isBomb = gravity > 0;
        o.GetComponent<BulletDestroyScript>().bloodHight = Effect("BloodHight");
        return o;
    }

    static GameObject Enemy()
    {
        var o = Actor("Enemy", 0, 0, "Idle", 1, 2);
        o.tag = "Enemy";
        Lengths(o, "Run", 0.5f, "Floor", 0.8f, "PlayerDie", 2, "Idle", 1);
        // The enemy sword sits at x -0.8, on the opposite side from the player's weapon at 0.8.
        var sword = Box(Obj("sword", -0.8f, 0, o), 1, 1, true).gameObject;
        sword.AddComponent<SpriteRenderer>();
        var swordAction = sword.AddComponent<WeaponEnemyAction>();
        swordAction.hitRateLight = 2;
        swordAction.hitLight = Effect("HitLight1");
        swordAction.bloodSword = Effect("BloodSword");
        var enemy = o.AddComponent<EnemyControl>();
        enemy.hitRate = 10;
        enemy.hitRateLight = 4;
        enemy.sword = sword;
        enemy.bloodDie = Effect("BloodDie");
        enemy.hitLight1 = swordAction.hitLight;
        enemy.bloodHight = Effect("BloodHight");
        enemy.fairyDust = Effect("FairyDust");
        enemy.gold = Effect("Gold");
        enemy.gold.AddComponent<GoldMove>().moveVelocity = new Vector3(0, 0.02f, 0);
        return Prefab(o);
    }

    static GameObject Boss(string name, float x, float y, GameObject player)
    {
        var o = Actor(name, x, y, "bossstand", 2, 3);
        Lengths(o, "bossstand", 1, "bosswalk", 1.5f, "bossplash", 0.6f, "bossfire", 1);
        var boss = o.AddComponent<BossScript>();
        boss.player = player;
        boss.hitRate = 6;
        boss.hitLight1 = Effect("HitLight1");
        boss.bloodHight = Effect("BloodHight");
        boss.exploseBoss = Effect("Explosion");
        boss.thunderSky1 = Effect("Sky1");
        boss.thunderSky2 = Effect("Sky2");
        boss.thunderSky3 = Effect("Sky3");
        boss.bossFireOb = Effect("BossFire");
        Box(boss.bossFireOb, 2, 4, true);
        boss.firePlashOb = Effect("FirePlash");
        boss.firePlashOb.AddComponent<FirePlash>();
        // Gravity 0 keeps the fire splash level; the ice rock keeps the default gravity of 1 and
        // starts at height 8.
        boss.firePlashOb.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(boss.firePlashOb, 1, 1, true);
        boss.bossIceRockOb = Effect("IceRockBoss");
        boss.bossIceRockOb.transform.position = new Vector3(0, 8, 0);
        boss.bossIceRockOb.AddComponent<Rigidbody2D>();
        Box(boss.bossIceRockOb, 0.6f, 0.6f, true);
        if (player != null)
        {
            boss.hpBlood = Bar("BossHP", 30);
        }
        return o;
    }
}
