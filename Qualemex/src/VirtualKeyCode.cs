namespace Qualemex
{
    /// <summary>
    /// Backed by ushort to match the width of the Vk field in KEYBDINPUT.
    /// </summary>
    public enum VirtualKeyCode : ushort
    {
        SHIFT = 0x10,
        CONTROL = 0x11,
        MENU = 0x12, // ALT-key
        VK_C = 0x43,
        VK_S = 0x53
    }
}
