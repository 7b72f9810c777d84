using UnityEngine;

/// <summary>
/// Links a tank to its movement component and to its camp number.
/// </summary>
public class Battle_Tank : MonoBehaviour
{
    public PlayerMovement player;
    public int camp;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
