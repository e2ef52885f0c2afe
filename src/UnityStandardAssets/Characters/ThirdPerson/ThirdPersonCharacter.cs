using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	/// <summary>
	/// Moves the character's body and hands the attacks to the weapon it holds. On the player, speed,
	/// stamina and strength scale with CharParameters; on others they are 1.
	/// </summary>
	[RequireComponent(typeof(Rigidbody))]
	[RequireComponent(typeof(Animator))]
	public class ThirdPersonCharacter : MonoBehaviour
	{
		public Weapon currentWeapon;
		public float staminaParam;
		public float runSpeed = 5f;
		public float staminaRecovery = 0.1f;
		public float standUpTime = 3f;

		Rigidbody body;
		Animator anim;
		CharParameters player;
		bool standable = true;
		float lyingTime;

		float MaxStamina { get { return player ? player.Max_stamina : 1; } }
		float Strength { get { return player ? player.Max_strangth : 1; } }

		void Awake()
		{
			body = GetComponent<Rigidbody>();
			anim = GetComponent<Animator>();
			player = GetComponent<CharParameters>();
		}

		void Start()
		{
			staminaParam = MaxStamina;
			if (!currentWeapon)
				currentWeapon = GetComponentInChildren<Weapon>();
			if (currentWeapon)
			{
				currentWeapon.OnStaminaConsuming += ConsumeStamina;
				currentWeapon.OnReloading += Reload;
			}
		}

		void Update()
		{
			staminaParam = Mathf.Min(MaxStamina, staminaParam + staminaRecovery * Time.deltaTime);
			if (standable)
				return;
			// A knocked-down character gets up after standUpTime while it has lifes left.
			lyingTime += Time.deltaTime;
			if (lyingTime > standUpTime && GetComponent<CharLife>().lifes > 0)
				SetIsStandable(true);
		}

		public void Move(Vector3 move, bool crouch, bool jump)
		{
			if (!standable)
				return;
			if (move.x != 0 || move.z != 0)
				transform.rotation = Quaternion.LookRotation(new Vector3(move.x, 0, move.z));
			// The move sets the horizontal velocity; the vertical one stays the body's own, so gravity acts.
			body.velocity = new Vector3(move.x, 0, move.z) * runSpeed * (player ? player.Max_speed : 1) + Vector3.up * body.velocity.y;
		}

		/// <summary>
		/// kick 1 raises the hand (EnemyPistol and ShotGunController fire on it) and swings the weapon once.
		/// </summary>
		public void Attake(int kick)
		{
			anim.SetBool("KickHand", kick == 1);
			if (kick == 1 && currentWeapon)
				currentWeapon.SingleAttack(Strength);
		}

		/// <summary>
		/// A new attack clears reloading, so a weapon whose stock ran dry reloads once there is ammo again.
		/// </summary>
		public void Attake()
		{
			currentWeapon.reloading = false;
			currentWeapon.StartAttack(Strength);
		}

		public void StopAttake()
		{
			currentWeapon.StopAttack();
		}

		/// <summary>
		/// A character knocked down stops running; a push after that still moves it.
		/// </summary>
		public void SetIsStandable(bool value)
		{
			standable = value;
			lyingTime = 0;
			if (!value)
				body.velocity = Vector3.zero;
			if (GetComponent<RagdollHelper>())
				GetComponent<RagdollHelper>().ragdolled = !value;
		}

		void ConsumeStamina()
		{
			staminaParam = Mathf.Max(0, staminaParam - currentWeapon.staminaConsuming);
		}

		/// <summary>
		/// Fills the magazine from the Inventory; the player's stock drops by what was taken. With nothing
		/// taken, reloading is set, so the firing loop ends.
		/// </summary>
		void Reload()
		{
			Inventory inventory = GetComponent<Inventory>();
			int taken = inventory.TakeBullets(currentWeapon.weaponID, currentWeapon.maxWeaponAmmo - currentWeapon.WeaponAmmo);
			currentWeapon.WeaponAmmo += taken;
			if (player)
				inventory.AddBullets(currentWeapon.weaponID, -taken);
			currentWeapon.reloading = taken == 0;
		}
	}
}
