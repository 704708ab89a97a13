namespace Qualemex
{
    /// <summary>
    /// None is first, so a zero-initialized field reads as None.
    /// </summary>
    enum CapturingMode
    {
        None,
        Exploring,
        Selecting,
        Editing
    }
}
