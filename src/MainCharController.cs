/*
 * A player component holding only a public hiding flag.
 */
using UnityEngine;

public class MainCharController : MonoBehaviour
{
    public bool isHiding;
}
