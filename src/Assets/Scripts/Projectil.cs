using UnityEngine;

/// <summary>
/// Moves only after Shoot is called, and its velocity is reapplied every frame so speed and
/// direction stay fixed.
/// </summary>
public class Projectil : MonoBehaviour
{
    [SerializeField] private AudioClip audioClip;

    [SerializeField] private float speed = 1;//"sobre escribir"
    [SerializeField] private int damage = 1; //Daña a los enemigos 

    private AudioSource audioSource;

    private LayerMask layerDetection;//Mi layer para que me detecte el colyder

    private Collider2D col2D;
    private Rigidbody2D rigid2D;


    private Vector2 direction; //Dirección en la que se va a mover el proyectil

    private bool shoot; //Para que sepa el estado si estoy disparando o no(bool)


    public void Shoot(Vector2 direction, LayerMask layermask)//Recibe un vector 2
    {
        if (audioSource != null)
        {
            audioSource.PlayOneShot(audioClip);
        }
        layerDetection = layermask;
        this.direction = direction;//Me muevo hacia la direccion que le estoy indicando//Le paso lo que llega por paramentro
        shoot = true;//Me dispara y me muevo en la direccion de mi raycast (vector2 direciton)
    }


    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        col2D = GetComponent<Collider2D>();
        rigid2D = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if (!shoot)//Si no me acaban de disparar,la bala no dispara
        {
            return;
        }

        // Normalized so speed doesn't depend on the length of the facing vector.
        rigid2D.velocity = direction.normalized * speed;//Me dispara a la velocidad que le he dicho (hacia la direccion que apunto y a la velocidad que le he indicado)
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Layer bit test. For example, an object on layer 8 matches if bit 256 is set in
        // layerDetection.
        if (((1 << other.gameObject.layer) & layerDetection) != 0)
        {
            shoot = false;

            PlayerLife pl = other.GetComponent<PlayerLife>();
            CameraEffects.Instance.Shake();
            if (pl != null)
            {

                pl.SetDamage(damage);//Le doy esa cantidad de daño

            }
            Destroy(gameObject);

        }
        else if (other.gameObject.GetComponent<AttackDetection>() == null && other.gameObject.GetComponent<GameTraps>() == null)
        {
            Destroy(gameObject);
        }
        
    }
}
