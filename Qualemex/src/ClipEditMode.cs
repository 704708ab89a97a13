namespace Qualemex
{
    /// <summary>
    /// None is first, so a default ClipEditMode means no edit.
    /// </summary>
    enum ClipEditMode
    {
        None,
        ResizeHorizontal,
        ResizeVertical,
        ResizeBoth,

        Move
    }

}
