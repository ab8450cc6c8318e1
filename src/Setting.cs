/*
 * Declares an empty plain class that carries no data or behaviour.
 */
using UnityEngine;

public class Setting
{
}
