/// <summary>
/// The seat of a SpacePlane that a SubPlane is: the driver or one of the three gunners.
/// </summary>
public enum PlaneType
{
    Dirve,
    Shoot1,
    Shoot2,
    Shoot3,
}
