using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the Game and Boss scenes by tapping and stepping frames, then checks how the game's
/// scripts behave. It covers the pendulum's swing, the timed target copies, and how axes are
/// thrown, flown, stuck or dropped. It also checks scoring, winning and losing, and boss damage.
/// Contacts are delivered through Scenes.Hit, and times are advanced with Engine.Run.
/// </summary>
public class PlayTests : EngineTest
{
    /// <summary>
    /// The tests treat the last axe found as the one thrown by the latest tap.
    /// </summary>
    static AxeController Axe() => Object.FindObjectsOfType<AxeController>().Last();
    static UIGamePlay Ui() => Object.FindObjectOfType<UIGamePlay>();

    [Theory]
    [InlineData(30f, -30f)]
    [InlineData(0f, 180f)]
    public void PendulumSwingsBetweenItsAnglesAndTurnsAtEach(float begin, float end)
    {
        PendulumRotate pendulum = new GameObject("Pendulum").AddComponent<PendulumRotate>();
        pendulum.m_BeginAngleZ = begin;
        pendulum.m_EndAngleZ = end;
        pendulum.m_Speed = 70f;
        float low = Math.Min(begin, end), high = Math.Max(begin, end), min = begin, max = begin;
        for (int i = 0; i < 400; i++)
        {
            Engine.Step();
            float z = pendulum.transform.rotation.eulerAngles.z;
            // Angles are stored in 0..360, so anything above 270 is read as negative. For example,
            // -30 is stored as 330 and read back as -30. For the 0..180 case, 180 stays as it is.
            z = z > 270f ? z - 360f : z;
            min = Math.Min(min, z);
            max = Math.Max(max, z);
        }
        // Each end must be reached and overshot by no more than 1.2 degrees.
        Assert.InRange(min, low - 1.2f, low);
        Assert.InRange(max, high, high + 1.2f);
    }

