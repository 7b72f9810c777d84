/*
 * Empty class with no members; its instances carry no data or behavior.
 */
using UnityEngine;

public class SencePlayer
{
}
