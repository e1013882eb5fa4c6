namespace Selbenix.Framework
{
    /// <summary>
    /// Free is zero, so an unset field of this type means Free.
    /// </summary>
    public enum ACTIVITY_MODE_ENUM
    {
        Free,
        //Challenge for an activity
        Challenge1,
        Challenge2,
    }
}
