/// <summary>
/// A desk: SetVessels hands it items whatever the ground height, and the base ComeIn places them.
/// </summary>
public class Container_Desk : Container
{
}
