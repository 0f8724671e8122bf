using UnityEngine;

/// <summary>
/// Reads per-player axes ("Horizontal" + playerID), drives Rigidbody2D velocity, and keeps the
/// facing vectors used by attacks and projectiles.
/// </summary>
public class Movement : MonoBehaviour
{

    public float movementSpeed;
    public string playerID;//los 2 jugadores
    public Animator Anim;

    [SerializeField] private float offsetY = 0.5f;
    [SerializeField] private float directionLenght = 0.5f; //Es la distancia de mi rayo 
    private float directionForce = 1f;
    private float horizontal;
    private float vertical;//input a uno ,2 de los ejes (W,S,A,D(X,I,J,K)) (Horizontal y vertical)

    private Vector2 movePosition;
    private Vector2 direction;
    private Rigidbody2D rigid2D;

    private bool canMove;


    private Vector2 directionCast;

    public bool CanMove
    {
        get
        {
            return canMove;
        }
        set
        {
            // Disabling also zeroes velocity, so the body doesn't keep sliding.
            if (!value)
            {
                rigid2D.velocity = Vector2.zero;
            }
            canMove = value;
        }
    }

    /// <summary>
    /// Input times directionLenght, plus offsetY on y. For example, input (1, 0) with length 0.5
    /// and offset 0.5 gives (0.5, 0.5).
    /// </summary>
    public Vector2 Direction
    {
        get
        {
            return direction;
        }
    }

    /// <summary>
    /// Same vector without the offset, and not unit length: (0.5, 0) in the same example.
    /// </summary>
    public Vector2 DirectionNormalized
    {
        get
        {
            return directionCast;
        }
    }

	/// <summary>
	/// true teleports by direction through MovePosition. false adds knockback velocity and locks
	/// input for 0.1 s.
	/// </summary>
	public void AddForce(Vector2 direction,bool forceMove = true)
	{
        if (forceMove)
        {
            rigid2D.MovePosition(rigid2D.position + direction);
        }
        else
        {
            CanMove = false;
            rigid2D.velocity += direction;    
            Invoke("RestaureMove", 0.1f);
        }

	}

    private void RestaureMove()
	{
        rigid2D.velocity = Vector2.zero;	
        canMove = true;
	}


    private void Awake()
    {
        rigid2D = GetComponent<Rigidbody2D>();//coorde rigidbodu pra que se mueva
        // Faces straight up before any input. DirectionNormalized stays zero until the first
        // input.
        direction.Set(0, offsetY);//dependiendo a donde me esta mirando
    }

    private void Update()
    {
        if (!canMove)
        {
            return;
        }


        horizontal = Input.GetAxis("Horizontal" + playerID);//numero1:horizontal-->X numero2:horizontal-->Z
        vertical = -Input.GetAxis("Vertical" + playerID);//numero1:Vertical-->Y numero2:Vertical-->Z //-para que no vaya al reves

        movePosition.Set(horizontal, vertical);//muevo mi personaje en la posicion (movimiento)
        // Small input still moves the body, but below a length of about 0.32 the last facing is
        // kept.
        if (movePosition.sqrMagnitude > 0.1f)//Esto sirve para que me cambie la direccion de mi raycast al hacia donde me estoy moviendo,si no me lo pones me lo mueve todo pero el rayo esta estatico
        {
            Anim.SetFloat("X", horizontal);
            Anim.SetFloat("Y", vertical);

            directionCast = movePosition * directionLenght;

            direction = movePosition * directionLenght;//Me guqrsa el movimiento pero tambien lo multiplico x la distancia del raycast
            direction.y += offsetY;//Me indica a donde estoy mirando x2
        }
    }

    private void FixedUpdate()
    {
        // Velocity is only overwritten while canMove, so knockback velocity survives the 0.1 s
        // lock.
        if (canMove)
        {
            rigid2D.velocity = movePosition * movementSpeed * directionForce; //Fisicas,mover en un vector posicion anterior * x2
        }
    }

    private void OnDrawGizmos()//cuando apareceza el personaje un circulo en la posicion original y justo la otra que me genera con el offset
    {

        Gizmos.DrawSphere(transform.position + (Vector3)direction, .1f);//Me pinta el offsetY con los input(guardado en la variable directioN + la posciion mueva)

    }
}
