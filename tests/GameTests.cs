using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the game's scene afresh and plays it with the stand-in's frames and input.
public class GameTests
{
    private GameScene scene = new GameScene(1);

    private GameObject Player1 => scene.characters[0];
    private GameObject Abogado => scene.characters[1];
    private GameObject Player2 => scene.characters[2];
    private GameObject Abogado2 => scene.characters[3];

    private static PlayerLife Life(GameObject character) => character.GetComponent<PlayerLife>();

    private static Vector2 At(GameObject o) => o.transform.position;

    private static void Place(GameObject o, Vector2 at) => o.transform.position = at;

    private static GameObject[] Stage() => Object.FindObjectsOfType<GameObject>().Where(o => o.name.EndsWith("(Clone)")).ToArray();

    private static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Host.Frame(0.02f);
        Input.SetKey(key, false);
    }

    private static void Hold(string axis, float value, float seconds)
    {
        Input.SetAxis(axis, value);
        Host.Play(seconds);
        Input.SetAxis(axis, 0);
        Host.Frame(0.02f);
    }

    // A key leaves the title; 6 s of story and 4 s of countdown later the players have the controls.
    private void StartRound(float timeToEvents = 1000)
    {
        scene.events.timeToEvents = timeToEvents;
        Press(KeyCode.Space);
        Host.Play(10.1f);
    }

    [Fact]
    public void AKeyLeavesTheTitleAndTheStorySlidesGoEveryTwoSeconds()
    {
        Host.Play(3);
        Assert.True(scene.canvases[0].activeSelf);
        Press(KeyCode.Space);
        Assert.False(scene.canvases[0].activeSelf);
        Host.Play(1.9f);
        foreach (GameObject slide in scene.canvases.Skip(1).Take(3))
        {
            Assert.True(slide.activeSelf);
            Host.Play(0.2f);
            Assert.False(slide.activeSelf);
            Host.Play(1.8f);
        }
        Assert.True(scene.manager.prepareCanvas.activeSelf);
    }

    [Fact]
    public void TheCountdownHandsOverTheControlsOnAStageOfFurnitureAndTraps()
    {
        Press(KeyCode.Space);
        Host.Play(6.1f);
        foreach (string shown in new[] { "3", "2", "1", "Objection!" })
        {
            Assert.Equal(shown, scene.manager.canvasText.text);
            Assert.False(Player1.GetComponent<Movement>().CanMove);
            Host.Play(1);
        }
        Assert.False(scene.manager.prepareCanvas.activeSelf);
        Assert.All(scene.characters, c => Assert.True(c.GetComponent<Movement>().CanMove && c.GetComponent<AttackDetection>().CanShoot));
        GameObject[] stage = Stage();
        Assert.Equal(scene.manager.stageZones.Count, stage.Length);
        Assert.All(scene.manager.stageZones, zone => Assert.Single(stage, o => At(o).x == zone.position.x && At(o).y == zone.position.y));
        Assert.True(stage.Count(o => o.name == "Furniture(Clone)") >= 3);
        Transform[] spawns = { scene.manager.player1Spawn, scene.manager.player1LawyerSpawn, scene.manager.player2Spawn, scene.manager.player2LawyerSpawn };
        Assert.Equal(spawns.Select(s => (Vector2)s.position), scene.characters.Select(At));
    }

    [Fact]
    public void TheAxesMoveACharacterOnlyOnceTheCountdownEndsAndNotDuringABlow()
    {
        Press(KeyCode.Space);
        Host.Play(9.9f);
        Input.SetAxis("Horizontal1", 1);
        Input.SetAxis("Vertical1", 1);
        Host.Play(0.08f);
        Assert.Equal(-6, At(Player1).x);
        Host.Play(1);
        Assert.InRange(At(Player1).x, -3.2f, -3);
        Assert.InRange(At(Player1).y, -2, -1.8f);
        Movement movement = Player1.GetComponent<Movement>();
        Assert.Equal(new Vector2(0.5f, -0.5f), movement.DirectionNormalized);
        Assert.Equal(-1, movement.Anim.GetFloat("Y"));
        Press(KeyCode.Q);
        Vector2 struck = At(Player1);
        Host.Play(0.16f);
        Assert.Equal(struck, At(Player1));
        Host.Play(0.1f);
        Assert.True(At(Player1).x > struck.x);
    }

    [Fact]
    public void ABlowHurtsAndPushesTheOtherSideInFrontOnly()
    {
        StartRound();
        Hold("Horizontal1", 1, 0.1f);
        Place(Player2, At(Player1) + new Vector2(1, 0));
        Place(Abogado, At(Player1) + new Vector2(1, 0.5f));
        Place(Abogado2, At(Player1) + new Vector2(-1.5f, 0));
        Press(KeyCode.Q);
        Host.Play(0.2f);
        Assert.Equal(2, Life(Player2).Life);
        Assert.InRange(At(Player2).x - At(Player1).x, 1.15f, 1.25f);
        Assert.True(scene.cameraShake.isPlaying);
        Assert.Equal(3, Life(Abogado).Life);
        Assert.Equal(3, Life(Abogado2).Life);
    }

    [Fact]
    public void ADashSpendsAChargeAndTheChargesComeBackAfterTheCoolDown()
    {
        StartRound();
        Hold("Horizontal1", 1, 0.1f);
        float x = At(Player1).x;
        for (int i = 0; i < 4; i++)
        {
            Press(KeyCode.E);
        }
        Host.Frame(0.02f);
        Assert.Equal(x + 3, At(Player1).x, 3);
        Assert.DoesNotContain(scene.icons[0], icon => icon.IsPlaying("BolaActive"));
        Host.Play(1.4f);
        Assert.InRange(Player1.GetComponent<AttackDetection>().PercentageCoolDown, 0.45f, 0.55f);
        Host.Play(1.6f);
        Assert.Single(scene.icons[0], icon => icon.IsPlaying("BolaActive"));
        Press(KeyCode.E);
        Host.Frame(0.02f);
        Assert.Equal(x + 4, At(Player1).x, 3);
    }

    [Fact]
    public void AShotPassesItsOwnSideAndTrapsHurtsTheOtherSideAndStopsOnFurniture()
    {
        StartRound();
        Hold("Horizontal3", 1, 0.1f);
        Vector2 from = At(Abogado);
        Place(Object.FindObjectsOfType<GameTraps>()[0].gameObject, from + new Vector2(1.5f, 0.5f));
        Place(Player1, from + new Vector2(3, 0));
        Place(Player2, from + new Vector2(5, 0));
        Press(KeyCode.X);
        Host.Play(5);
        Assert.Equal(3, Life(Player1).Life);
        Assert.Equal(2, Life(Player2).Life);
        Assert.Empty(Object.FindObjectsOfType<Projectil>());
        Place(Stage().First(o => o.name == "Furniture(Clone)"), from + new Vector2(2, 0.5f));
        Press(KeyCode.X);
        Host.Play(5);
        Assert.Empty(Object.FindObjectsOfType<Projectil>());
        Assert.Equal(2, Life(Player2).Life);
    }

    [Fact]
    public void ALawyerDiesOnceAtNoLifeAndCanNoLongerStrikeOrShoot()
    {
        StartRound();
        PlayerLife life = Life(Abogado2);
        int deaths = 0;
        life.PlayerDie += name => deaths++;
        life.SetDamage(1);
        Assert.Equal(2, life.Life);
        Assert.Equal(2 / 3f, life.barraVida.fillAmount, 3);
        life.SetDamage(2);
        life.SetDamage(1);
        Assert.True(life.isDead);
        Assert.Equal(1, deaths);
        Place(Player1, At(Abogado2) + new Vector2(0, 1));
        Press(KeyCode.N);
        Press(KeyCode.M);
        Host.Frame(0.02f);
        Assert.Equal(3, Life(Player1).Life);
        Assert.Empty(Object.FindObjectsOfType<Projectil>());
        Assert.False(scene.manager.finishCanvas.activeSelf);
    }

    [Theory]
    [InlineData(0, "Player 2 wins! Baby lose!")]
    [InlineData(2, "Player 1 wins! Baby lose!")]
    public void AParentsDeathShowsTheWinnerThenANewRoundResetsEveryone(int dead, string shown)
    {
        StartRound();
        GameObject[] stage = Stage();
        Hold("Horizontal1", 1, 0.5f);
        Press(KeyCode.E);
        Life(Abogado2).SetDamage(1);
        Life(scene.characters[dead]).SetDamage(3);
        Host.Play(1.1f);
        Assert.Equal(shown, scene.manager.finishText.text);
        Assert.True(scene.manager.finishCanvas.activeSelf);
        Assert.All(scene.characters, c => Assert.False(c.GetComponent<Movement>().CanMove));
        Host.Play(5);
        Assert.False(scene.manager.finishCanvas.activeSelf);
        Assert.Empty(stage.Intersect(Stage()));
        Assert.Equal(stage.Length, Stage().Length);
        Assert.Equal(-6, At(Player1).x);
        Assert.All(scene.characters.Select(Life), l => Assert.True(l.Life == 3 && l.barraVida.fillAmount == 1 && !l.isDead));
        Assert.All(scene.icons.SelectMany(i => i), icon => Assert.True(icon.IsPlaying("BolaActive")));
        Host.Play(4);
        Assert.True(Player1.GetComponent<Movement>().CanMove);
    }

    [Fact]
    public void FortyFiveSecondsWithNoDamageIsADrawAndWithDamageIsNot()
    {
        StartRound();
        Host.Play(42);
        Assert.Equal("Players Draw! Baby win!", scene.manager.finishGoodText.text);
        Assert.True(scene.manager.finishGoodCanvas.activeSelf);
        Host.Play(5);
        Life(Player1).SetDamage(1);
        Host.Play(50);
        Assert.False(scene.manager.finishGoodCanvas.activeSelf);
        Assert.False(scene.manager.finishCanvas.activeSelf);
    }

    [Fact]
    public void RainingMalletsHurtWhoIsUnderThemAndTheFollowingOneChasesTheParentWithMoreLife()
    {
        StartRound(5);
        Host.Play(1);
        Place(Abogado2, At(Object.FindObjectsOfType<Mallet>()[0].gameObject));
        Host.Play(5.5f);
        Assert.True(Life(Abogado2).Life < 3);
        Assert.Empty(Object.FindObjectsOfType<Mallet>());

        scene = new GameScene(2);
        StartRound(5);
        Life(Player1).SetDamage(1);
        Host.Play(6);
        Assert.Equal(2, Life(Player1).Life);
        Assert.Equal(2, Life(Player2).Life);
        Assert.Empty(Object.FindObjectsOfType<Mallet>());
    }

    [Fact]
    public void TrapSpikesRiseUnderACharacterHurtWhoStepsOnAndGoDownWhenAllHaveLeft()
    {
        StartRound();
        GameTraps trap = Object.FindObjectsOfType<GameTraps>()[0];
        SpriteRenderer spikes = trap.GetComponent<SpriteRenderer>();
        Place(Abogado, At(trap.gameObject));
        Host.Play(1.5f);
        Assert.Equal(3, Life(Abogado).Life);
        Host.Play(0.5f);
        Assert.Equal(2, Life(Abogado).Life);
        Assert.Equal("Spikes up", spikes.sprite.name);
        Place(Player1, At(trap.gameObject));
        Host.Frame(0.02f);
        Assert.Equal(2, Life(Player1).Life);
        Place(Abogado, Vector2.zero);
        Host.Play(1.2f);
        Assert.Equal("Spikes up", spikes.sprite.name);
        Place(Player1, Vector2.zero);
        Host.Play(1.2f);
        Assert.Equal("Spikes down", spikes.sprite.name);
    }
}
