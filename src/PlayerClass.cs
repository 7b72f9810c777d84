/*
 * Component that stores a Player reference and an integer camp value for its object.
 */
using UnityEngine;

public class PlayerClass : MonoBehaviour {

    public Player player;
    public int camp; // 阵营
}
