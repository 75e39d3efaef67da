/*
 * Builds a level's objects in code: a player, an enemy robot carrying a navigation agent and a
 * controller with its mesh, animator, effect and icon objects, and a game controller with two end
 * screens. The robot stands at (0, 0, 2) with view range 5, speed 3.5 and signal life 2. The
 * sparks object and both screens start inactive.
 */
using UnityEngine;
using UnityEngine.AI;

// A level's objects, as the engine makes them from its scene.
public class Level
{
    public MainCharController player;
    public NavMeshAgent agent;
    public EnemyController enemy;
    public GameController game;

    public Level()
    {
        player = new GameObject("MainChar").AddComponent<MainCharController>();
        GameObject robot = new GameObject("Enemy");
        robot.transform.position = new Vector3(0, 0, 2);
        agent = robot.AddComponent<NavMeshAgent>();
        enemy = robot.AddComponent<EnemyController>();
        enemy.viewRange = 5;
        enemy.moveSpeed = 3.5f;
        enemy.signalLifeTime = 2;
        enemy.robotMeshGroup = new GameObject("RobotMesh");
        enemy.myAnimator = enemy.robotMeshGroup.AddComponent<Animator>();
        enemy.sonarParticleFX = new GameObject("SonarFX");
        enemy.sparksParticleFX = Hidden("SparksFX");
        enemy.alertIcon = new GameObject("AlertIcon");
        game = new GameObject("GameController").AddComponent<GameController>();
        game.winScreenUI = Hidden("WinScreen");
        game.loseScreenUI = Hidden("LoseScreen");
    }

    /// <summary>
    /// Deactivates the new object before returning it, so it starts hidden.
    /// </summary>
    static GameObject Hidden(string name)
    {
        GameObject hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }
}
