/* Stand-in for the Windows API calls (user32, kernel32, gdi32, shcore, dwmapi) that the program
   makes through DllImport, so that it runs under Mono on Linux. Mapped in by App.config's dllmap.
   There is no Windows shell here: hooks are accepted and never called, no key reads as pressed,
   window messages are not delivered, and native libraries are not found. */
#include <stdint.h>
#include <string.h>

typedef intptr_t handle;

/* kernel32 */
handle GetModuleHandle(const char *name) { return 1; }
handle LoadLibrary(const char *file) { return 0; }
handle GetProcAddress(handle module, const char *name) { return 0; }
int FreeLibrary(handle module) { return 0; }

/* user32 */
handle SetWindowsHookEx(int id, void *callback, handle module, uint32_t thread) { return 1; }
int UnhookWindowsHookEx(handle hook) { return 1; }
handle CallNextHookEx(handle hook, int code, handle wp, handle lp) { return 0; }
short GetAsyncKeyState(int key) { return 0; }
int GetForegroundWindow(void) { return 0; }
int SendMessage(handle window, int message, int wp, int lp) { return 0; }
void keybd_event(uint8_t key, uint8_t scan, uint32_t flags, uintptr_t extra) { }
int DestroyIcon(handle icon) { return 1; }
int DestroyCursor(handle cursor) { return 1; }
handle MonitorFromWindow(handle window, uint32_t flags) { return 1; }

/* An icon's information carries the icon itself as its colour bitmap, and a cursor made from that
   information is the same handle (DestroyIcon keeps it), with the hotspot left as drawn. */
typedef struct { int32_t isIcon, xHotspot, yHotspot; handle mask, colour; } IconInfo;
int GetIconInfo(handle icon, IconInfo *info) { info->isIcon = 1; info->mask = 0; info->colour = icon; return 1; }
handle CreateIconIndirect(IconInfo *info) { return info->colour; }

/* shcore, dwmapi, gdi32 */
int GetDpiForMonitor(handle monitor, int type, uint32_t *x, uint32_t *y) { *x = 96; *y = 96; return 0; }
int DwmSetWindowAttribute(handle window, int attribute, int *value, int size) { return 0; }
handle CreateSolidBrush(int colour) { return 0; }
