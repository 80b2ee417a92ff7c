using UnityEngine;

public class Nullable
{
    /// <summary>
    /// Lets an instance stand as a condition: null gives false, anything else true.
    /// </summary>
    public static implicit operator bool(Nullable o)
    {
        return (o == null ? false : true);
    }
}
