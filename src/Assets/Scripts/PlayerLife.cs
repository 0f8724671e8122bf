using UnityEngine;
using UnityEngine.UI;

public class PlayerLife : MonoBehaviour
{

    public event System.Action<string> PlayerDie;
	public Image barraVida;
    public Animator anim;

    [SerializeField] private int maxLife = 1;

    private int life;

    public int Life
    {
        get
        {
            return life;
        }
        set
        {
            life = value;
        }
    }

    public int MaxLife
    {
        get
        {
            return maxLife;
        }
        set
        {
            maxLife = value;
        }
    }

    public bool isDead;


    public AudioSource aso;


    private void Awake()
    {
        life = maxLife;//Si estoy muel me deja el life al maximo en cuanto se llame a la funcion
    }



    /// <summary>
    /// Any hit clears GameManager's draw flag. isDead makes death fire once, and GameManager clears
    /// it each round.
    /// </summary>
    public void SetDamage(int damage)
    {
        life -= damage;//Le estoy restando vida
		anim.SetTrigger("Daño");
        GameManager.Instance.noDamage = false;
		// For example, life 1 of maxLife 3 gives a fill of 0.33.
		barraVida.fillAmount = (float)life / maxLife;
        aso.Play();
        if (life <= 0 && !isDead)
        {
			anim.SetBool("Muerto",true);
            isDead = true;
            life = 0;
            if (PlayerDie != null)
            {
                // GameManager decides the round's outcome from this GameObject name.
                PlayerDie(gameObject.name);//la funcion la llama este gameobject con su nombre
            }
        }
    }
}
