/// <summary>
/// Exposes two parameterless static entry points, Apply and Revert, callable without creating an
/// instance.
/// </summary>
public class iOSKeyboardPatch
{    
    public static void Apply()
    {
    }

    public static void Revert()
    {
    }            
}
