/*
 * Drives the scene that ChargerScene builds, one Engine.Frame of 0.02 s at a time, and checks the
 * game through console text, component fields and tag searches. The constructor empties the static
 * scene, captures the console and reloads, so each test starts from a fresh scene and sees only
 * its own output.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// Une seule classe : la scène est statique.
public class JeuTests
{
    readonly StringWriter console = new StringWriter();
    readonly BallScript balle;

    public JeuTests()
    {
        Engine.Reset();
        Console.SetOut(console);
        balle = Hote.ChargerScene();
    }

    void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Frame();
    }

    // Après la bannière "Niveau 1"
    void Lancer()
    {
        // 80 frames are 1.6 s of Engine time, just past the 1.5 s banner of AfficherNiveau.
        Frames(80);
        InputAction.Press("<Keyboard>/space");
    }

    string Sortie => console.ToString();

    Vector3 SurRaquette => balle.Player.position + Vector3.up * 0.5f;

    [Fact]
    public void FireLanceLaBalleMaisPasPendantLaBanniere()
    {
        // 10 frames are 0.2 s, still within the banner, so this press must not fire.
        Frames(10);
        InputAction.Press("<Keyboard>/space");
        Assert.DoesNotContain("Fire", Sortie);
        Lancer();
        Assert.Equal(new Vector2(2, 4) * 0.2f, balle.ball.velocity);
        Frames(10);
        Assert.True(balle.transform.position.y > SurRaquette.y);
    }

    [Fact]
    public void LaRaquetteRenvoieSelonLePointDImpact()
    {
        Lancer();
        // 0.375 is half the paddle's 0.75 half-width. Falling 0.1 per frame from 0.55, the ball is
        // 0.25 above on the third frame, inside the 0.3 combined half-heights, and must then leave
        // at 45° with speed 5.
        balle.transform.position = balle.Player.position + new Vector3(0.375f, 0.55f);
        balle.ball.velocity = new Vector2(0, -5);
        Frames(3);
        Assert.Equal(new Vector2(1, 1).normalized * 5, balle.ball.velocity);
        Assert.Contains("Player plays Paddle", Sortie);
    }

    [Fact]
    public void UneBriquePerdUneVieParCoupPuisDonneSesPoints()
    {
        Lancer();
        GameObject brique = GameObject.FindGameObjectsWithTag("Brick").First(b => b.GetComponent<BrickVie>().nVie == 2);
        // Moves the root that carries the body to the origin; the ball starts 0.6 below and rises
        // 0.1 per frame until it is within the 0.4 combined half-heights.
        brique.transform.parent.position = Vector3.zero;
        balle.transform.position = new Vector3(0, -0.6f);
        balle.ball.velocity = new Vector2(0, 5);
        Frames(5);
        Assert.Equal(1, brique.GetComponent<BrickVie>().nVie);
        Assert.Contains("Voice plays Ball", Sortie);
        Frames(70);
        // 20 is Jaune's points in ChargerScene, and 39 is one brick fewer than the 40 that level 3
        // lays out.
        Assert.Contains("Score: 20", Sortie);
        Assert.Contains("Game plays Brick", Sortie);
        Assert.Equal(39, GameObject.FindGameObjectsWithTag("Brick").Length);
    }

    [Fact]
    public void BallePerdueEnBasSortieSurLeCoteDetruiteALaTroisieme()
    {
        Lancer();
        // x = 6 lies 0.5 from the right wall's centre, beyond their 0.45 combined half-widths, so
        // no bounce comes first.
        balle.transform.position = new Vector3(6, 0);
        Frames(1);
        Assert.Equal(SurRaquette, balle.transform.position);
        Assert.Equal("3", GameManager.Instance.vieText.text);
        balle.transform.position = new Vector3(0, -4.5f);
        Frames(1);
        Assert.Equal(SurRaquette, balle.transform.position);
        Assert.Equal("2", GameManager.Instance.vieText.text);
        // These are the second and third losses; after them, moving the paddle must no longer
        // carry the ball above it.
        for (int i = 0; i < 2; i++)
        {
            balle.transform.position = new Vector3(0, -4.5f);
            Frames(1);
        }
        Frames(60);
        balle.Player.position = new Vector3(1, -3.5f);
        Frames(1);
        Assert.NotEqual(SurRaquette, balle.transform.position);
    }

    [Fact]
    public void UneBalleSansVitesseVerticaleEstRelancee()
    {
        Lancer();
        // With no vertical part, the ball would only cross between the side walls; 50 frames later
        // the velocity must be (4, 2).
        balle.ball.velocity = new Vector2(3, 0);
        Frames(50);
        Assert.Equal(new Vector2(4, 2), balle.ball.velocity);
    }

    [Theory]
    [InlineData(3, "Jaune16 Orange8 Verte16")]
    [InlineData(2, "Jaune8 Orange16 Rouge16")]
    [InlineData(1, "Invincible18 Rouge14 Violette18")]
    public void DispositionDesNiveaux(int lvlNumber, string attendu)
    {
        balle.levelN.lvlNumber = lvlNumber;
        Frames(1);
        GameObject[] invincibles = GameObject.FindGameObjectsWithTag("Invincible");
        // Groups by the root's name, since Brique puts the tag on the child body; sorting the keys
        // fixes the string order.
        var types = GameObject.FindGameObjectsWithTag("Brick").Concat(invincibles).GroupBy(b => b.transform.parent.gameObject.name);
        Assert.Equal(attendu, string.Join(" ", types.OrderBy(t => t.Key).Select(t => t.Key + t.Count())));
        Assert.All(invincibles, b => Assert.Null(b.GetComponent<BrickVie>()));
    }

    [Fact]
    public void UneConfigSansTypeNePoseAucuneBrique()
    {
        balle.levelN.brickConfig.brickTypes.Clear();
        Frames(1);
        Assert.Contains("Warning: No brick types available in BrickConfig", Sortie);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Brick"));
    }

    [Fact]
    public void NiveauSuivantPuisVictoireQuiReste()
    {
        Frames(1);
        balle.transform.position = new Vector3(0, -4.5f);
        // Destroying every Brick root ends a level. After 1.4 s the next banner is not yet shown;
        // after 2.8 s it reads "Niveau n", or "Gagné !" for n = 4.
        for (int n = 2; n <= 4; n++)
        {
            foreach (GameObject b in GameObject.FindGameObjectsWithTag("Brick")) UnityEngine.Object.Destroy(b.transform.parent.gameObject);
            Frames(70);
            Assert.DoesNotContain("Niveau " + n, Sortie);
            Frames(70);
            Assert.Equal(n < 4 ? "Niveau " + n : "Gagné !", GameManager.Instance.niveau.text);
            Assert.Equal("3", GameManager.Instance.vieText.text);
            Frames(30);
        }
        // 200 more frames are 4 s, well past a level banner's 1.5 s, and the win text must still
        // be active.
        Frames(200);
        Assert.Equal("Gagné !", GameManager.Instance.niveau.text);
        Assert.True(GameManager.Instance.niveau.gameObject.activeSelf);
    }

    [Fact]
    public void PrefabDebugTestInstancieUneCopieALOrigine()
    {
        GameObject modele = new GameObject("Modèle", true);
        // The model stays out of the scene at (2, 2), which Copy alone would keep, yet the log
        // must show Vector3.zero.
        modele.transform.position = new Vector3(2, 2);
        modele.AddComponent<SpriteRenderer>();
        new GameObject("Test").AddComponent<PrefabDebugTest>().prefab = modele;
        Frames(1);
        Assert.Contains("Renderer actif : True, Couleur : ", Sortie);
        Assert.Contains($"Position de l'objet : {Vector3.zero}", Sortie);
        new GameObject("Test").AddComponent<PrefabDebugTest>().prefab = new GameObject("Vide", true);
        Frames(1);
        Assert.Contains("Warning: Pas de SpriteRenderer trouvé !", Sortie);
    }
}
