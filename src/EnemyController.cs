/*
 * Drives an enemy that walks a NavMesh toward a stored target point and follows the "MainChar"
 * object whenever isChasing is set. Each frame, Update sets the destination first, then compares
 * the distance to the player with viewRange. Inside that range the enemy chases and its robot mesh
 * is shown. Outside it, the enemy chases only while PlayerDiscovered has marked the player
 * sighted, and the mesh is hidden unless isInsideSonar. Other code calls the public methods to
 * mark the player seen or lost, or to reveal the enemy by radio; radioDiscovered keeps the mesh
 * visible until EnemyRadioLost.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemyController : MonoBehaviour
{
    //Enemy Logic
    private NavMeshAgent myNavMesh;
    private MainCharController mainChar;
    public float viewRange;
    private Vector3 targetPos;
    public bool isChasing;
    public float moveSpeed;

    public bool isInsideSonar;
    private bool discovered;
    public GameObject sonarParticleFX;

    private bool radioDiscovered;
    private bool playerSighted;
    public GameObject sparksParticleFX;
    public GameObject alertIcon;

    //Enemy Appearance
    public GameObject robotMeshGroup;

    //Animation
    public Animator myAnimator;
    public bool isAnimating;

    //Polling Values
    public float signalLifeTime;

    private void Start()
    {
        myNavMesh = GetComponent<NavMeshAgent>();
        mainChar = GameObject.Find ("MainChar").GetComponent<MainCharController> ();
        myNavMesh.speed = moveSpeed;

        // Until the first chase the agent heads back to its spawn point. After a chase ends,
        // targetPos still holds the player's last position, so the enemy goes there.
        targetPos = transform.position;

        robotMeshGroup.SetActive(false);
        sonarParticleFX.SetActive(false);
        alertIcon.SetActive(false);
    }

    private void Update()
    {
        // MoveToPos runs before ProximitySense, so the destination uses the isChasing value from
        // the previous frame.
        MoveToPos ();
        ProximitySense ();

        // The animator parameter is written only while the animator's GameObject is active.
        if (myAnimator.gameObject.activeSelf)
            myAnimator.SetBool("chasingPlayer", isChasing);
    }

    private void MoveToPos()
    {
        myNavMesh.SetDestination(GetTargetPos());
    }

    private Vector3 GetTargetPos()
    {
        if (isChasing)
        {
            targetPos = mainChar.transform.position;

            return targetPos;
        }
        else
        {
            return targetPos;
        }
    }

    private void ProximitySense()
    {
        float distanceToTarget = Vector3.Distance(transform.position, mainChar.transform.position);

        if (distanceToTarget < viewRange)
        {
            isChasing = true;
            // This runs every frame in range. Each call starts a new alert coroutine, so the icon
            // stays on until one second after the last call.
            EnemyDiscovered();
        }
        else
        {
            // Beyond viewRange, the chase continues only while playerSighted is set by
            // PlayerDiscovered and not yet cleared by PlayerLost.
            isChasing = playerSighted;

            if (!isInsideSonar)
            {
                EnemyHidden();
            }
        }
    }

    public void PlayerDiscovered()
    {
        // A hiding player is ignored unless already sighted. In that case the chase is refreshed
        // instead.
        if (!mainChar.isHiding || playerSighted)
        {
            isChasing = true;
            playerSighted = true;
            sparksParticleFX.SetActive(true);
        }
    }

    public void PlayerLost()
    {
        isChasing = false;
        playerSighted = false;
        sparksParticleFX.SetActive(false);
    }

    public void EnemyDiscovered()
    {
        if (!radioDiscovered)
        {
            robotMeshGroup.SetActive(true);
            sonarParticleFX.SetActive(false);
            StartCoroutine(ActivateAlertIcon());

            discovered = true;
        }
    }

    public void EnemyRadioDiscovered()
    {
        robotMeshGroup.SetActive(true);

        radioDiscovered = true;
        discovered = true;

        StartCoroutine(ActivateAlertIcon());
    }

    public void EnemyRadioLost()
    {
        radioDiscovered = false;

        EnemyHidden();
    }

    public void EnemyHidden()
    {
        // A radio reveal keeps the mesh visible. EnemyRadioLost clears the flag before calling
        // here.
        if (!radioDiscovered)
        {
            robotMeshGroup.SetActive(false);

            // discovered is set only by a reveal. HideSignal clears it at once, so repeated hiding
            // calls start one sonar marker per reveal.
            if (discovered)
            {
                sonarParticleFX.SetActive(true);
                StartCoroutine(HideSignal());
            }
        }
    }

    private IEnumerator HideSignal()
    {
        discovered = false;
        // The real-time wait ignores Time.timeScale, so the marker still fades while the game is
        // paused.
        yield return new WaitForSecondsRealtime(signalLifeTime);
        sonarParticleFX.SetActive(false);
    }

    private IEnumerator ActivateAlertIcon()
    {
        alertIcon.SetActive(true);
        yield return new WaitForSecondsRealtime(1);
        alertIcon.SetActive(false);
    }

    private void RunAnimation(string animationName)
    {
        if (!isAnimating)
        {
            Debug.Log("Animation called");
            isAnimating = true;
        }
    }
}
