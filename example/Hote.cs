// L'hôte : la part de Unity. Construit la scène en code, comme Unity la chargerait, puis fait tourner la boucle en temps réel.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

public static class Hote
{
    public static BallScript ChargerScene()
    {
        // Each AddComponent on an object already in the scene sends Awake at once, so Instance is
        // set here; the texts assigned below are first read by Start, which the first Engine.Frame
        // sends.
        GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        // Object names reach the console because the text setter logs "name: value"; the tests
        // look for "Score: 20".
        gameManager.niveau = new GameObject("Bannière").AddComponent<TextMeshProUGUI>();
        gameManager.scoreText = new GameObject("Score").AddComponent<TextMeshProUGUI>();
        gameManager.vieText = new GameObject("Vies").AddComponent<TextMeshProUGUI>();

        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        // Built in enum declaration order, so (int)source and (int)type index the matching
        // element, and logs read like "Player plays Paddle".
        audio.sources = Enum.GetNames<AudioSourceType>().Select(n => new GameObject(n).AddComponent<AudioSource>()).ToArray();
        audio.clips = Enum.GetNames<AudioType>().Select(n => new AudioClip { name = n }).ToArray();

        GameObject raquette = new GameObject("Raquette") { tag = "Player" };
        raquette.transform.position = new Vector3(0, -3.5f);
        raquette.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 0.3f);

        GameObject balle = new GameObject("Balle");
        // Half a unit above the paddle, which is more than the 0.3 of their combined half-heights,
        // so the two start apart.
        balle.transform.position = new Vector3(0, -3f);
        balle.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        BallScript ballScript = balle.AddComponent<BallScript>();
        // This is the scene's only Rigidbody2D, so Physics moves the ball alone; the walls, paddle
        // and bricks are fixed boxes.
        ballScript.ball = balle.AddComponent<Rigidbody2D>();
        ballScript.Player = raquette.transform;

        // There is no bottom wall; the inner faces sit at x = ±5.2 and y = 5.2, and 11.6 = 2 × 5.5
        // + 0.6 spans both side walls.
        foreach ((float x, float y, float largeur, float hauteur) in new[] { (-5.5f, 0f, 0.6f, 12f), (5.5f, 0f, 0.6f, 12f), (0f, 5.5f, 11.6f, 0.6f) })
        {
            GameObject mur = new GameObject("Mur");
            mur.transform.position = new Vector3(x, y);
            mur.AddComponent<BoxCollider2D>().size = new Vector2(largeur, hauteur);
        }

        BrickConfig config = new BrickConfig { brickTypes = new List<BrickConfig.BrickType>() };
        string[] noms = { "Verte", "Jaune", "Orange", "Rouge", "Violette", "Invincible" };
        Color[] couleurs = { new(0, 1, 0), new(1, 1, 0), new(1, 0.5f, 0), new(1, 0, 0), new(0.6f, 0, 1), new(0.5f, 0.5f, 0.5f) };
        GameObject brique = Brique("Brick"), invincible = Brique("Invincible");
        for (int i = 0; i < noms.Length; i++)
        {
            // For i = 1, Jaune is worth 20 points with 2 lives; only i = 5 takes the Invincible
            // prefab.
            config.brickTypes.Add(new BrickConfig.BrickType { name = noms[i], points = 10 * (i + 1), color = couleurs[i], vie = i + 1, prefab = i == 5 ? invincible : brique });
        }

        BrickManager brickManager = new GameObject("BrickManager").AddComponent<BrickManager>();
        brickManager.brickConfig = config;
        brickManager.lignes = 5;
        brickManager.colonnes = 8;
        // -3.85 and 3.85 are seven spacings of 1.1 apart, the span of eight columns.
        brickManager.startPositionX = -3.85f;
        brickManager.spacing = 1.1f;
        ballScript.levelN = brickManager;
        return ballScript;
    }

    // Le prefab d'une brique : une racine et un enfant qui porte le tag (BrickVie détruit son parent).
    static GameObject Brique(string tag)
    {
        GameObject racine = new GameObject("Brique", true);
        GameObject corps = new GameObject("Corps", true) { tag = tag };
        // The parent setter lists the body among the root's children, which Object.Copy walks when
        // Instantiate copies the prefab.
        corps.transform.parent = racine.transform;
        corps.AddComponent<SpriteRenderer>();
        corps.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.5f);
        corps.AddComponent<BrickVie>();
        return racine;
    }

    static void Main()
    {
        ChargerScene();
        while (true)
        {
            // Drains every buffered key before each frame; space goes through InputAction.Press,
            // as in the tests.
            while (Console.KeyAvailable)
            {
                ConsoleKey touche = Console.ReadKey(true).Key;
                if (touche == ConsoleKey.Escape) return;
                if (touche == ConsoleKey.Spacebar) InputAction.Press("<Keyboard>/space");
            }
            Engine.Frame();
            // Sleeping 20 ms matches the 0.02 that each Frame adds to Engine.time.
            Thread.Sleep(20);
        }
    }
}
