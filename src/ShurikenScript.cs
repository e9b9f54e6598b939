/*
 * Drives a regular thrown star that either sticks where it hits or, when canComeBack is set, flies
 * back to the player. OnTriggerEnter2D spawns hit effects and reports head or body score to
 * GamePlayController. Collision freezes the star, sets isCollision and moves the star to the
 * Default layer. For a returning star, Start aims at the active boss or enemy, DistanceTargetIns
 * watches the flight out, and FindTarget turns the star toward the player and destroys it after
 * the outbound flight time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShurikenScript : MonoBehaviour
{
    public string nameShuriken;
    public Sprite distanceArrow;
    public int damage;
    public int bullet;
    public int howToThrow;
    public float velocity;
    public float speedScroll;
    public int indexSound;

    /// <summary>
    /// Start forces this false for stars on the Enemy layer.
    /// </summary>
    public bool canComeBack;
    [SerializeField] GameObject colEffBody;
    [SerializeField] GameObject colEffHead;
    [SerializeField] GameObject forceEff;
    private Rigidbody2D myBody;
    private Animator anim;

    private bool isCollision;
    /// <summary>
    /// Filled by DataStartReadyComeBack, then replaced by the player's position in
    /// DistanceTargetIns and FindTarget.
    /// </summary>
    [SerializeField] Vector3 posTarget;

    /// <summary>
    /// These strings serve both as tag names and as layer names.
    /// </summary>
    private const string PLAYER = "Player";
    private const string ENEMY = "Enemy";

    void Awake()
    {
        myBody = GetComponent<Rigidbody2D>(); 
        anim = GetComponent<Animator>();

        colEffHead = WeaponManager.instance.colEffs[0];
        colEffBody = WeaponManager.instance.colEffs[1];
        forceEff = WeaponManager.instance.colEffs[2];
    }

    void Start()
    {
        if (gameObject.tag != "Untagged")
        {
            SoundManager.instance.ClipSuriken(indexSound);
        }

        if (gameObject.layer == LayerMask.NameToLayer(ENEMY))
        {
            canComeBack = false;
        }

        // The return path starts only for stars that can come back and carry the Shuriken tag.
        if (canComeBack && gameObject.tag =="Shuriken")
        {
            DataStartReadyComeBack();
            StartCoroutine(DistanceTargetIns());
        }
    }

    private void DataStartReadyComeBack()
    {
        if (gameObject.layer == LayerMask.NameToLayer(PLAYER))
        {
            posTarget = PosTarget(ENEMY);
        }
        else if (gameObject.layer == LayerMask.NameToLayer(ENEMY))
        {
            posTarget = PosTarget(PLAYER);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.gameObject.tag)
        {
            case (PLAYER):
                // Parenting to the struck collider makes the stopped star move with the part it
                // hit.
                transform.SetParent(collision.gameObject.transform);
                Collision();
                EffectCollision();
                if (collision.gameObject.name == "Head")
                {
                    Instantiate(colEffHead, transform.position, Quaternion.identity);
                }
                else
                {
                    Instantiate(colEffBody, transform.position, Quaternion.identity);
                }


                break;
            case (ENEMY):
                // A returning star never calls Collision on an enemy, so isCollision stays false
                // and the star scores again on each enemy contact. A non-returning star stops,
                // sticks to the enemy and is destroyed 2 s later. Head hits score Level * 2 with
                // the flag true, and body hits score Level with the flag false.
                if (!isCollision)
                {
                    EffectCollision();
                    if (!canComeBack)
                    {
                        Collision();
                        transform.SetParent(collision.gameObject.transform);
                        Destroy(gameObject, 2f);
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

                }
                break;
            case ("Ground"):
                transform.SetParent(collision.gameObject.transform);
                Collision();
                break;
            default:
                break;
        }
    }

    public void Collision()
    {
        isCollision = true;

        anim.speed = 0;

        myBody.velocity = Vector2.zero;
        // As a kinematic body it ignores gravity and forces, so it stays where it stopped. It also
        // leaves the Player or Enemy layer it was thrown on.
        myBody.isKinematic = true;

        gameObject.layer = LayerMask.NameToLayer("Default");
    }

    private void EffectCollision()
    {
        Instantiate(forceEff, transform.position, Quaternion.identity);
    }
    private Vector2 VectorVelocity(Vector3 posTarget)
    {
        // Gives the unit vector from the target to this star. Normalize leaves a zero vector when
        // the two points coincide.
        Vector2 val = new Vector2(transform.position.x - posTarget.x, transform.position.y - posTarget.y);
        val.Normalize();
        return val;
    }
    private Vector3 PosTarget(string nameTarget)
    {
        // The boss takes priority over the enemy. The result stays Vector3.zero when neither is
        // active, or for any other name.
        Vector3 posTarget = Vector3.zero;
        switch (nameTarget)
        {
            case (PLAYER):
                posTarget = GamePlayController.instance.player.transform.position;
                break;
            case (ENEMY):
                GameObject bossActive = GamePlayController.instance.bossActive;
                GameObject enemyActive = GamePlayController.instance.enemyActive;
                if (bossActive!=null)
                {
                    posTarget = bossActive.transform.position;
                }
                else if (enemyActive!=null)
                {
                    posTarget = enemyActive.transform.position;
                }
                break;
            default:
                break;
        }
        return posTarget;
    }
    private float DistanceTarget(Vector2 posStart, Vector2 posEnd)
    {
        // Returns the squared distance, which is enough here because both sides of the comparison
        // are squared: (0, 0) to (3, 4) gives 25.
        float distance = (posStart - posEnd).sqrMagnitude;
        return distance;
    }
    IEnumerator DistanceTargetIns()
    {
        // The star turns once its squared distance to the player reaches its starting squared
        // distance to the opponent. The time accumulated until then becomes the length of the
        // flight back.
        float distanceStart = DistanceTarget(transform.position, posTarget);
        posTarget = PosTarget(PLAYER);
        float timeRun = 0;
        while (true)
        {
            float distance = DistanceTarget(transform.position, posTarget);

            timeRun += Time.deltaTime;
            if (distance >= distanceStart)
            {
                StartCoroutine(FindTarget(PLAYER, timeRun));
                break;
            }
            yield return null;
        }
        yield break;
    }
    IEnumerator FindTarget(string nameTarget, float timeDestroy)
    {
        posTarget = PosTarget(nameTarget);
        // The vector points away from the player and is negated below, so the star heads to the
        // player at speed velocity: a star at (4, 0), a player at (0, 0) and velocity 10 give
        // (-10, 0). The direction is taken before the pause.
        Vector2 vectorVelocity = VectorVelocity(posTarget) * velocity;
        yield return new WaitForSeconds(0.05f);
        myBody.velocity = Vector2.zero;

        // Without an active boss, the star drops to the Default layer before flying back.
        if (GamePlayController.instance.bossActive == null)
        {
            this.gameObject.layer = LayerMask.NameToLayer("Default");
        }
        yield return new WaitForSeconds(0.1f);

        myBody.velocity = -vectorVelocity;
        yield return new WaitForSeconds(timeDestroy);
        Destroy(this.gameObject);
    }
}
