using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Does the part of Unity's scene loader: makes the game's objects with their components and field values,
// as the scene holds them. Art is blank placeholders: sprites with just a name.
public class GameScene
{
    public GameManager manager;
    public GameEvents events;
    public Animation cameraShake;
    public GameObject[] canvases;
    public GameObject[] characters;
    public List<Animation[]> icons = new List<Animation[]>();

    public GameScene(int seed)
    {
        Host.Clear();
        Random.InitState(seed);
        GameObject camera = new GameObject("Main Camera");
        cameraShake = camera.AddComponent<Animation>();
        camera.AddComponent<CameraEffects>();

        GameObject projectile = Prefab("Projectile", true, 0.5f);
        projectile.AddComponent<Rigidbody2D>();
        projectile.AddComponent<AudioSource>();
        projectile.AddComponent<Projectil>();
        characters = new[]
        {
            Character<PlayerControl>("Player1", "1", 0, KeyCode.Q, KeyCode.E),
            Character<Abogado>("Abogado", "3", 0, KeyCode.Z, KeyCode.X),
            Character<PlayerControl>("Player2", "2", 1, KeyCode.U, KeyCode.O),
            Character<Abogado>("Abogado2", "4", 1, KeyCode.N, KeyCode.M)
        };
        characters[1].GetComponent<Abogado>().projectile = projectile.GetComponent<Projectil>();
        characters[3].GetComponent<Abogado>().projectile = projectile.GetComponent<Projectil>();

        GameObject trap = Prefab("Trap", true, 1);
        GameTraps spikes = trap.AddComponent<GameTraps>();
        spikes.spikesSprites = new[] { new Sprite { name = "Spikes down" }, new Sprite { name = "Spikes up" } };
        spikes.asor = trap.AddComponent<AudioSource>();
        GameObject mallet = Prefab("Mallet", true, 1);
        mallet.GetComponent<BoxCollider2D>().enabled = false;
        mallet.AddComponent<Mallet>();

        events = new GameObject("GameEvents").AddComponent<GameEvents>();
        events.mallet = mallet;
        events.malletSprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "Mallet " + i }).ToArray();
        events.malletQuantity = 3;
        events.malletTime = 0.5f;
        events.timeToEvents = 20; // one mallet event before the 45 s draw check
        events.father = characters[0];
        events.mother = characters[2];
        events.asor = events.gameObject.AddComponent<AudioSource>();

        manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.ge = events;
        manager.stageZones = new[] { -3, 0, 3 }.SelectMany(x => new[] { Point("Zone", x, 3), Point("Zone", x, -3) }).ToList();
        manager.fornitures.Add(Prefab("Furniture", false, 1));
        manager.trap = trap;
        manager.pl1 = characters[0];
        manager.pl1Lawyer = characters[1];
        manager.pl2 = characters[2];
        manager.pl2Lawyer = characters[3];
        manager.player1Spawn = Point("Player1 spawn", -6, 1);
        manager.player1LawyerSpawn = Point("Abogado spawn", -6, -1);
        manager.player2Spawn = Point("Player2 spawn", 6, 1);
        manager.player2LawyerSpawn = Point("Abogado2 spawn", 6, -1);
        manager.canvasText = Part<Text>("Countdown");
        manager.finishText = Part<Text>("Finish");
        manager.finishGoodText = Part<Text>("Draw");
        canvases = new[] { "Title", "Story 1", "Story 2", "Story 3" }.Select(n => Part<Text>(n).gameObject)
            .Concat(new[] { manager.canvasText, manager.finishText, manager.finishGoodText }.Select(t => t.gameObject)).ToArray();
        manager.screen = canvases[0];
        manager.canvas1 = canvases[1];
        manager.canvas2 = canvases[2];
        manager.canvas3 = canvases[3];
        manager.prepareCanvas = canvases[4];
        manager.finishCanvas = canvases[5];
        manager.finishGoodCanvas = canvases[6];
        for (int i = 4; i < 7; i++)
        {
            canvases[i].SetActive(false);
        }
    }

    // A character of side 0 (the father's) or 1 (the mother's): its blows and shots reach the other side's layer only.
    private GameObject Character<T>(string name, string playerID, int side, KeyCode attackID, KeyCode shootID) where T : AttackDetection, new()
    {
        GameObject body = new GameObject(name) { tag = "Player", layer = 8 + side };
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<BoxCollider2D>();
        Animator animator = body.AddComponent<Animator>();
        Movement movement = body.AddComponent<Movement>();
        movement.movementSpeed = 3;
        movement.playerID = playerID;
        movement.Anim = animator;
        PlayerLife life = body.AddComponent<PlayerLife>();
        life.barraVida = Part<Image>(name + " life bar");
        life.anim = animator;
        life.aso = body.AddComponent<AudioSource>();
        life.MaxLife = 3;
        T attack = body.AddComponent<T>();
        attack.attackID = attackID;
        attack.shootID = shootID;
        attack.layer = 1 << (9 - side);
        Animation[] charges = Enumerable.Range(1, 3).Select(i => Part<Animation>(name + " charge " + i)).ToArray();
        foreach (Animation charge in charges)
        {
            charge.Play("BolaActive");
        }
        icons.Add(charges);
        Serialize(attack, "imageColdDownA", Part<Image>(name + " cool-down"));
        Serialize(attack, "iconsBulletsA", charges);
        GameObject sprite = new GameObject(name + " sprite");
        sprite.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        sprite.transform.SetParent(body.transform);
        return body;
    }

    // Unity's loader fills a private [SerializeField] field by its name.
    private static void Serialize(AttackDetection attack, string field, object value)
    {
        typeof(AttackDetection).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(attack, value);
    }

    private static GameObject Prefab(string name, bool trigger, float size)
    {
        GameObject prefab = new GameObject(name);
        prefab.SetActive(false);
        prefab.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        BoxCollider2D box = prefab.AddComponent<BoxCollider2D>();
        box.isTrigger = trigger;
        box.size = Vector2.one * size;
        return prefab;
    }

    private static Transform Point(string name, float x, float y)
    {
        Transform point = new GameObject(name).transform;
        point.position = new Vector3(x, y, 0);
        return point;
    }

    private static T Part<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }
}
