/*
 * Stand-in for Windows' user32.dll: Windows is the host this machine lacks.
 * Built by the build (Directory.Build.targets) as libuser32.so beside every assembly, where Mono
 * looks for DllImport("user32.dll"). Each function the code imports gives a neutral answer, so the
 * code runs: no window is found or reported, no key is sent, a hotkey registers but never fires.
 */
#include <stddef.h>

void *FindWindow(const void *className, const void *windowName) { return NULL; }

void *GetForegroundWindow(void) { return NULL; }

int SetForegroundWindow(void *window) { return 0; }

unsigned int GetWindowModuleFileName(void *window, void *fileName, unsigned int max) { return 0; }

int GetWindowText(void *window, void *text, int max) { return 0; }

int RegisterHotKey(void *window, int id, unsigned int modifiers, unsigned int key) { return 1; }

int UnregisterHotKey(void *window, int id) { return 1; }

unsigned int SendInput(unsigned int count, void *inputs, int size) { return 0; }
