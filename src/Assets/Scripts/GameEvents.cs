/*
 * Runs the hazard loop. StartEvents picks one of two events, waits timeToEvents, then runs it and
 * starts itself again. One event drops malletQuantity mallets at random spots, each driven by
 * MalletAnim. The other spawns one mallet that chases the player with more Life. Each mallet grows
 * for a number of frames, steps through its sprites, turns on its BoxCollider2D for a brief hit
 * window, shakes the camera and is destroyed. StopPlease ends the loop and removes the live
 * mallets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameEvents : MonoBehaviour
{

    public enum TheEvents
    {
        RainingMallet,
        FollowingMallet
    }

    private TheEvents events;

    public GameObject mallet;

    public float timeToEvents = 10f;
    /// <summary>
    /// This counts frames, not seconds, so growth time depends on frame rate: 200 gives 201 frames,
    /// because the counter is checked with &gt; after each yield.
    /// </summary>
    public float followingMalletFrames = 200f;
    public float followingMalletStoppedTime = 1f;
    public float followingMalletSpeed = 10f;
    /// <summary>
    /// Growth rate of the mallet's scale per second while it grows.
    /// </summary>
    public float malletSizeInTime = 1.5f;

    /// <summary>
    /// Delay in seconds between spawning successive raining mallets.
    /// </summary>
    public float malletTime;
    public int malletQuantity;

    public GameObject father;
    public GameObject mother;

    

    /// <summary>
    /// Needs at least four sprites: index 3 is shown while the mallet grows, then 0, 1 and 2 in
    /// turn before it hits.
    /// </summary>
    public Sprite[] malletSprites;

    private int randomNum;
    private Vector2 posic;
    private float step;
    private int fr;
    private bool escape = false;
    private GameObject malletObj;
    private SpriteRenderer malletSprite;

    private PlayerLife pl1;
    private PlayerLife pl2;

    private Transform moveToHere;

    /// <summary>
    /// Raining mallets, added as MalletAnim starts so StopPlease can destroy any still alive.
    /// </summary>
    List<GameObject> martillacos = new List<GameObject>();

    public AudioSource asor;

    public void StopPlease()
    {
        // This also stops the StartEvents loop, so StartAgain must be called to resume events.
        StopAllCoroutines();
        Destroy(malletObj);
        for (int i = 0; i < martillacos.Count; i++)
        {
            Destroy(martillacos[i]);
        }
        martillacos.Clear();
    }

    private void Start()
    {
    }

    public void StartAgain()
    {
        // Each call starts an independent self-restarting loop, so calls are paired with
        // StopPlease to avoid two loops running at once.
        StartCoroutine(StartEvents());
    }

    IEnumerator StartTest()
    {
        yield return new WaitForSeconds(timeToEvents);

        StartCoroutine(StartTest());
    }

    IEnumerator MalletAnim(GameObject malletOb)
    {
        martillacos.Add(malletOb);
        SpriteRenderer malletsp = malletOb.GetComponent<SpriteRenderer>();
        malletsp.sprite = malletSprites[3];

        int fra = 0;
        bool escapes = false;

        while (!escapes)
        {
            malletOb.transform.localScale += Vector3.one * Time.deltaTime * malletSizeInTime;

            yield return null;
            fra++;
            if (fra > followingMalletFrames)
            {
                escapes = true;
            }
        }
        yield return new WaitForSeconds(0.2f);
        malletsp.sprite = malletSprites[0];
        yield return new WaitForSeconds(0.05f);
        malletsp.sprite = malletSprites[1];
        yield return new WaitForSeconds(0.05f);
        asor.Play();
        // The collider is only on during the last 0.05 s before Destroy, so a player is hurt only
        // if inside at that moment.
        malletOb.GetComponent<BoxCollider2D>().enabled = true;
        malletsp.sprite = malletSprites[2];
        yield return new WaitForSeconds(0.05f);

        CameraEffects.Instance.Shake();

        Destroy(malletOb);
    }


    IEnumerator StartEvents()
    {
        // The integer overload excludes the maximum, so this gives 0 or 1.
        randomNum = UnityEngine.Random.Range(0, 2);
        yield return new WaitForSeconds(timeToEvents);

        switch (randomNum)
        {
            case 0:
                martillacos.Clear();

                for (int i = 0; i < malletQuantity; i++)
                {
                    // Integer ranges give x from -8 to 7 and y from -5 to 4.
                    posic = new Vector2(UnityEngine.Random.Range(-8, 8), UnityEngine.Random.Range(-5, 5));
                    StartCoroutine(MalletAnim(Instantiate(mallet, new Vector3(posic.x, posic.y, 0f), Quaternion.identity)));
                    // Spawns are staggered, so this event takes about malletQuantity times
                    // malletTime before the next cycle's wait.
                    yield return new WaitForSeconds(malletTime);
                }
                

                break;
            case 1:
                // These are fields shared across cycles, so they must be reset before each chase.
                fr = 0;
                escape = false;

                pl1 = father.GetComponent<PlayerLife>();
                pl2 = mother.GetComponent<PlayerLife>();

                // The chase targets the player with more Life, e.g. 3 against 2 picks father; a
                // tie is settled by a coin flip.
                if (pl1.Life > pl2.Life)
                {
                    malletObj = Instantiate(mallet, father.transform.position, Quaternion.identity);
                    moveToHere = father.transform;
                }
                else if (pl1.Life < pl2.Life)
                {
                    malletObj = Instantiate(mallet, mother.transform.position, Quaternion.identity);
                    moveToHere = mother.transform;
                }
                else if(UnityEngine.Random.Range(0,2) == 0)
                {
                    malletObj = Instantiate(mallet, father.transform.position, Quaternion.identity);
                    moveToHere = father.transform;
                }else
                {
                    malletObj = Instantiate(mallet, mother.transform.position, Quaternion.identity);
                    moveToHere = mother.transform;
                }

                malletSprite = malletObj.GetComponent<SpriteRenderer>();
                malletSprite.sprite = malletSprites[3];

                while (!escape)
                {
                    
                    step = followingMalletSpeed * Time.deltaTime;
                    // MoveTowards keeps following the target's current position at
                    // followingMalletSpeed units per second without overshooting.
                    malletObj.transform.position = Vector3.MoveTowards(malletObj.transform.position, moveToHere.position, step);
                    malletObj.transform.localScale += Vector3.one * Time.deltaTime * malletSizeInTime;

                    yield return null;
                    fr++;
                    if (fr > followingMalletFrames)
                    {
                        escape = true;
                    }
                }
                yield return new WaitForSeconds(0.2f);
                malletSprite.sprite = malletSprites[0];
                yield return new WaitForSeconds(0.05f);
                malletSprite.sprite = malletSprites[1];
                yield return new WaitForSeconds(0.05f);
                asor.Play();
                malletObj.GetComponent<BoxCollider2D>().enabled = true;
                malletSprite.sprite = malletSprites[2];
                yield return new WaitForSeconds(0.05f);

                CameraEffects.Instance.Shake();

                Destroy(malletObj);

                break;
        }

        // The loop restarts itself here and ends only when StopAllCoroutines runs.
        StartCoroutine(StartEvents());
    }
}
