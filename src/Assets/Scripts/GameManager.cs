/*
 * Runs the round cycle. The first key press on the title screen starts Story, which hides three
 * intro canvases two seconds apart and then calls StartGame. Prepare builds the stage, counts down
 * and gives control to all four characters. Awake hooks FinishGame to every PlayerLife death
 * event, and the dead object's name decides what happens: a round loss, a draw, or a lawyer losing
 * its attacks. RestartGame freezes and resets everyone, stops GameEvents and starts the next
 * round. GoodFinish declares a draw after 45 s if no damage was taken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; PlayerLife.SetDamage reaches it to clear noDamage.
	/// </summary>
	public static GameManager Instance;

	public GameEvents ge;
	

	public List<Transform> stageZones = new List<Transform>();

	public List<GameObject> fornitures = new List<GameObject>();

	/// <summary>
	/// Objects spawned for the current stage, destroyed when the next stage is built.
	/// </summary>
	private List<GameObject> rubbish = new List<GameObject>();

	private bool initialMenu = true;

	public GameObject screen;

	public GameObject prepareCanvas;
	public Text canvasText;

	public GameObject finishCanvas;
	public Text finishText;

	public GameObject finishGoodCanvas;
	public Text finishGoodText;

	public GameObject pl1;
	public GameObject pl1Lawyer;
	public GameObject pl2;
	public GameObject pl2Lawyer;

	public Transform player1Spawn;
	public Transform player1LawyerSpawn;
	public Transform player2Spawn;
	public Transform player2LawyerSpawn;

	private AttackDetection ad1;
	private AttackDetection ad1l;
	private AttackDetection ad2;
	private AttackDetection ad2l;

	public GameObject trap;

	private int fornituresNum;
	private int trapsNum;

	private PlayerLife life1;
	private PlayerLife life1Lawyer;
	private PlayerLife life2;
	private PlayerLife life2Lawyer;

	private GameObject rub;

	[HideInInspector]
	public bool noDamage = true;

    private void Awake()
    {
		Instance = this;

		ad1 = pl1.GetComponent<AttackDetection>();
		ad1l = pl1Lawyer.GetComponent<AttackDetection>();
		ad2 = pl2.GetComponent<AttackDetection>();
		ad2l = pl2Lawyer.GetComponent<AttackDetection>();
		life1 = pl1.GetComponent<PlayerLife>();
        life1Lawyer = pl1Lawyer.GetComponent<PlayerLife>();
        life2 = pl2.GetComponent<PlayerLife>();
        life2Lawyer = pl2Lawyer.GetComponent<PlayerLife>();


		// The object names of these four must match the strings compared in FinishGame.
		life1.PlayerDie += FinishGame;
		life2.PlayerDie += FinishGame;
        life1Lawyer.PlayerDie += FinishGame;
        life2Lawyer.PlayerDie += FinishGame;
	}

    private void Update()
    {
        if (initialMenu && Input.anyKey)
        {
			// Cleared here so the title screen reacts only to the first key press.
			initialMenu = false;
			screen.SetActive(false);
			StartCoroutine(Story());
        }
    }

	public GameObject canvas1;
	public GameObject canvas2;
	public GameObject canvas3;

	IEnumerator Story()
    {
		yield return new WaitForSeconds(2f);
		canvas1.SetActive(false);
		yield return new WaitForSeconds(2f);
		canvas2.SetActive(false);
		yield return new WaitForSeconds(2f);
		canvas3.SetActive(false);

		StartGame();
    }

	void FinishGame(string theName)
	{
		// This runs for every name, so a lawyer's death also cancels this round's GoodFinish
		// timer; GameEvents coroutines are not affected.
		StopAllCoroutines();

		// The loser's object name decides the text: Player1 dying means player 2 wins.
		if (theName == "Player1")
		{
			finishText.text = "Player 2 wins! Baby lose!";
			StartCoroutine(RestartGame(finishCanvas));
		}else if(theName == "Player2")
		{
			finishText.text = "Player 1 wins! Baby lose!";
			StartCoroutine(RestartGame(finishCanvas));
		}
        else if (theName == "all")
        {
            finishGoodText.text = "Players Draw! Baby win!";
            StartCoroutine(RestartGame(finishGoodCanvas));
		}
        else if (theName == "Abogado")
        {
			// Both shooting and melee check canShoot, so the lawyer can still move but not attack,
			// and the round continues.
			ad1l.CanShoot = false;

		}else if (theName == "Abogado2")
        {
			ad2l.CanShoot = false;
		}
	}

	IEnumerator RestartGame(GameObject go)
	{
		// Everyone is frozen during the one-second pause before the result canvas appears.
		ad1.ActiveControl(false);
		ad1l.ActiveControl(false);
		ad2.ActiveControl(false);
		ad2l.ActiveControl(false);

		yield return new WaitForSeconds(1f);

		go.SetActive(true);
		ad1.ActiveControl(false);
		// ResetAll restores charges, the cooldown bar and animations, but control stays off until
		// Prepare re-enables it.
		ad1.ResetAll();
		ad1l.ActiveControl(false);
		ad1l.ResetAll();
		ad2.ActiveControl(false);
		ad2.ResetAll();
		ad2l.ActiveControl(false);
		ad2l.ResetAll();

		// Clears hazard events and live mallets; GenerateStage starts them again.
		ge.StopPlease();

		yield return new WaitForSeconds(5f);

		go.SetActive(false);

		StartGame();
	}

	public void StartGame()
	{
		StartCoroutine(Prepare());
	}

	IEnumerator Prepare()
	{
		// The stage and its event and draw timers start before the countdown, while controls are
		// still off.
		GenerateStage();
		prepareCanvas.SetActive(true);
		canvasText.text = "3";
		yield return new WaitForSeconds(1);
		canvasText.text = "2";
		yield return new WaitForSeconds(1);
		canvasText.text = "1";
		yield return new WaitForSeconds(1);
		canvasText.text = "Objection!";
		yield return new WaitForSeconds(1);
		prepareCanvas.SetActive(false);
		ad1.ActiveControl(true);
		ad1l.ActiveControl(true);
		ad2.ActiveControl(true);
		ad2l.ActiveControl(true);
	}

	IEnumerator GoodFinish()
    {
		yield return new WaitForSeconds(45f);

        if (noDamage)
        {
			FinishGame("all");
        }
    }

	public void GenerateStage()
	{
		noDamage = true;
		// Started each round, and cancelled by FinishGame's StopAllCoroutines.
		StartCoroutine(GoodFinish());

		ge.StartAgain();

		for (int i = 0; i < rubbish.Count; i++)
		{
			Destroy(rubbish[i]);
		}

		rubbish.Clear();

		pl1.transform.position = player1Spawn.position;
		pl1Lawyer.transform.position = player1LawyerSpawn.position;
		pl2.transform.position = player2Spawn.position;
		pl2Lawyer.transform.position = player2LawyerSpawn.position;
		pl1.SetActive(true);
		pl1Lawyer.SetActive(true);
		pl2.SetActive(true);
		pl2Lawyer.SetActive(true);

		life1.Life = life1.MaxLife;
		life1Lawyer.Life = life1Lawyer.MaxLife;
		life2.Life = life2.MaxLife;
		life2Lawyer.Life = life2Lawyer.MaxLife;

		life1.barraVida.fillAmount = 1;
		life1Lawyer.barraVida.fillAmount = 1;
		life2.barraVida.fillAmount = 1;
		life2Lawyer.barraVida.fillAmount = 1;

		life1.isDead = false;
		life1Lawyer.isDead = false;
		life2.isDead = false;
		life2Lawyer.isDead = false;

		// The integer Range excludes the maximum: with 8 zones fornituresNum is 3 to 6, and
		// trapsNum takes the rest, e.g. 5 and 3.
		fornituresNum = UnityEngine.Random.Range(3, stageZones.Count-1);
		trapsNum = stageZones.Count - fornituresNum;

		for (int i = 0; i < stageZones.Count; i++)
		{
			// && binds before ||. The two counters always sum to the zones left, so heads places
			// furniture while its quota lasts, tails or an empty furniture quota places a trap,
			// and running out of traps forces furniture. The stage ends with exactly the chosen
			// counts in random order.
			if(UnityEngine.Random.Range(0,2) == 0 && fornituresNum > 0 || trapsNum < 1)
            {
				rub = Instantiate(fornitures[UnityEngine.Random.Range(0, fornitures.Count)], stageZones[i].transform.position, Quaternion.identity);

				fornituresNum--;

				rubbish.Add(rub);
			}
            else
            {
				rub = Instantiate(trap, stageZones[i].transform.position, Quaternion.identity);
				trapsNum--;
				rubbish.Add(rub);
			}
		}
	}
}
