/*
 * Lawyer variant of AttackDetection: the shoot key spawns a projectile ahead of the character and
 * spends one charge, while recharge and melee come from the base class.
 */
using UnityEngine;

public class Abogado : AttackDetection
{

    public Projectil projectile;
    public float timeDestroy = 8;


    private void Awake()
    {
        movement = GetComponent<Movement>();

        currentBullet = maxBullets; //Para darle los 3 proyectiles si es otra escena
    }

    private void Update()
    {
        HabilitySystem();

        AttackSystem();
    }

    protected override void OnButtonDown()
    {
        base.OnButtonDown();

        // The spawn point is offset by Direction, so the projectile starts in front of the
        // character.
        Projectil proyectil = Instantiate<Projectil>(projectile, movement.Direction + (Vector2)transform.position, Quaternion.identity);
        Destroy(proyectil.gameObject,timeDestroy);
        proyectil.Shoot(movement.DirectionNormalized, layer);

        // This runs after base.OnButtonDown, which uses currentBullet-1 to pick the icon to switch
        // off.
        currentBullet--;
    }
}
