/*
 * Keeps lives and score and mirrors them in three UI texts; other scripts reach it through the
 * static Instance set in Awake. A level change shows the banner for 1.5 seconds through a
 * coroutine, while GameWin leaves it shown.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    [Header("Interface")]
    public TextMeshProUGUI niveau;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI vieText;

    [Header("Partie")]
    public int lives = 3;
    public int score;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // AddScore(0) only writes the current score, so both texts show from the first frame.
        AddScore(0);
        VieInterface();
    }

    public void AddScore(int points)
    {
        score += points;
        scoreText.text = score.ToString();
    }

    public void LoseLife()
    {
        lives--;
        VieInterface();
    }

    public void VieInterface()
    {
        vieText.text = lives.ToString();
    }

    // lvlNumber compte à rebours : 3 est le niveau 1
    public void ChangementNiveau(int lvlNumber)
    {
        StartCoroutine(AfficherNiveau(4 - lvlNumber));
    }

    IEnumerator AfficherNiveau(int numero)
    {
        niveau.text = "Niveau " + numero;
        niveau.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        niveau.gameObject.SetActive(false);
    }

    public void GameWin()
    {
        niveau.text = "Gagné !";
        niveau.gameObject.SetActive(true);
    }
}
