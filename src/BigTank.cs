/*
 * Holds only a camp index set in the Inspector and has no behaviour of its own.
 */
using UnityEngine;

public class BigTank : MonoBehaviour {

    public int Campeindex;
}
