/*
 * Drives a large thrown star that flies out, halts briefly on its first hit and then flies back
 * along its launch line. Start records the launch position and velocity and starts the Collision
 * coroutine. OnTriggerEnter2D sets the shared isCollision flag, spawns hit effects and reports
 * score to GamePlayController. FixedUpdate marks the star collected once it is back past its
 * start. A star on the Enemy layer is then destroyed there, while one on the Player layer resumes
 * the player through CollisionEnemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BigShurikenScript : MonoBehaviour
{
    public string nameShuriken;
    public Sprite distanceArrow;
    public int damage;
    public int bullet;
    public int howToThrow;
    public float velocity;
    public float speedScroll;
    public int indexSound;
    private Rigidbody2D myBody;
    private Animator anim;
    private Vector3 posStart;
    private Vector2 velocityStart;
    [SerializeField] GameObject colEffBody;
    [SerializeField] GameObject colEffHead;
    [SerializeField] GameObject forceEff;
    [SerializeField] GameObject buffEff;
    private bool isCollectedShuriken;
    private bool isCollision;

    void Awake()
    {
        myBody = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();

        // Effect prefabs come from WeaponManager.colEffs by index (0 head, 1 body, 2 force, 3
        // buff) and replace any inspector values, so WeaponManager.instance must exist before this
        // Awake and hold at least four entries.
        colEffHead = WeaponManager.instance.colEffs[0];
        colEffBody = WeaponManager.instance.colEffs[1];
        forceEff = WeaponManager.instance.colEffs[2];
        buffEff = WeaponManager.instance.colEffs[3];
    }

    void Start()
    {
        posStart = transform.position;
        // Launch velocity is read once here, so the thrower must set it before Start. If it is
        // zero, the dot product in FixedUpdate is always 0 and the star counts as back on the
        // first step after a hit.
        velocityStart = myBody.velocity;
        anim.speed = 4;

        if (gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            StartCoroutine(CollisionEnemy());
        }
        StartCoroutine(Collision());
        SoundManager.instance.ClipSuriken(indexSound);
    }

    void FixedUpdate()
    {
        // The star is back once it has reached or passed its start along the launch line, as
        // physics steps seldom land on it exactly. The return path only counts once a hit has
        // happened, so the spawn frame does not trigger it, and it counts once.
        if(isCollision && !isCollectedShuriken && Vector2.Dot(transform.position - posStart, velocityStart) <= 0)
        {
            isCollectedShuriken = true;
            Instantiate(buffEff,transform.position,buffEff.transform.rotation);
            if (gameObject.layer == LayerMask.NameToLayer("Enemy"))
            {
                Destroy(gameObject);
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.gameObject.tag)
        {
            // Player contacts have no guard, so every contact spawns the force and hit effects
            // again.
            case ("Player"):
                isCollision = true;
                EffectCollision();
                if (collision.gameObject.name=="Head")
                {
                    Instantiate(colEffHead,transform.position,Quaternion.identity);
                    Debug.Log("Head");
                }
                else
                {
                    Instantiate(colEffBody,transform.position,Quaternion.identity);
                    Debug.Log("Body");
                }
                break;
            case ("Enemy"):
                // Only the first enemy hit spawns the force effect and calls ReadyTeleport, but
                // head or body effects and score apply on every enemy contact. A head hit scores
                // Level * 2 (Level 3 gives 6) with the flag true, and a body hit scores Level with
                // the flag false.
                if (!isCollision)
                {
                    isCollision = true;
                    EffectCollision();
                    GamePlayController.instance.ReadyTeleport();
                }

                if (collision.gameObject.name == "Head")
                {
                    Instantiate(colEffHead, transform.position, Quaternion.identity);
                    if (GamePlayController.instance != null)
                    {
                        GamePlayController.instance.ColHeadBoss(collision.gameObject.transform.position);

                        int newScore = (GameManager.instance.Level * 2);
                        GamePlayController.instance.SetScore(newScore, true);
                        GamePlayController.instance.HeadShot();
                    }
                }
                else
                {
                    Instantiate(colEffBody, transform.position, Quaternion.identity);
                    if (GamePlayController.instance != null)
                    {
                        GamePlayController.instance.ColBodyBoss(collision.gameObject.transform.position);

                        GamePlayController.instance.SetScore(GameManager.instance.Level, false);
                    }
                }
                break;
            case ("Ground"):
                // Ground only halts a star that is still moving upward, and it freezes both motion
                // and spin.
                if (myBody.velocity.y > 0)
                {
                    myBody.velocity = Vector2.zero;
                    anim.speed = 0;
                }
                break;
            default:
                break;
        }
    }
    IEnumerator Collision()
    {
        // Keeps the reverse of the launch velocity, not the current one, so a launch of (10, 2)
        // returns at (-10, -2). After the hit the star coasts 0.13 s, halts 0.15 s, plays clip 7
        // and flies back spinning.
        yield return new WaitUntil(() => isCollision);
        Vector2 velocity = -velocityStart;

        yield return new WaitForSeconds(0.13f);
        myBody.velocity = Vector2.zero;
        yield return new WaitForSeconds(0.15f);
        SoundManager.instance.ClipSuriken(7);

        myBody.velocity = velocity;
        anim.speed = 4;
    }

    void EffectCollision()
    {
        Instantiate(forceEff,transform.position,Quaternion.identity);
    }

    IEnumerator CollisionEnemy()
    {
        Debug.Log("Ready");
        yield return new WaitUntil(() => isCollectedShuriken);
        Debug.Log("done");
        // ContinuePlay runs on PlayerScript's instance, so destroying this object a frame later
        // does not stop it.
        StartCoroutine(PlayerScript.instance.ContinuePlay());
        yield return null;
        Destroy(this.gameObject);
    }
}
