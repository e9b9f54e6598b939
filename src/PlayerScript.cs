/*
 * Drives the player ninja through a throw-and-teleport cycle. The first throw input starts the
 * game and a ContinuePlay coroutine that waits on isTeleport. Each throw pattern sets isTeleport
 * when it finishes, after which Teleport moves the player onto ground found by GamePlayController.
 * Half a second later CancelMovement turns the player to face a side, reactivates the spawner and
 * sets isShotShuriken so the next throw is accepted. SelectWeapon and SelectCharacter copy the
 * current weapon and character data from their managers into the animators, the throw speed and a
 * child shuriken icon. A Shuriken-tagged trigger runs the death sequence, while revival, demo and
 * win are public coroutines that other code starts through the static instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; later instances leave it unchanged.
    /// </summary>
    public static PlayerScript instance;
    public GameObject shurikenIcon;
    public ShurikenScript shurikenScript;
    public GameObject smoke;
    public GameObject spawner;
    public Transform pos;
    public float speed;
    /// <summary>
    /// Throw pattern copied from the weapon in SelectWeapon: 1 is a single shot, 2 and 5 are timed
    /// lines, 3 and 4 are simultaneous spreads.
    /// </summary>
    public int howToThrow;
    /// <summary>
    /// Landing point from GamePlayController.FindGround. Teleport and PlayerRevival each add one to
    /// its y before moving there, so the stored value rises by one on every use.
    /// </summary>
    [SerializeField] private Vector3 transformGround;
    private Rigidbody2D myBody;
    private Rigidbody2D rbShurikenIcon;
    private Collider2D colShurikenIcon;
    private Animator animShurikenIcon;
    /// <summary>
    /// Filled in Awake from GetComponentsInChildren in hierarchy order. Index 0 plays the character
    /// animations and index 1 takes the weapon's speedScroll.
    /// </summary>
    [SerializeField] private Animator[] anim;
    private Ninja ninja;
    private Shuriken shuriken;
    /// <summary>
    /// Gate for ShotShuriken: CancelMovement sets it after each landing, and a throw clears it when
    /// it starts.
    /// </summary>
    [SerializeField] bool isShotShuriken;
    bool directionArrowTop;
    [SerializeField] EnemyScript enemyScript;
    /// <summary>
    /// Taken from the active boss only while still null, so the first boss found stays in use.
    /// </summary>
    [SerializeField] BossScript bossScript;
    /// <summary>
    /// ContinuePlay waits until this is true. Starting true lets the first teleport run at once,
    /// and each throw pattern sets it again when it finishes.
    /// </summary>
    [SerializeField] bool isTeleport = true;
    public bool DirectionArrowTop
    {
        get { return directionArrowTop; }
        set { directionArrowTop = value; }
    }

        private void Awake()
        {
        if (instance == null)
        {
            instance = this;
        }
            // The Animator array and the body are cached here so that Start's SelectCharacter and
            // SelectWeapon can use them.
            anim = GetComponentsInChildren<Animator>();
            myBody = GetComponent<Rigidbody2D>();
        }
    void Start()
    {
        SelectCharacter();
        SelectWeapon();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            ShotShuriken();
        }
        if(Input.GetKeyDown(KeyCode.Q))
        {
            GamePlayController.instance.SetCoin(1000);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch(collision.gameObject.tag)
        {
            // Any Shuriken-tagged trigger starts the death sequence, and thrown clones carry that
            // tag too.
            case "Shuriken":
                StartCoroutine(PlayerDied());
                break;
        }
    }
    /// <summary>
    /// Copies the weapon's sound, aim arrow sprite, throw pattern, velocity and scroll speed. It
    /// then instantiates a new icon child at local (0.5, 0) and caches its Rigidbody2D, Collider2D
    /// and Animator for the throws and for PlayerDied.
    /// </summary>
    public void SelectWeapon()
    {
        shuriken = WeaponManager.instance.GetDataWeapon();
        SoundManager.instance.ClipSuriken(shuriken.indexSound);
        pos.gameObject.GetComponent<SpriteRenderer>().sprite = shuriken.distanceArrow;
        howToThrow = shuriken.howToThrow;
        speed = shuriken.velocity;
        anim[1].speed = shuriken.speedScroll;
        GamePlayController.instance.isBigShuriken = shuriken.isBigShuriken;
        shurikenIcon = Instantiate(WeaponManager.instance.GetWeapon(), gameObject.transform);
        shurikenIcon.layer = LayerMask.NameToLayer("No");
        shurikenIcon.transform.localPosition = new Vector3(0.5f, 0);
        rbShurikenIcon = shurikenIcon.GetComponent<Rigidbody2D>();
        colShurikenIcon = shurikenIcon.GetComponent<Collider2D>();
        animShurikenIcon = shurikenIcon.GetComponent<Animator>();
        // The new icon is the last child, so when there are more than four children the one at
        // index 3, an earlier child, is removed instead.
        if(gameObject.transform.childCount > 4)
        {
            Destroy(gameObject.transform.GetChild(3).gameObject);
        }
    }
    public void SelectCharacter()
    {
        ninja = CharacterManganer.instance.SelecCharacter();
        anim[0].runtimeAnimatorController = ninja.animatorController;
    }
    /// <summary>
    /// Blocks until a throw finishes, reads the landing point from FindGround(2), then clears the
    /// flag so the next pass needs another throw, and plays Ninpu before starting Teleport.
    /// </summary>
    public IEnumerator ContinuePlay()
    {
        yield return new WaitUntil(()=> isTeleport);
        transformGround = GamePlayController.instance.FindGround(2);
        isTeleport = false;
        anim[0].SetTrigger("Ninpu");
        StartCoroutine(Teleport());
    }
    /// <summary>
    /// Before the game starts, a call only starts it. Afterwards a throw happens only while
    /// isShotShuriken is set.
    /// </summary>
    public void ShotShuriken()
    {
        if(GamePlayController.instance.isStartGame)
        {
            if (isShotShuriken)
            {
                // Cleared at once so a second press is ignored until CancelMovement sets it again
                // after landing.
                isShotShuriken = false;
                // A missing icon is rebuilt first, since every throw pattern clones
                // rbShurikenIcon.
                if (shurikenIcon == null)
                {
                    SelectWeapon();
                }
                // Line patterns run the attack animation at speed 5 and reset it to 1 when their
                // coroutine ends. A howToThrow outside 1 to 5 fires nothing and leaves isTeleport
                // untouched, but it still runs the notifications below.
                switch (howToThrow)
                {
                    case 1:
                        anim[0].speed = 1;
                        ThrowOne();
                        break;
                    case 2:
                        anim[0].speed = 5;
                        StartCoroutine(LineRandomThrowALotOf(shuriken.bullet));
                        break;
                    case 3:
                        anim[0].speed = 1;
                        ThrowALotOf(shuriken.bullet);
                        break;
                    case 4:
                        anim[0].speed = 1;
                        ThrowALotOf2(shuriken.bullet);
                        break;
                    case 5:
                        anim[0].speed = 5;
                        StartCoroutine(LineThrowALotOf(shuriken.bullet));
                        break;
                }
                // Both references are filled during Teleport, so they are null before the first
                // landing.
                if (enemyScript != null)
                {
                    StartCoroutine(enemyScript.IsShotShuriken());
                }
                if (bossScript != null)
                {
                    StartCoroutine(bossScript.IsShotShuriken());
                }
                GamePlayController.instance.CheckHeadShot();
            }
        }
        else
        {
            StartGame();
        }
    }
    /// <summary>
    /// Starts ContinuePlay; because isTeleport begins true, the first teleport follows without
    /// waiting for a throw.
    /// </summary>
    void StartGame()
    {
        GamePlayController.instance.StarGame();
        GamePlayController.instance.ReadyTeleport();
        StartCoroutine(ContinuePlay());
        if (shurikenIcon == null)
        {
            SelectWeapon();
        }
        // Stops any motion the body had before the game started.
        myBody.velocity = Vector2.zero;
    }
    // Bắn 1 phi tiêu
    void ThrowOne()
    {
        anim[0].SetTrigger("Attack");
        Rigidbody2D shurikenClone = Instantiate(rbShurikenIcon, transform.position, Quaternion.identity);
        shurikenClone.tag = "Shuriken";
        shurikenClone.gameObject.layer = LayerMask.NameToLayer("Player");
        // The vector runs from pos to the player and is multiplied by -speed, so the shot flies
        // toward pos. Example: player (0,0) and pos (3,4) give (-3,-4), normalized to (-0.6,-0.8);
        // times -10 this gives velocity (6,8).
        Vector2 vector2 = new Vector2(transform.position.x - pos.position.x, transform.position.y - pos.position.y);
        vector2.Normalize();
        shurikenClone.velocity = vector2 * -speed;
        // Each clone adds one to GameManager's CountBullet.
        GameManager.instance.CountBullet++;
        // The spawner stays off from the throw until CancelMovement turns it back on after
        // landing.
        spawner.SetActive(false);
        // Lets the waiting ContinuePlay go on to the teleport.
        isTeleport = true;
    }
    #region 
    // Bắn 1 hàng loạt
    IEnumerator LineRandomThrowALotOf(int bullet)
    {
        spawner.SetActive(false);

        for (int i = 0; i < bullet; i++)
        {
            anim[0].SetTrigger("Attack");
            Rigidbody2D shurikenClone = Instantiate(rbShurikenIcon, transform.position, Quaternion.identity);
            shurikenClone.tag = "Shuriken";
            shurikenClone.gameObject.layer = LayerMask.NameToLayer("Player");
            Vector2 vector2;
            if (i == 0)
            {
                 vector2 = new Vector2(transform.position.x - pos.position.x, transform.position.y - pos.position.y);
            }
            else
            {
                // Shots after the first aim at a y picked within 0.1 above or below pos, which
                // gives a loose line; the first shot aims exactly at pos.
                float randomNum = Random.Range(pos.position.y - 0.1f, pos.position.y + 0.1f);
                 vector2 = new Vector2(transform.position.x - pos.position.x, transform.position.y - randomNum);
            }
            vector2.Normalize();
            shurikenClone.velocity = vector2 * -speed;
            GameManager.instance.CountBullet++;
            // There are 0.1 s between shots, so five bullets take about half a second before
            // isTeleport is set.
            yield return new WaitForSeconds(0.1f);
        }
        yield return null;
        anim[0].speed = 1;
        isTeleport = true;
    }
    void ThrowALotOf(int bullet)
    {
        anim[0].SetTrigger("Attack");
        spawner.SetActive(false);
        // posY is lowered by 0.3 before each shot, so the aims fall from pos.y+0.3 downward. Three
        // bullets aim at +0.3, 0 and -0.3 around pos; five reach down to -0.9.
        float posY = pos.position.y + 0.6f;
        for (int i = 0; i < bullet; i++)
        {
            Rigidbody2D shurikenClone = Instantiate(rbShurikenIcon, transform.position, Quaternion.identity);
            shurikenClone.tag = "Shuriken";
            shurikenClone.gameObject.layer = LayerMask.NameToLayer("Player");
            posY -= 0.3f;
            Vector2 vector2 = new Vector2(transform.position.x - pos.position.x, transform.position.y - posY);
            vector2.Normalize();
            shurikenClone.velocity = vector2 * -speed;
            GameManager.instance.CountBullet++;
        }
        isTeleport = true;
    }
    void ThrowALotOf2(int bullet)
    {
        anim[0].SetTrigger("Attack");

        spawner.SetActive(false);
        // The same spread as ThrowALotOf with half the step: it starts at 0.4 and steps by 0.2, so
        // three bullets aim at +0.2, 0 and -0.2 from pos.
        float posY = pos.position.y + 0.4f;
        for (int i = 0; i < bullet; i++)
        {
            Rigidbody2D shurikenClone = Instantiate(rbShurikenIcon, transform.position, Quaternion.identity);
            shurikenClone.tag = "Shuriken";
            shurikenClone.gameObject.layer = LayerMask.NameToLayer("Player");
            posY -= 0.2f;
            Vector2 vector2 = new Vector2(transform.position.x - pos.position.x, transform.position.y - posY);
            vector2.Normalize();
            shurikenClone.velocity = vector2 * -speed;
            GameManager.instance.CountBullet++;
        }
        isTeleport = true;
    }
    IEnumerator LineThrowALotOf(int bullet)
    {
        float posY = pos.position.y;
        spawner.SetActive(false);

        for (int i = 0; i < bullet; i++)
        {
            anim[0].SetTrigger("Attack");
            Rigidbody2D shurikenClone = Instantiate(rbShurikenIcon, transform.position, Quaternion.identity);
            shurikenClone.tag = "Shuriken";
            shurikenClone.gameObject.layer = LayerMask.NameToLayer("Player");
            Vector2 vector2 = new Vector2(transform.position.x - pos.position.x, transform.position.y - posY);
            vector2.Normalize();
            shurikenClone.velocity = vector2 * -speed;
            GameManager.instance.CountBullet++;
            // Each shot moves the aim up or down by one frame's deltaTime, following
            // DirectionArrowTop, so the line sweeps in that direction.
            if (DirectionArrowTop == true)
            {
                posY += Time.deltaTime;
            }
            else
            {
                posY -= Time.deltaTime;
            }
            yield return new WaitForSeconds(0.1f);
        }
        yield return null;
        anim[0].speed = 1;
        isTeleport = true;
    }

    #endregion
    /// <summary>
    /// Waits 0.5 s for the Ninpu animation and leaves smoke at the old spot. It then schedules
    /// CancelMovement for half a second after the move and places the player one unit above the
    /// ground point.
    /// </summary>
    IEnumerator Teleport()
    {
        // Hiệu ứng trước khi đổi vị trí
        StopCoroutine(ContinuePlay());
        yield return new WaitForSeconds(0.5f);
        Instantiate(smoke, transform.position, Quaternion.identity);
        StartCoroutine(CancelMovement());
        transformGround.y = transformGround.y + 1;
        gameObject.transform.position = transformGround;
        // The enemy reference is refreshed on every landing, while the boss is fetched only once.
        if (GamePlayController.instance.enemyActive != null)
        {
            enemyScript = GamePlayController.instance.enemyActive.GetComponent<EnemyScript>();
        }
        if(GamePlayController.instance.bossActive != null && bossScript == null)
        {
            bossScript = GamePlayController.instance.bossActive.GetComponent<BossScript>();
        }
    }
    /// <summary>
    /// Runs 0.5 s after it is started, so the player is re-armed only after the teleport or revival
    /// has settled.
    /// </summary>
    IEnumerator CancelMovement()
    {
        yield return new WaitForSeconds(0.5f);
        Vector3 vector3 = gameObject.transform.localScale;
        // Faces by screen side: an x above 0 sets scale.x to 1, and an x of 0 or less sets -1.
        if(gameObject.transform.position.x > 0)
        {
            vector3.x = 1;
        }else
        {
            vector3.x = -1;
        }
        gameObject.transform.localScale = vector3;
        anim[0].Play("Idle");
        spawner.SetActive(true);
        // Re-arms ShotShuriken and clears GamePlayController.readyTeleport.
        isShotShuriken = true;
        GamePlayController.instance.readyTeleport = false;
    }
    /// <summary>
    /// Plays Ninpu, leaves smoke after 0.5 s, swaps in the currently selected character and returns
    /// to Idle 0.5 s later.
    /// </summary>
    public IEnumerator PlayerDemo()
    {
        anim[0].SetTrigger("Ninpu");
        yield return new WaitForSeconds(0.5f);
        Instantiate(smoke, transform.position, Quaternion.identity);
        SelectCharacter();
        yield return new WaitForSeconds(0.5f);
        anim[0].Play("Idle");
    }
    /// <summary>
    /// Undoes PlayerDied: it restores the Player layer, zeroes the velocity and rotation and
    /// freezes rotation again. It moves to the stored ground point plus one more unit, and the
    /// weapon icon is rebuilt 0.5 s later.
    /// </summary>
    public IEnumerator PlayerRevival()
    {
        yield return new WaitForSeconds(0.5f);
        anim[0].Play("Ninpu");
        gameObject.layer = LayerMask.NameToLayer("Player");
        StartCoroutine(CancelMovement());
        transformGround.y = transformGround.y + 1;
        gameObject.transform.position = transformGround;
        Instantiate(smoke, transform.position, Quaternion.identity);
        myBody.velocity = Vector2.zero;
        gameObject.transform.rotation = Quaternion.identity;
        myBody.constraints = RigidbodyConstraints2D.FreezeRotation;
        yield return new WaitForSeconds(0.5f);
        SelectWeapon();
    }
    /// <summary>
    /// Kicks the body up with a force of 200, frees its rotation and moves it to the Default layer.
    /// After 0.2 s the icon, if present, becomes a non-kinematic solid collider with its animation
    /// stopped, and EndGame runs 2.2 s after the hit.
    /// </summary>
    IEnumerator PlayerDied()
    {
        anim[0].SetTrigger("Died");
        myBody.AddForce(new Vector2(0,200));
        myBody.constraints = RigidbodyConstraints2D.None;
        gameObject.layer = LayerMask.NameToLayer("Default");
        yield return new WaitForSeconds(0.2f);
        if (shurikenIcon != null)
        {
            rbShurikenIcon.isKinematic = false;
            colShurikenIcon.isTrigger = false;
            animShurikenIcon.speed = 0;
        }
        yield return new WaitForSeconds(2f);
        GamePlayController.instance.EndGame();
    }
    /// <summary>
    /// Clearing isTeleport keeps any waiting ContinuePlay blocked. After 2 s the player teleports
    /// to FindGround(5), and 2 s after that it is deactivated behind smoke.
    /// </summary>
    public IEnumerator PlayerWin()
    {
        spawner.SetActive(false);
        isTeleport = false;
        yield return new WaitForSeconds(1f);
        anim[0].SetTrigger("Ninpu");
        yield return new WaitForSeconds(1);
        transformGround = GamePlayController.instance.FindGround(5);
        StartCoroutine(Teleport());
        anim[0].SetTrigger("Ninpu");
        yield return new WaitForSeconds(2f);
        Instantiate(smoke, transform.position, Quaternion.identity);
        gameObject.SetActive(false);
    }
}
