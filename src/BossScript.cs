/*
 * Runs a boss that walks forward while a forward-and-down linecast finds ground, stops at an edge,
 * and throws a copy of its held weapon at the player each time `IsShotShuriken` is started. The
 * weapon index is kept in PlayerPrefs, so it stays the same until the boss is beaten; the
 * character comes from `BlackListScript`. A "Shuriken" hit plays Died, sets `isCollision` and asks
 * `GamePlayController` to get a teleport ready. `Teleport` moves the boss, flips its facing and
 * clears `isCollision`. A hit at `hp` zero or below runs `EnemyDied` and `PlayerWin`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossScript : MonoBehaviour {
	[SerializeField]
	private int hp;
	public float speed;
	public Vector3 posPlayer;
	public GameObject shurikenIcon;
	public GameObject smoke;
	private Rigidbody2D myBody;
	private Rigidbody2D rbShurikenIcon;
	private Collider2D colShurikenIcon;
	private Animator anim;
	private Animator animShurikenIcon;
	private bool colGround;
	private Ninja ninja;
	[SerializeField]
	private bool isMove;
	[SerializeField]
	private bool isAlive;
	[SerializeField]
	private bool isCollision;

	public int Hp {
		get {
			return hp;
		}

		set {
			hp = value;
		}
	}

	void Awake () {
		myBody = GetComponent<Rigidbody2D> ();
		anim = GetComponent<Animator> ();
		// Must run in Awake so the key exists before `Start` calls `SelectWeapon`, which reads it.
		CreateKeyUseWeapon ();
	}

	void Start () {
		isMove = true;
		isAlive = true;
		speed = 10f;
		SelectCharacter ();
		SelectWeapon ();
	}

	private void FixedUpdate () {
		Direction ();
		Debug.DrawLine (this.transform.position, new Vector2 (this.transform.position.x - 0.8f * this.transform.localScale.x,
			this.transform.position.y - 1));
	}

	private void OnTriggerEnter2D (Collider2D collision) {
		switch (collision.gameObject.tag) {
			case "Shuriken":
				if (isAlive) {
					if (!isCollision) {
						anim.Play ("Died");
						isCollision = true;
						if (!GamePlayController.instance.readyTeleport) {
							GamePlayController.instance.ReadyTeleport ();
						}
					}
					if (hp <= 0) {
						isAlive = false;
						EnemyDied ();
					}

				}
				break;
			default:
				break;
		}
	}

	void CreateKeyUseWeapon () {
		if (!PlayerPrefs.HasKey ("IndexWeaponBoss")) {
			// The int overload excludes the upper bound, so the index is 0 to 26.
			int indexWeaponForBoss = Random.Range(0, 27);
			PlayerPrefs.SetInt("IndexWeaponBoss", indexWeaponForBoss);
		}
	}

	public void SelectWeapon () {
		int index = PlayerPrefs.GetInt("IndexWeaponBoss");
		// Parented to the boss, so the icon moves with it at local offset (0.5, 0).
		shurikenIcon = Instantiate (WeaponManager.instance.LoadWeapon (index), this.transform);
		shurikenIcon.layer = LayerMask.NameToLayer ("No");
		shurikenIcon.transform.localPosition = new Vector3 (0.5f, 0f);
		rbShurikenIcon = shurikenIcon.GetComponent<Rigidbody2D> ();
		colShurikenIcon = shurikenIcon.GetComponent<Collider2D> ();
		animShurikenIcon = shurikenIcon.GetComponent<Animator> ();
	}

	public void SelectCharacter () {
		ninja = BlackListScript.instance.GetBossInBlackList();
		anim.runtimeAnimatorController = ninja.animatorController;
	}

	void Direction () {
		// The line runs 0.8 units in the walking direction and 1 unit down; with scale.x = 1 and
		// the boss at (0,0) it ends at (-0.8,-1), testing for ground just ahead.
		colGround = Physics2D.Linecast (this.transform.position, new Vector2 (this.transform.position.x - 0.8f * this.transform.localScale.x,
			this.transform.position.y - 1f), 1 << LayerMask.NameToLayer ("Ground"));
		if (isMove) {
			if (colGround) {
				// The boss walks toward -scale.x: with speed 10 and scale.x = 1, x velocity is
				// -10, while the vertical velocity is kept.
				myBody.velocity = new Vector2 (speed * -this.transform.localScale.x, myBody.velocity.y);
			} else {
				myBody.velocity = Vector2.zero;
				// Stays stopped until `IsShotShuriken` or `Teleport` sets `isMove` again.
				isMove = false;
			}
		}
	}

	public IEnumerator IsShotShuriken () {
		yield return new WaitForSeconds (1f);
		if (isAlive && !isCollision) {
			isMove = true;
			if (rbShurikenIcon == null) {
				SelectWeapon ();
			}
			posPlayer = GamePlayController.instance.player.transform.position;
			// Aim height is picked at random from 0.8 below to 0.5 above the player.
			posPlayer.y = Random.Range (posPlayer.y - 0.8f, posPlayer.y + 0.5f);

			Vector2 direction = new Vector2 (this.transform.position.x - posPlayer.x,
				this.transform.position.y - posPlayer.y);
			direction.Normalize ();

			// Clones the held icon's object as a free shuriken, tagged and layered so it counts as
			// a hit.
			Rigidbody2D shuriken = Instantiate (rbShurikenIcon, this.transform.position, Quaternion.identity);
			shuriken.tag = "Shuriken";
			shuriken.gameObject.layer = LayerMask.NameToLayer ("Enemy");
			// `direction` points from the player to the boss, so scaling by -12 sends the shuriken
			// toward the player at speed 12.
			shuriken.velocity = direction * (-12f);
			anim.SetTrigger ("Attack");
		}

	}

	/// <summary>
	/// Runs in stages: wait 0.3s, Idle, next frame Ninpu, wait 0.5s, smoke and move, wait 0.5s,
	/// flip and Idle, next frame resume. Each stage rechecks `isAlive` and stops with Died if the
	/// boss has died. If the boss is already dead at the start, only the velocity is zeroed.
	/// </summary>
	public IEnumerator Teleport (Vector3 pos) {
		yield return new WaitForSeconds (0.3f);
		myBody.velocity = Vector2.zero;
		if (isAlive) {
			if (isAlive) {
				anim.SetTrigger ("Idle");
			} else {
				anim.Play ("Died");
				yield break;
			}
			yield return null;
			if (isAlive) {
				anim.SetTrigger ("Ninpu");
			} else {
				anim.Play ("Died");
				yield break;
			}
			yield return new WaitForSeconds (0.5f);

			if (isAlive) {
				Instantiate (smoke, this.transform.position, Quaternion.identity);
				this.transform.position = pos;
				myBody.velocity = Vector2.zero;
			} else {
				anim.Play ("Died");
				yield break;
			}
			yield return new WaitForSeconds (0.5f);

			if (isAlive) {
				Vector3 localScale = this.transform.localScale;
				// Negating scale.x reverses both the walking direction and the ground linecast.
				localScale.x = -localScale.x;
				this.transform.localScale = localScale;
				anim.SetTrigger ("Idle");
			} else {
				anim.Play ("Died");
				yield break;
			}
			yield return null;

			isMove = true;
			isCollision = false;
		}
	}

	private void EnemyDied () {
		// Freeing the constraints lets the body rotate and fall after the upward push of 200.
		myBody.constraints = RigidbodyConstraints2D.None;
		myBody.AddForce (new Vector2 (0f, 200f));
		this.gameObject.tag = "Untagged";
		this.gameObject.layer = LayerMask.NameToLayer ("Default");
		myBody.velocity = Vector2.zero;
		PlayerWin ();

		// Drops the held weapon: it becomes non-kinematic, is pushed up, gets a solid collider and
		// its animation freezes.
		if (rbShurikenIcon != null) {
			rbShurikenIcon.isKinematic = false;
			rbShurikenIcon.AddForce (new Vector2 (0f, 150f));
			colShurikenIcon.isTrigger = false;
			animShurikenIcon.speed = 0;
		}
	}

	private void PlayerWin () {
		// Deleting the key makes the next boss roll a new weapon in `CreateKeyUseWeapon`.
		PlayerPrefs.DeleteKey ("IndexWeaponBoss");
		BlackListScript.instance.GetBossIndex++;
		StartCoroutine (GamePlayController.instance.PlayerWin ());
	}


}
