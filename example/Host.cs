// Does the engine's part: builds the scenes in code as the editor laid them out, and runs a frame a line of input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        Begin("Title");
        string line;
        // Each line of input drives one frame, and the frame's summary is printed. The loop ends
        // when Application.Quit sets Engine.quit or when input runs out.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Step(line));
        }
    }

    public static void Begin(string scene)
    {
        // Load calls build straight away, so it must be set first. Later scene changes requested
        // through SceneManager.LoadScene are built by the same Build.
        Engine.build = Build;
        Engine.Load(scene);
    }

    public static string Step(string keys)
    {
        foreach (var word in keys.Split(' '))
        {
            // Each space-separated word is a key held for this frame only, since Engine.Frame
            // clears the keys at its end. "fire" becomes the Fire1 button, "esc" becomes Esc, and
            // words such as "up" and "down" pass through unchanged.
            Input.keys.Add(word == "fire" ? "Fire1" : word == "esc" ? "Esc" : word);
        }
        Engine.Frame();
        // The summary follows scene order: the scene name, then " | name text" for each Text, " |
        // name x,y" for each sprite with "flipped" and every true Animator bool, and " | music
        // clip" for a playing source. A typical line is "SampleScene | Player 0.00,-0.60 | Score 0
        // | HP 5 | HiScore 10000".
        var line = Engine.sceneName;
        foreach (var g in Engine.scene)
        {
            if (g.GetComponent<Text>() is Text text)
            {
                line += $" | {g.name} {text.text}";
            }
            if (g.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
            {
                var p = g.transform.position;
                // Invariant formatting keeps the decimal point a dot whatever the machine's
                // culture.
                line += FormattableString.Invariant($" | {g.name} {p.x:0.00},{p.y:0.00}") + (sprite.flipX ? " flipped" : "");
                // Objects without an Animator add nothing.
                line += string.Concat(g.GetComponent<Animator>()?.bools.Where(b => b.Value).Select(b => " " + b.Key) ?? []);
            }
            if (g.GetComponent<AudioSource>() is AudioSource music && music.isPlaying)
            {
                line += " | music " + music.clip.name;
            }
        }
        return line;
    }

    static void Build(string scene)
    {
        // Every scene but SampleScene is a single object carrying one script. "Title" gets
        // TittleController, and any other name, such as "GameOver", gets ReturnTitle.
        if (scene != "SampleScene")
        {
            new GameObject(scene).Add(scene == "Title" ? typeof(TittleController) : typeof(ReturnTitle));
            return;
        }
        var point = new GameObject("MovePoint");
        var player = new GameObject("Player");
        point.transform.position = player.transform.position = new Vector3(0, -0.6f, 0);
        player.AddComponent<SpriteRenderer>();
        var anima = player.AddComponent<Animator>();
        var movement = player.AddComponent<PlayerMovement>();
        movement.speed = 5;
        movement.movePoint = point.transform;
        // 1 << 8 is 256. OverlapCircle tests bit layer of this mask, so only the two walls on
        // layer 8 are found.
        movement.detectCollision = 1 << 8;
        movement.txtScore = new GameObject("Score").AddComponent<Text>();
        movement.txtHP = new GameObject("HP").AddComponent<Text>();
        movement.txtHiScore = new GameObject("HiScore").AddComponent<Text>();
        foreach (var y in new[] { 2.4f, -2.6f })
        {
            new GameObject("Wall") { layer = 8 }.AddComponent<Collider2D>().transform.position = new Vector3(0, y, 0);
        }
        var bgm = new GameObject("BGM");
        var music = bgm.AddComponent<BGMController>();
        music.bgm = bgm.AddComponent<AudioSource>();
        // Lengths are in seconds, and each frame is 0.02 s, so the 4 s intro lasts 200 frames.
        music.intro = Clip("intro", 4);
        music.loop = Clip("loop", 16);
        music.outro = Clip("outro", 4);
        var shots = player.AddComponent<ShotSpawn>();
        shots.delayTime = 0.5f;
        shots.bgm = music.bgm;
        shots.shotSFX = Clip("shot", 0.5f);
        shots.anima = anima;
        // The prefab flag keeps the object out of Engine.scene, so it is never updated or printed.
        // Only its Instantiate copies join the scene.
        shots.shotPrefab = new GameObject("Shot", true);
        shots.shotPrefab.AddComponent<SpriteRenderer>();
        shots.shotPrefab.AddComponent<moveShot>().speed = -10;
        // As a child, the tagged collider is copied along with each shot and removed when the shot
        // is destroyed.
        new GameObject("Tip", true) { tag = "Tiro" }.AddComponent<Collider2D>().transform.parent = shots.shotPrefab.transform;
        var spawner = new GameObject("Spawner").AddComponent<SpawnController>();
        spawner.spawnRate = 2;
        // The arguments are damage, then speed.
        spawner.studentPrefab = new[] { Student("Student1", 1, 2), Student("Student2", 2, 3) };
    }

    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    static GameObject Student(string name, int damage, float speed)
    {
        // The object stays out of the scene until the spawner copies it.
        var student = new GameObject(name, true);
        student.AddComponent<SpriteRenderer>();
        var anima = student.AddComponent<Animator>();
        student.AddComponent<Collider2D>();
        var move = student.AddComponent<moveStudent>();
        move.damage = damage;
        move.speed = speed;
        move.speedReverse = 8;
        move.invulnerabilityTime = 1;
        move.anima = anima;
        return student;
    }
}
