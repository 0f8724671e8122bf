using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Shared base for both characters: a melee box attack on attackID and a charge ability on shootID,
/// with charges refilled one at a time.
/// </summary>
public class AttackDetection : MonoBehaviour
{

	public Vector2 sizeDetection = Vector2.one;
	public KeyCode shootID;
    public KeyCode attackID;
    public LayerMask layer;//la layer que estan dentro del rayo(personaje)
	public int maxBullets = 3;

	protected int currentBullet;


    [UnityEngine.SerializeField] protected int damage = 1; //Daña a los enemigos 
	[UnityEngine.SerializeField] private float waitTimeAttack = .2f;
	[UnityEngine.SerializeField] private float detectionMultiplier = 1f;//Multiplico el rectangulo
	[UnityEngine.SerializeField] private float coolDown = 3;
	[UnityEngine.SerializeField] private float forceToAttack = 2;


	[UnityEngine.SerializeField] private Image imageColdDownA;
	[UnityEngine.SerializeField] private Animation[] iconsBulletsA;


	private float count = 0.0f;


	private float percentageCoolDown = 1;
	public float PercentageCoolDown
	{
		get
		{
			return percentageCoolDown;
		}
		set
		{
			percentageCoolDown = value;
			// The setter also drives the cooldown fill image, so values are expected in 0..1.
			imageColdDownA.fillAmount = value;
		}
	}

	private bool canShoot;

	public bool CanShoot
	{
		get
		{
			return canShoot;
		}
		set
		{
			canShoot = value;
		}
	}

    protected Movement movement;

	/// <summary>
	/// Shooting and movement are switched together, so a disabled character can neither act nor
	/// move.
	/// </summary>
	public void ActiveControl(bool active)
	{
		canShoot = active;
		movement.CanMove = active;
	}

	public void ResetAll()
	{
		movement.Anim.SetBool("Muerto", false);
		movement.Anim.Play("Movimiento");
		currentBullet = maxBullets;
		PercentageCoolDown = 1;
		for (int i = 0; i < iconsBulletsA.Length; i++)
		{
			iconsBulletsA[i].Play("BolaActive");
		}
	}

	private void RestaureMovement()
	{
		movement.CanMove = true;
		canShoot = true;
	}

	protected void AttackSystem()
	{
        if (!canShoot)
        {
			return;
        }

		if (Input.GetKeyDown(attackID))
		{
			movement.Anim.SetTrigger("Ataque");

			// The box centre sits ahead of the character along Direction. For example, Direction
			// (0.5, 1) with multiplier 1 puts it half a unit right and one unit up.
			Vector2 origin = (Vector2)transform.position + movement.Direction * detectionMultiplier;//Hago un box cast que me abarque la direccion donde esta observando el personaje
			PlayerLife[] targets = DetectionBox.CheckBox<PlayerLife>(origin, sizeDetection, 0.0f, layer); //No necesito angulos asi que lo pongo a 0 //Devuelve un arreglo de los objetos que estan dentro del layer collision,cuando detectan varios elementos
            if (targets != null && targets.Length > 0)//Si el box cast devuelve alguna cosa con el componente <T>
            {
				for (int i = 0; i < targets.Length; i++)
				{
                    targets[i].SetDamage(damage);//El damage que quiero que haga el ataque

					// Knockback uses forceMove false, so the target briefly loses control and
					// keeps the pushed velocity.
					targets[i].GetComponent<Movement>().AddForce(movement.DirectionNormalized.normalized * forceToAttack, false);

					CameraEffects.Instance.Shake();
				}
            }

			// canShoot stays false until RestaureMovement runs after waitTimeAttack, which blocks
			// both the attack and the ability during that time.
			movement.CanMove = false;
			canShoot = false;


			Invoke("RestaureMovement", waitTimeAttack);
        }
	}

	protected void HabilitySystem()
	{
        // Refills while below max. The icon at index currentBullet is the slot being refilled, so
        // it plays before the increment. With coolDown 3, one charge returns every 3 s.
        if (currentBullet < maxBullets)
        {
			count += Time.deltaTime;

			PercentageCoolDown = count / coolDown;

			if (count >= coolDown)
			{
				count = 0;

				PercentageCoolDown = 1;

				iconsBulletsA[currentBullet].Play("BolaActive");

				currentBullet++;

			}
		}

        // At least one charge is needed so that OnButtonDown's index currentBullet-1 stays in
        // range.
        if (currentBullet <= 0)
        {
			return;
        }
        if (!canShoot)
        {
            return;
        }

		if (Input.GetKeyDown(shootID))
        {
            OnButtonDown();
        } 
	}

	/// <summary>
	/// Subclasses call this before decrementing currentBullet, so the icon switched off is the last
	/// filled slot.
	/// </summary>
	protected virtual void OnButtonDown()
	{
		iconsBulletsA[currentBullet-1].Play("BolaDeactive");
	}

	private void OnDrawGizmos()
	{
        if (movement != null)
        {
			Gizmos.DrawCube((Vector2)transform.position + movement.Direction * detectionMultiplier, sizeDetection);
        }
	}
}
