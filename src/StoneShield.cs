/*
 * An empty subclass whose behaviour all comes from Weapon.
 */
using UnityEngine;

public class StoneShield : Weapon
{

}
