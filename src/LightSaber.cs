/*
 * An empty subclass whose behaviour all comes from CombatCollision.
 */
using UnityEngine;

public class LightSaber : CombatCollision
{

}
