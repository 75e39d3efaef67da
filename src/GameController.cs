/*
 * Keeps the game state and ends the level once. The first call to PlayerDefeated or PlayerVictory
 * sets the state and shows its screen. After three real-time seconds it reloads the current scene
 * or loads the next one. endGameState blocks the other outcome from taking over afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public enum gameState { paused, active, gameOver, gameWon };
    public gameState currentGameState;

    public GameObject winScreenUI;
    public GameObject loseScreenUI;

    private bool endGameState;

    void Start ()
    {
        currentGameState = gameState.active;
    }

    public void PlayerDefeated()
    {
        // If the player wins and is then defeated, the defeat call does nothing and the win screen
        // and next-level load stand.
        if (!endGameState)
        {
            currentGameState = gameState.gameOver;
            loseScreenUI.SetActive(true);

            endGameState = true;
            StartCoroutine(RestartLevel());
        }
    }

    public void PlayerVictory()
    {
        if (!endGameState)
        {
            currentGameState = gameState.gameWon;
            winScreenUI.SetActive(true);

            endGameState = true;
            StartCoroutine(NextLevel());
        }
    }

    IEnumerator RestartLevel()
    {
        yield return new WaitForSecondsRealtime(3);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    IEnumerator NextLevel()
    {
        yield return new WaitForSecondsRealtime(3);
        // The next level is chosen by build order, so scene index 2 loads index 3.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
