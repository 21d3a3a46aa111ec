/// <summary>
/// Object categories with implicit integer values starting at zero, so inserting or reordering
/// members changes the numbers of later ones.
/// </summary>
public enum ObjType
{
    human,
    food,
    clothes,
    container,
    ground,
    other,
    cliff,
    model,
    seed,
    other_2,
    animals,
    DontComeIn,
    dinosaur,
    balloon,
    mask,
    cap
}
