// Does the engine's part: builds a level, walks the player along the x axis and runs frames.
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

Level level = new Level();
EnemyController enemy = level.enemy;
// With no arguments the player visits x = 12, 3 and 9 in turn; each argument must parse as a
// float.
foreach (string x in args.Length > 0 ? args : new[] { "12", "3", "9" })
{
    level.player.transform.position = new Vector3(float.Parse(x), 0, 0);
    // Two frames per position, as LevelTests.MovePlayer runs, before the enemy's state is printed.
    Engine.RunFrame();
    Engine.RunFrame();
    Console.WriteLine($"player x={x}: chasing={enemy.isChasing}, heading to x={level.agent.destination.x}, " +
        $"mesh={enemy.robotMeshGroup.activeSelf}, alert={enemy.alertIcon.activeSelf}, sonar={enemy.sonarParticleFX.activeSelf}");
}

level.game.PlayerVictory();
Console.WriteLine($"game state: {level.game.currentGameState}, win screen: {level.game.winScreenUI.activeSelf}");
// Polls every 10 ms, running a frame each time, until the active scene's build index is no longer
// 0.
while (SceneManager.GetActiveScene().buildIndex == 0)
{
    Thread.Sleep(10);
    Engine.RunFrame();
}
Console.WriteLine($"next level: build index {SceneManager.GetActiveScene().buildIndex}");
