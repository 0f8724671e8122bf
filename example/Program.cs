using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Plays the game from typed lines: "<seconds> [KEY ...] [AXIS=VALUE ...]", then prints what the screen shows.
GameScene scene = new GameScene(1);
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    KeyCode[] keys = words.Skip(1).Where(w => !w.Contains('=')).Select(Enum.Parse<KeyCode>).ToArray();
    string[][] axes = words.Skip(1).Where(w => w.Contains('=')).Select(w => w.Split('=')).ToArray();
    foreach (KeyCode key in keys)
    {
        Input.SetKey(key, true);
    }
    foreach (string[] axis in axes)
    {
        Input.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
    }
    Host.Play(float.Parse(words[0], CultureInfo.InvariantCulture));
    foreach (KeyCode key in keys)
    {
        Input.SetKey(key, false);
    }
    foreach (string[] axis in axes)
    {
        Input.SetAxis(axis[0], 0);
    }

    Console.WriteLine(FormattableString.Invariant($"time {Time.time:0.00}"));
    foreach (GameObject canvas in scene.canvases.Where(c => c.activeSelf))
    {
        Console.WriteLine($"  {canvas.name} {canvas.GetComponent<Text>().text}");
    }
    for (int i = 0; i < scene.characters.Length; i++)
    {
        PlayerLife life = scene.characters[i].GetComponent<PlayerLife>();
        int charges = scene.icons[i].Count(icon => icon.IsPlaying("BolaActive"));
        float coolDown = scene.characters[i].GetComponent<AttackDetection>().PercentageCoolDown;
        Console.WriteLine(FormattableString.Invariant(
            $"  {scene.characters[i].name,-8} at {(Vector2)life.transform.position} life {life.Life}/{life.MaxLife}{(life.isDead ? " dead" : "")} charges {charges} cool-down {coolDown:0.00}"));
    }
    int furniture = Object.FindObjectsOfType<GameObject>().Count(o => o.name == "Furniture(Clone)");
    Console.WriteLine($"  traps {Object.FindObjectsOfType<GameTraps>().Length} furniture {furniture} mallets {Object.FindObjectsOfType<Mallet>().Length} projectiles {Object.FindObjectsOfType<Projectil>().Length}");
}
