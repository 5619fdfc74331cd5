/// <summary>
/// Something a face-tracking channel drives. Setting Amount applies the channel's value at once.
/// </summary>
public abstract class SWAnimationTarget
{
    public abstract float Amount { get; set; }
}
