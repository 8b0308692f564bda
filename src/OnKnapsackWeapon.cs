/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnKnapsackWeapon : MonoBehaviour
{
}
