using UnityEngine;
using UnityEngine.UI;

public class PlayerControl : AttackDetection
{
    public float speedFlash = 2; //Velocidad del flash 

    private void Awake()
    {
        movement = GetComponent<Movement>();

        currentBullet = maxBullets;//Para darle los 3 proyectiles si es otra escena
    }

    private void Update()
    {
		HabilitySystem();

		AttackSystem();
	}

    protected override void OnButtonDown()
    {
		base.OnButtonDown();

		// Dash: teleports speedFlash times the facing vector. For example, (0.5, 0) with
		// speedFlash 2 moves 1 unit right.
		movement.AddForce(movement.DirectionNormalized * speedFlash,true);

		currentBullet--;
	}
}
