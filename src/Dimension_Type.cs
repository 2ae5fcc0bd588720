/// <summary> 기본 세계, 평행 세계, 둘 다 </summary>
public enum Dimension_Type
{
    /// <summary>
    /// With Both, rank conditions use the rank of the current world.
    /// </summary>
    Base, Parallel, Both
}
