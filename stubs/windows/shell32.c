/*
 * Stand-in for Windows' SHELL32.dll: Windows is the host this machine lacks.
 * Built by the build (Directory.Build.targets) as libSHELL32.so beside every assembly, where Mono
 * looks for DllImport("SHELL32"). SHAppBarMessage answers as for a task bar at the bottom edge
 * that is neither auto-hidden nor measured (its rectangle stays empty). Windows asks for cbSize to
 * be set: a call whose cbSize is not the structure's size fails here and leaves the data as it was.
 */
#define ABM_GETTASKBARPOS 5
#define ABE_BOTTOM 3

typedef struct { int left, top, right, bottom; } RECT;

typedef struct {
    int cbSize;
    void *hWnd;
    int uCallbackMessage;
    int uEdge;
    RECT rc;
    void *lParam;
} APPBARDATA;

unsigned int SHAppBarMessage(int message, APPBARDATA *data)
{
    if (data->cbSize != sizeof(APPBARDATA))
        return 0;
    if (message == ABM_GETTASKBARPOS) {
        data->uEdge = ABE_BOTTOM;
        return 1;
    }
    return 0;
}
