/*
 * Spike trap. The first player to enter starts StartTrap, which waits, blinks the sprite, damages
 * everyone still inside and arms the trap. While armed, any player entering is hurt at once. When
 * the tracked list empties, StopTrap waits trapUntilHides and disarms only if it is still empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameTraps : MonoBehaviour
{

    public Sprite[] spikesSprites;
    public float trapUntilAppears = 1f;
    public float trapUntilHides = 1f;
    public int trapDamage = 1;

    SpriteRenderer sr;
    BoxCollider2D bc2D;

    private bool damageMode = false;

    /// <summary>
    /// PlayerLife of each Player-tagged collider that entered and has not yet left.
    /// </summary>
    List<PlayerLife> plList = new List<PlayerLife>();

    public AudioSource asor;
    private bool preparing = false;

    private void Awake()
    {
        sr = transform.GetComponent<SpriteRenderer>();
        bc2D = transform.GetComponent<BoxCollider2D>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            plList.Add(other.gameObject.GetComponent<PlayerLife>());
            if (damageMode)
            {
                other.gameObject.GetComponent<PlayerLife>().SetDamage(trapDamage);
                StartCoroutine(Blinking(other.transform.GetChild(0).GetComponent<SpriteRenderer>()));
            }
            else if (!preparing)
            {
                StartCoroutine(StartTrap());
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // This runs for any collider leaving; removing one not in the list changes nothing.
        plList.Remove(other.gameObject.GetComponent<PlayerLife>());
        if(plList.Count < 1)
        {
            StartCoroutine(StopTrap());
        }
    }

    IEnumerator StopTrap()
    {
        yield return new WaitForSeconds(trapUntilHides);
        // The recheck keeps the trap armed if a player came back during the wait.
        if (plList.Count < 1)
        {
            damageMode = false;
            sr.sprite = spikesSprites[0];
        }
    }

    IEnumerator StartTrap()
    {
        preparing = true;
        yield return new WaitForSeconds(trapUntilAppears);
        sr.enabled = false;
        yield return new WaitForSeconds(0.2f);
        sr.enabled = true;
        yield return new WaitForSeconds(0.2f);
        sr.enabled = false;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = true;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = false;
        yield return new WaitForSeconds(0.05f);
        sr.enabled = true;
        yield return new WaitForSeconds(0.05f);
        sr.enabled = false;
        yield return new WaitForSeconds(0.05f);
        sr.enabled = true;
        // Only players still inside when the blinking ends are hit; one who left during it is
        // spared.
        for (int i = 0; i < plList.Count; i++)
        {
            plList[i].SetDamage(trapDamage);
            // The player's first child must carry a SpriteRenderer for the hit blink.
            StartCoroutine(Blinking(plList[i].transform.GetChild(0).GetComponent<SpriteRenderer>()));
        }
        asor.Play();
        damageMode = true;
        sr.sprite = spikesSprites[1];
        preparing = false;
    }

    IEnumerator Blinking(SpriteRenderer sre)
    {
        sre.enabled = false;
        yield return new WaitForSeconds(0.1f);
        sre.enabled = true;
        yield return new WaitForSeconds(0.1f);
        sre.enabled = false;
        yield return new WaitForSeconds(0.1f);
        sre.enabled = true;
        yield return new WaitForSeconds(0.1f);
        sre.enabled = false;
        yield return new WaitForSeconds(0.1f);
        sre.enabled = true;
    }
}
