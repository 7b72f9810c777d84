/// <summary>
/// Which controls a PlayerSpace walker answers to.
/// </summary>
public enum PlayerType
{
    Player1,
    Player2,
}
