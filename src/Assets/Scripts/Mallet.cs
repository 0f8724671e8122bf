/*
 * Trigger that damages any object tagged Player entering its collider.
 */
using UnityEngine;

public class Mallet : MonoBehaviour
{
    public int damage = 1;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            other.gameObject.GetComponent<PlayerLife>().SetDamage(damage);
        }
    }
}
