/*
 * Runs an ordinary enemy that walks toward +scale.x at a random whole speed of 3 to 7 while ground
 * lies ahead. It stops and idles at an edge and throws its held weapon at the player when
 * `IsShotShuriken` is started. Each instance picks its own weapon (0 to 8) and a random animator
 * from `animatorControllers`. The first "Shuriken" hit kills it: the level slider is updated, a
 * teleport is readied if needed, the body is launched, the weapon is dropped onto the active
 * ground, and the object is destroyed 2 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyScript : MonoBehaviour {

	public float speed;
	public Vector3 posPlayer;
	public GameObject shurikenIcon;
	[SerializeField]
	private RuntimeAnimatorController[] animatorControllers;
	private Rigidbody2D myBody;
	private Rigidbody2D rbShurikenIcon;
	private Collider2D colShurikenIcon;
	private Animator anim;
	private Animator animShurikenIcon;
	private bool colGround;
	[SerializeField]
	private bool isMove;
	[SerializeField]
	private bool isAlive;
	/// <summary>
	/// Chosen once in Awake, so every later `SelectWeapon` call reloads the same weapon.
	/// </summary>
	private int indexWeapon;

	void Awake () {
		myBody = GetComponent<Rigidbody2D> ();
		anim = GetComponent<Animator> ();
		indexWeapon = Random.Range (0, 9);
	}

	void Start () {
		isMove = true;
		isAlive = true;
		speed = Random.Range (3, 8);
		SelectCharacter ();
		SelectWeapon ();
	}

	private void FixedUpdate () {
		Direction ();
		Debug.DrawLine (this.transform.position, new Vector2 (this.transform.position.x + 0.5f * this.transform.localScale.x,
			this.transform.position.y - 1));
	}

	private void OnTriggerEnter2D (Collider2D collision) {
		switch (collision.gameObject.tag) {
			case "Shuriken":
				if (isAlive) {
					// Cleared first so a second hit can't count this enemy again.
					isAlive = false;
					GamePlayController.instance.SliderLevel ();
					if (!GamePlayController.instance.readyTeleport) {
						GamePlayController.instance.ReadyTeleport ();
					}
					EnemyDied ();

				}
				break;
			default:
				break;
		}
	}

	public void SelectWeapon () {
		shurikenIcon = Instantiate (WeaponManager.instance.LoadWeapon(indexWeapon), this.transform);
		shurikenIcon.layer = LayerMask.NameToLayer ("No");
		shurikenIcon.transform.localPosition = new Vector3 (-0.5f, 0f);
		rbShurikenIcon = shurikenIcon.GetComponent<Rigidbody2D> ();
		colShurikenIcon = shurikenIcon.GetComponent<Collider2D> ();
		animShurikenIcon = shurikenIcon.GetComponent<Animator> ();
	}

	void SelectCharacter () {
		int index = Random.Range (0, animatorControllers.Length);
		anim.runtimeAnimatorController = animatorControllers[index];
	}

	void Direction () {
		// The line runs 0.5 units in the walking direction (+scale.x) and 1 unit down.
		colGround = Physics2D.Linecast (this.transform.position, new Vector2 (this.transform.position.x + 0.5f * this.transform.localScale.x,
			this.transform.position.y - 1f), 1 << LayerMask.NameToLayer ("Ground"));
		if (isMove) {
			if (colGround) {
				// With speed 5 and scale.x = -1, the x velocity is -5.
				myBody.velocity = new Vector2 (speed * this.transform.localScale.x, myBody.velocity.y);
			} else {
				myBody.velocity = Vector2.zero;
				isMove = false;
				anim.SetTrigger ("Idle");
			}
		}
	}

	public IEnumerator IsShotShuriken () {
		yield return new WaitForSeconds (1f);
		if (isAlive) {
			isMove = true;
			if (rbShurikenIcon == null) {
				SelectWeapon ();
			}
			posPlayer = GamePlayController.instance.player.transform.position;
			// Aim height is spread from 0.5 below to 0.5 above the player.
			posPlayer.y = Random.Range (posPlayer.y - 0.5f, posPlayer.y + 0.5f);

			Vector2 direction = new Vector2 (this.transform.position.x - posPlayer.x,
				this.transform.position.y - posPlayer.y);
			direction.Normalize ();

			Rigidbody2D shuriken = Instantiate (rbShurikenIcon, this.transform.position, Quaternion.identity);
			shuriken.tag = "Shuriken";
			shuriken.gameObject.layer = LayerMask.NameToLayer ("Enemy");
			// `direction` points from the player toward this enemy, so -10 throws toward the
			// player at speed 10.
			shuriken.velocity = direction * (-10f);
			anim.SetTrigger ("Attack");
		}
	}

	private void EnemyDied () {
		isAlive = false;
		anim.Play ("JusPein_Jump");
		myBody.constraints = RigidbodyConstraints2D.None;
		myBody.AddForce (new Vector2 (0f, 200f));
		this.gameObject.tag = "Untagged";
		// Untags the first child too; with no children, `GetChild(0)` throws.
		this.gameObject.transform.GetChild (0).gameObject.tag = "Untagged";
		this.gameObject.layer = LayerMask.NameToLayer ("Default");

		if(rbShurikenIcon != null) {
			// Reparents the weapon to a ground object so it isn't destroyed with the enemy two
			// seconds later.
			shurikenIcon.transform.parent = GamePlayController.instance.GetGroundActive (3);
			rbShurikenIcon.isKinematic = false;
			rbShurikenIcon.AddForce (new Vector2 (0f, 150f));
			colShurikenIcon.isTrigger = false;
			animShurikenIcon.speed = 0;
		}
		Destroy (this.gameObject, 2f);
	}
}
