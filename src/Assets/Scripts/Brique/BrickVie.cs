using UnityEngine;
using DG.Tweening;

public class BrickVie : MonoBehaviour
{
    public int nVie;
    public int score;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The score is awarded and the parent object destroyed only when nVie is exactly zero.
        if (nVie == 0)
        {
            GameManager.Instance.AddScore(score);
            gameObject.GetComponent<SpriteRenderer>().DOFade(1f, 1f);
            Destroy(gameObject.transform.parent.gameObject);
            AudioManager.Instance.PlaySound(AudioType.Brick, AudioSourceType.Game);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Every collision counts as a hit, whatever the brick collided with.
        nVie--;
        transform.DOPunchRotation(new Vector3(0, 0, 3), 0.75f, 10, 1);
    }
}