    [Fact]
    public void TargetEmitterMakesACopyEachIntervalThatGoesTenSecondsLater()
    {
        Load("Game");
        Func<GameObject[]> copies = () => Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == "EmittedTargetMover(Clone)").ToArray();
        // No copy exists at 4.9 s, and one exists by 5.1 s, so copies come every 5 s. The template
        // itself is not found by name.
        Engine.Run(4.9f);
        Assert.Empty(copies());
        Assert.Null(GameObject.Find("EmittedTargetMover"));
        Engine.Run(0.2f);
        GameObject first = Assert.Single(copies());
        Engine.Run(5f);
        Assert.Equal(2, copies().Length);
        Engine.Run(4.8f);
        Assert.True(first);
        Engine.Run(0.2f);
        // The first copy, made at 5 s, is alive at 14.9 s and gone at 15.1 s, a lifetime of 10 s.
        // The copy made at 15 s keeps the count at 2.
        Assert.False(first);
        Assert.Equal(2, copies().Length);
    }

    [Fact]
    public void EachTapThrowsOneOfTheLevelsAxesUntilTheyAreUsedOrTheRoundIsWon()
    {
        Load("Game");
        Tap(100f, 200f);
        Transform holder = Axe().transform.parent;
        Assert.Equal("FireAxe(Clone)", holder.gameObject.name);
        // The camera stub divides pixels by 100, so the tap at (100, 200) becomes (1, 2). The
        // thrown holder is expected at (1, 1.4, 1).
        Assert.Equal((1f, 1.4f, 1f), (holder.position.x, holder.position.y, holder.position.z));
        // Seven taps in all against level 1's six axes, so the last tap throws nothing and the
        // round is marked as out of axes.
        for (int i = 0; i < 6; i++) Tap(100f, 200f);
        Assert.Equal(6, Object.FindObjectsOfType<AxeController>().Length);
        Assert.True(Ui().axeOver);

        Load("Game");
        // Once the round is won, a tap throws no axe.
        Ui().win = true;
        Tap(100f, 200f);
        Assert.Empty(Object.FindObjectsOfType<AxeController>());
    }

    [Fact]
    public void AFlyingAxeSpinsMovesForwardAndShrinksWithTheFireSwingOnlyBeforeABoss()
    {
        Load("Game");
        Tap(0f, 0f);
        Engine.Step();
        AxeController axe = Axe();
        // After one frame the axe is at scale 7.17, and after 2 s more it is at 0.9, both compared
        // to 2 decimals.
        Assert.Equal(7.17f, axe.transform.localScale.x, 2);
        Assert.Equal(5f, axe.transform.rotation.eulerAngles.x, 3);
        Assert.Equal(5f, axe.rb.velocity.z);
        Assert.Equal("Swing", axe.GetComponent<AudioSource>().clip.name);
        Engine.Run(2f);
        Assert.Equal(0.9f, axe.transform.localScale.x, 2);

        Load("Boss");
        Tap(0f, 0f);
        // Only in the Boss scene does the throw use the FireSwing clip and show a Fire object.
        Assert.Equal("FireSwing", Axe().GetComponent<AudioSource>().clip.name);
        Assert.NotNull(GameObject.Find("Fire"));
    }

    [Fact]
    public void AnAxeThatMeetsAWallOrATrapFallsAndIsGoneAfterThreeSeconds()
    {
        foreach (string obstacle in new[] { "Wall", "Trap" })
        {
            Load("Game");
            Tap(0f, 0f);
            Scenes.Hit(obstacle);
            AxeController axe = Axe();
            Assert.True(axe.rb.useGravity);
            Assert.Equal(RigidbodyConstraints.None, axe.rb.constraints);
            Engine.Run(2.9f);
            // The dropped axe must survive 2.9 s and be gone by 3.1 s.
            Assert.True(axe);
            Engine.Run(0.2f);
            Assert.False(axe);
        }
    }

    [Fact]
    public void AnAxeStuckInWoodSitsWhereTappedAndMovesWithTheWood()
    {
        Load("Game");
        Tap(300f, 400f);
        Scenes.Hit("Wood");
        AxeController axe = Axe();
        // The tap at (300, 400) maps to (3, 4), and the stuck axe is expected at (3, 3.4, 9). Its
        // holder is parented to the board, so it follows the wood.
        Assert.Equal((3f, 3.4f, 9f), (axe.transform.position.x, axe.transform.position.y, axe.transform.position.z));
        Assert.Same(GameObject.Find("WoodBoard").transform, axe.transform.parent.parent);
        BoxCollider blade = axe.transform.parent.GetChild(1).GetComponent<BoxCollider>();
        Assert.True(blade.isTrigger && blade.enabled);
        Engine.Run(0.1f);
        // The blade's trigger is enabled at the moment of sticking and switched off within 0.1 s.
        Assert.False(blade.enabled);
    }

    [Fact]
    public void HittingTargetsScoresShattersThemSavesTheBestAndWins()
    {
        Load("Game");
        // The best score is zeroed so that the first 10 points become a new best, written to
        // prefs.
        GameData.Instance.BestScore = 0;
        Tap(0f, 0f);
        Scenes.Hit("Target1");
        Assert.Equal("SCORE: 10", GameObject.Find("Score").GetComponent<Text>().text);
        GameObject piece = GameObject.Find("Target1");
        Assert.Equal("Untagged", piece.tag);
        Assert.True(piece.GetComponent<Rigidbody>().useGravity);
        Assert.Null(GameObject.Find("Target1Mover").GetComponent<MovementScript>());
        Assert.Equal(10, PlayerPrefs.GetInt("BestScore"));
        Assert.False(Ui().win);
        Scenes.Hit("Target2");
        // A second contact by the same axe adds no score.
        Assert.Equal("SCORE: 10", GameObject.Find("Score").GetComponent<Text>().text);

        Tap(0f, 0f);
        Scenes.Hit("Target2");
        Assert.NotNull(GameObject.Find("Target2Mover").GetComponent<MovementScript>());
        // A new axe hitting Target2 wins the round. Target2Mover keeps its MovementScript, unlike
        // Target1Mover after its hit.
        Assert.True(Ui().win);
        Engine.Run(5.1f);
        // The shattered pieces are gone within 5.1 s.
        Assert.Null(GameObject.Find("Target1"));
    }

    [Fact]
    public void HittingADangerLosesTheRound()
    {
        Load("Game");
        Transform board = GameObject.Find("DangerBoard").transform;
        // The board is detached from its parent so the check below shows the axe attaches to the
        // board itself.
        board.parent = null;
        Tap(0f, 0f);
        Scenes.Hit("Danger");
        Assert.True(Ui().lose);
        Assert.Same(board, Axe().transform.parent.parent);
        Tap(0f, 0f);
        // After the loss, a tap throws no further axe.
        Assert.Single(Object.FindObjectsOfType<AxeController>());
    }

    [Fact]
    public void EachBossHitTakesItsDamageUntilTheBossFalls()
    {
        Load("Boss");
        BossScript boss = Object.FindObjectOfType<BossScript>();
        Slider slider = Object.FindObjectOfType<Slider>();
        // The slider starts at the boss's 30 health. A head hit takes 10. The arm hit and the
        // second head hit together take the remaining 20, and the Player survives until the boss
        // falls.
        Assert.Equal(30f, slider.value);
        Tap(0f, 0f);
        Scenes.Hit("BossHead");
        Assert.Equal(20f, boss.health);
        Assert.Equal(20f, slider.value);
        Tap(0f, 0f);
        Scenes.Hit("BossArm");
        Assert.NotNull(GameObject.Find("Player"));
        Tap(0f, 0f);
        Scenes.Hit("BossHead");
        Assert.Equal(0f, boss.health);
        Assert.False(slider.gameObject.activeSelf);
        Assert.True(GameObject.Find("BossArm").GetComponent<Rigidbody>().useGravity);
        Assert.Null(GameObject.Find("Player"));
        Assert.Null(GameObject.Find("Rider"));
    }
}
