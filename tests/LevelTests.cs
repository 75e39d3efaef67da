/*
 * Tests the level with xunit facts that move the player, step frames by hand and check the enemy's
 * visibility, chase and effects, and the game's end screens and scene changes. Each test instance
 * loads scene 1, builds a fresh Level, shortens the signal life and parks the player at x=20. The
 * tests share the static active scene, so parallel runs are disabled.
 */
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
    /// <summary>
    /// Starts when the test object is built, so RunUntil's 5 s limit and the 3 s checks count from
    /// the constructor.
    /// </summary>
    readonly Stopwatch clock = Stopwatch.StartNew();
    readonly MainCharController player;
    readonly EnemyController enemy;
    readonly GameController game;
    readonly Level level;

    public LevelTests()
    {
        SceneManager.LoadScene(1);
        level = new Level();
        (player, enemy, game) = (level.player, level.enemy, level.game);
        // 0.2 s instead of 2 keeps the wait for the sonar signal to fade short.
        enemy.signalLifeTime = 0.2f;
        MovePlayer(20);
    }

    void MovePlayer(float x)
    {
        player.transform.position = new Vector3(x, 0, 0);
        Engine.RunFrame();
        Engine.RunFrame();
    }

    /// <summary>
    /// Sleeps 10 ms and runs a frame until done holds or 5 s have passed, then returns done's final
    /// value, so a timeout gives false.
    /// </summary>
    bool RunUntil(Func<bool> done)
    {
        while (!done() && clock.Elapsed.TotalSeconds < 5)
        {
            Thread.Sleep(10);
            Engine.RunFrame();
        }
        return done();
    }

    [Fact]
    public void ProximityShowsAndChasesThePlayerThenLeavesASonarSignal()
    {
        Assert.False(enemy.robotMeshGroup.activeSelf || enemy.isChasing);
        Assert.Equal(new Vector3(0, 0, 2), level.agent.destination);

        // x=3 is √13 ≈ 3.6 from the enemy at (0, 0, 2), inside view range 5; x=9 is about 9.2
        // away.
        MovePlayer(3);
        Assert.True(enemy.isChasing && enemy.myAnimator.GetBool("chasingPlayer"));
        Assert.Equal(new Vector3(3, 0, 0), level.agent.destination);
        Assert.True(enemy.robotMeshGroup.activeSelf && enemy.alertIcon.activeSelf);

        MovePlayer(9);
        MovePlayer(15);
        // After x=9 and x=15 the chase must be dropped, with the destination left at x=9.
        Assert.True(enemy.sonarParticleFX.activeSelf && !enemy.robotMeshGroup.activeSelf && !enemy.isChasing);
        Assert.Equal(new Vector3(9, 0, 0), level.agent.destination);
        Assert.True(RunUntil(() => !enemy.sonarParticleFX.activeSelf && !enemy.alertIcon.activeSelf));
    }

    [Fact]
    public void InsideSonarADiscoveredEnemyStaysVisibleOutOfRange()
    {
        enemy.isInsideSonar = true;
        MovePlayer(3);
        MovePlayer(9);
        Assert.True(enemy.robotMeshGroup.activeSelf);
    }

    [Fact]
    public void SightChasesAHidingPlayerOnlyOnceSighted()
    {
        // PlayerDiscovered is called directly, without frames: a hiding player starts no chase
        // until one unhidden sighting, and PlayerLost resets that.
        player.isHiding = true;
        enemy.PlayerDiscovered();
        Assert.False(enemy.isChasing || enemy.sparksParticleFX.activeSelf);

        player.isHiding = false;
        enemy.PlayerDiscovered();
        Assert.True(enemy.isChasing && enemy.sparksParticleFX.activeSelf);
        player.isHiding = true;
        enemy.PlayerDiscovered();
        MovePlayer(15);
        Assert.True(enemy.isChasing);

        enemy.PlayerLost();
        enemy.PlayerDiscovered();
        Assert.False(enemy.isChasing || enemy.sparksParticleFX.activeSelf);
    }

    [Fact]
    public void RadioKeepsTheEnemyShownUntilLost()
    {
        enemy.EnemyRadioDiscovered();
        Engine.RunFrame();
        Assert.True(enemy.robotMeshGroup.activeSelf && enemy.alertIcon.activeSelf);

        enemy.EnemyRadioLost();
        Assert.True(enemy.sonarParticleFX.activeSelf && !enemy.robotMeshGroup.activeSelf);
    }

    [Fact]
    public void DefeatCountsOnceAndReloadsTheLevelAfterThreeSeconds()
    {
        // The victory after a defeat must leave the state at gameOver.
        game.PlayerDefeated();
        game.PlayerVictory();
        Assert.Equal(GameController.gameState.gameOver, game.currentGameState);
        Assert.True(game.loseScreenUI.activeSelf && !game.winScreenUI.activeSelf);

        // The reload shows as MainChar no longer being found, at least 3 s after construction,
        // back at build index 1.
        Assert.True(RunUntil(() => GameObject.Find("MainChar") == null) && clock.Elapsed.TotalSeconds >= 3);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void VictoryShowsTheWinScreenAndLoadsTheNextLevelAfterThreeSeconds()
    {
        game.PlayerVictory();
        Assert.Equal(GameController.gameState.gameWon, game.currentGameState);
        Assert.True(game.winScreenUI.activeSelf);

        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == 2) && clock.Elapsed.TotalSeconds >= 3);
    }
}
