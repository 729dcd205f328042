/*
 * Keeps a 2D ball parked just above the paddle until the Fire input launches it, then aims each
 * paddle bounce by where the ball struck and plays a sound on paddle and brick contact. Each
 * frame, Update switches input off while GameManager's niveau object is active and checks whether
 * the ball has left the play area. Two coroutines started in Awake restart themselves every
 * second: one kicks a ball with zero vertical speed, the other parks the ball and restores lives
 * when no Brick-tagged objects remain. ballPlaying and readyToFire are shared: LateUpdate arms
 * firing while the ball is parked, and Fire disarms it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

public class BallScript : MonoBehaviour
{
    [Header("Object")]
    public Rigidbody2D ball;
    public Transform Player;

    [Header("Parametre ball")]
    public float ballSpeed = 0.2f;
    /// <summary>
    /// Launch direction: Fire scales it by ballSpeed, giving an impulse of (0.4, 0.8) with the
    /// defaults, and Reglage halves it to (1, 2).
    /// </summary>
    Vector2 ballVelocity = new Vector2(2, 4);
    /// <summary>
    /// Lowered each time the ball drops below the bottom edge; BalleVie destroys the ball once it
    /// reaches 0, and a cleared level sets it back to 3.
    /// </summary>
    public int vieBalle = 3;

    
    private bool ballPlaying = false;
    private bool readyToFire = false;
    public PlayerControls controls;
    private Vector2 saveBallVelocity;
    public float currentSpeed;
    public int totalBrick;
    public BrickManager levelN;

    void Awake()
    {
        controls = new PlayerControls();
        // Subscribed once here; the Player action map is then switched by OnEnable and OnDisable,
        // which Update and ChangementLevel also call directly.
        controls.Player.Fire.performed += ctx => HandleFirePressed(ctx);
        StartCoroutine(ChangementLevel());
        StartCoroutine(Reglage());
    }

    private void OnEnable()
    {
        controls.Player.Enable();
    }

    private void OnDisable()
    {
        controls.Player.Disable();
    }

    private void HandleFirePressed(InputAction.CallbackContext ctx)
    {
        if (readyToFire && ctx.performed)
        {
            Fire();
            Debug.Log("Fire");
        }
    }

    void Fire()
    {
        if (!readyToFire) return;

        ballPlaying = true;
        // Clearing velocity first means the impulse alone sets the launch speed.
        ball.velocity = Vector2.zero;
        ball.AddForce(ballVelocity * ballSpeed, ForceMode2D.Impulse);

        readyToFire = false;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            float width = collision.collider.bounds.size.x;
            // Offset of the ball from the paddle centre as a fraction of paddle width: 0.5 right
            // of centre on a 2-wide paddle gives 0.25, so the direction (1, 1) normalises to 45
            // degrees and leaves at speed 5.
            float x = (transform.position.x - collision.transform.position.x) / width;

            Vector2 direction = new Vector2(x * 4, 1);
            direction = direction.normalized;

            currentSpeed = 5;
            ball.velocity = direction * currentSpeed;
            AudioManager.Instance.PlaySound(AudioType.Paddle, AudioSourceType.Player);
        }
        if (collision.gameObject.CompareTag("Brick"))
        {
            AudioManager.Instance.PlaySound(AudioType.Ball, AudioSourceType.Voice);
        }
    }

    public void Update()
    {
        if(GameManager.Instance.niveau.gameObject.activeSelf)
        {
            // While niveau is shown the action map stays disabled, so Fire presses are ignored.
            OnDisable();
        }
        else
        {
            OnEnable();
        }
        ResetBall();
    }

    void LateUpdate()
    {
        // The ball is placed 0.5 above the paddle, so the 0.8 comparison does not match it
        // afterwards and the ball is re-pinned and re-armed on every late frame while not playing.
        if (!ballPlaying && ball.transform.position != Player.position + Vector3.up * 0.8f)
        {
            ball.transform.position = Player.position + Vector3.up * 0.5f;
            readyToFire = true;
        }
    }

    IEnumerator Reglage()
    {
        yield return new WaitForSeconds(1f); // Temps entre chaque fois
        // A ball moving with exactly zero vertical velocity gets an upward impulse of (1, 2).
        if (ball.velocity.y == 0)
        {
            ball.AddForce(ballVelocity / 2, ForceMode2D.Impulse);
        }
        StartCoroutine(Reglage());
    }

    private void ResetBall()
    {
        StartCoroutine(BalleVie());
        // Below -4.2 costs a life. Leaving past y 6 or x ±5.339535 only returns the ball to the
        // paddle. Once ballPlaying is false, LateUpdate moves the ball back, so a drop is counted
        // on the frame it is seen.
        if (transform.position.y < -4.2f)
        {
            ballPlaying = false;
            vieBalle--;
            GameManager.Instance.LoseLife();
        }
        else if (transform.position.y > 6f || transform.position.x < -5.339535f || transform.position.x > 5.339535f)
        {
            ballPlaying = false;
        }
    }
    IEnumerator ChangementLevel()
    {
        yield return new WaitForSeconds(1f);
        totalBrick = GameObject.FindGameObjectsWithTag("Brick").Length;
        // A lvlNumber of 0 is left to BrickManager, which calls GameWin there.
        if (totalBrick == 0 && levelN.lvlNumber != 0)
        {
            OnDisable();
            ballPlaying = false;
            ball.transform.position = Player.position + Vector3.up * 0.5f;
            // The same 1.5 s pause that BrickManager waits before spawning the next level.
            yield return new WaitForSeconds(1.5f);
            OnEnable();
            vieBalle = 3;
            GameManager.Instance.lives = 3;
            GameManager.Instance.VieInterface();
        }
        StartCoroutine(ChangementLevel());
    }

    IEnumerator BalleVie()
    {
        yield return new WaitForSeconds(1f);
        if (vieBalle == 0)
        {
            Destroy(gameObject);
        }
    }


}
