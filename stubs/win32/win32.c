/*
 * STAND-IN for the Windows API (user32, kernel32, advapi32, gdi32, dwmapi, setupapi, cfgmgr32).
 * The same object is built into libuser32.so, libkernel32.so, ... so that Mono finds each
 * [DllImport("<dll>.dll")] through LD_LIBRARY_PATH. Each entry point answers as Windows would on a
 * desktop with no such window, device or composition, so that the project's own code runs on:
 *  - windows are the X display's top-level windows: FindWindow finds one by caption (never by a
 *    Windows class name) and answers the inner window that Mono's WinForms uses as the handle;
 *    ShowWindow, SetForegroundWindow, SetWindowPos, GetWindowRect act on it; PostMessage and
 *    RegisterHotKey deliver messages as the X ClientMessage "_SWF_PostMessageAtom" (data: hwnd,
 *    message, wParam, lParam), which Mono's WinForms hands to WndProc;
 *  - no desktop composition (dwmapi), no devices (an empty SetupDi set; the battery class exists);
 *  - a Vista SP2 version, console session 1, drive C: only; DefineDosDevice makes "X:" a symbolic
 *    link in the current folder to the target path under $WIN32_DEVICE_ROOT (default
 *    /tmp/win32-devices), which Mono's MONO_IOMAP=all resolves "X:\file" through;
 *  - the token groups of the process: BUILTIN\Users, plus BUILTIN\Administrators for root.
 */
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/keysym.h>
#include <errno.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

typedef int BOOL;
typedef uint32_t DWORD;
typedef void *HANDLE;

static pthread_mutex_t x_lock = PTHREAD_MUTEX_INITIALIZER;
static Display *x_display;
static int x_failed;

static int catch_error(Display *d, XErrorEvent *e) { (void)d; (void)e; x_failed = 1; return 0; }

/* Runs Xlib calls on this library's own connection with X errors caught instead of reported. */
static Display *x_begin(void)
{
    pthread_mutex_lock(&x_lock);
    if (!x_display)
        x_display = XOpenDisplay(NULL);
    if (!x_display) {
        pthread_mutex_unlock(&x_lock);
        return NULL;
    }
    x_failed = 0;
    return x_display;
}

static int (*x_saved_handler)(Display *, XErrorEvent *);

static void x_trap(void) { x_saved_handler = XSetErrorHandler(catch_error); }

static int x_end(Display *d)
{
    XSync(d, False);
    XSetErrorHandler(x_saved_handler);
    int ok = !x_failed;
    pthread_mutex_unlock(&x_lock);
    return ok;
}

static int managed(Display *d, Window w)
{
    Atom type = None;
    int format;
    unsigned long items, after;
    unsigned char *data = NULL;
    XGetWindowProperty(d, w, XInternAtom(d, "WM_STATE", False), 0, 0, False, AnyPropertyType,
                       &type, &format, &items, &after, &data);
    if (data)
        XFree(data);
    return type != None;
}

/* The top-level client window of w: the highest ancestor that a window manager manages
 * (WM_STATE), else the child of the root window. */
static Window toplevel(Display *d, Window w)
{
    Window root, parent, *children, top = 0, client = 0;
    unsigned int n;
    while (XQueryTree(d, w, &root, &parent, &children, &n)) {
        if (children)
            XFree(children);
        if (managed(d, w))
            client = w;
        if (parent == root || parent == 0) {
            top = w;
            break;
        }
        w = parent;
    }
    return client ? client : top;
}

/* The top-level window named name: a child of the root window or, under a window manager,
 * a managed client inside its frame. */
static Window find_named(Display *d, Window w, const char *name, int depth)
{
    Window root, parent, *kids = NULL, found = 0;
    unsigned int n = 0;
    char *title = NULL;
    if ((depth == 1 || (depth == 2 && managed(d, w))) && XFetchName(d, w, &title) && title) {
        if (strcmp(title, name) == 0)
            found = w;
        XFree(title);
    }
    if (!found && depth < 2 && XQueryTree(d, w, &root, &parent, &kids, &n))
        for (unsigned int i = 0; i < n && !found; i++)
            found = find_named(d, kids[i], name, depth + 1);
    if (kids)
        XFree(kids);
    return found;
}

/* ---------------------------------------------------------------- user32: windows */

HANDLE FindWindow(const char *className, const char *windowName)
{
    if ((className && *className) || !windowName)
        return 0;
    Display *d = x_begin();
    if (!d)
        return 0;
    x_trap();
    Window root, parent, *kids = NULL;
    unsigned int k = 0;
    Window found = find_named(d, DefaultRootWindow(d), windowName, 0);
    /* Mono's WinForms names its outer window; the handle it gives a form is the inner one. */
    if (found && XQueryTree(d, found, &root, &parent, &kids, &k) && k > 0)
        found = kids[0];
    if (kids)
        XFree(kids);
    x_end(d);
    return (HANDLE)found;
}

static BOOL post(Window hwnd, long message, long wParam, long lParam)
{
    if (!hwnd)
        return 0;
    Display *d = x_begin();
    if (!d)
        return 0;
    x_trap();
    XEvent ev;
    memset(&ev, 0, sizeof ev);
    ev.xclient.type = ClientMessage;
    ev.xclient.window = hwnd;
    ev.xclient.message_type = XInternAtom(d, "_SWF_PostMessageAtom", False);
    ev.xclient.format = 32;
    ev.xclient.data.l[0] = (long)hwnd;
    ev.xclient.data.l[1] = message;
    ev.xclient.data.l[2] = wParam;
    ev.xclient.data.l[3] = lParam;
    XSendEvent(d, hwnd, False, NoEventMask, &ev);
    return x_end(d);
}

BOOL PostMessage(HANDLE hWnd, unsigned int msg, int wParam, int lParam)
{
    return post((Window)hWnd, msg, wParam, lParam);
}

int SendMessage(HANDLE hWnd, int msg, int wParam, int lParam)
{
    post((Window)hWnd, msg, wParam, lParam);
    return 0;
}

BOOL ShowWindow(HANDLE hWnd, int nCmdShow)
{
    Display *d = hWnd ? x_begin() : NULL;
    if (!d)
        return 0;
    x_trap();
    Window top = toplevel(d, (Window)hWnd);
    XWindowAttributes a;
    int wasVisible = top && XGetWindowAttributes(d, top, &a) && a.map_state == IsViewable;
    if (top) {
        if (nCmdShow == 0)
            XUnmapWindow(d, top);
        else
            XMapRaised(d, top);
    }
    x_end(d);
    return wasVisible;
}

BOOL SetForegroundWindow(HANDLE hWnd)
{
    Display *d = hWnd ? x_begin() : NULL;
    if (!d)
        return 0;
    x_trap();
    Window top = toplevel(d, (Window)hWnd);
    if (top) {
        XRaiseWindow(d, top);
        XSetInputFocus(d, (Window)hWnd, RevertToParent, CurrentTime);
    }
    return x_end(d) && top;
}

typedef struct { int left, top, right, bottom; } RECT;
typedef struct { int x, y; } POINT;
typedef struct { int cx, cy; } SIZE;

BOOL GetWindowRect(HANDLE hWnd, RECT *r)
{
    Display *d = hWnd ? x_begin() : NULL;
    if (!d)
        return 0;
    x_trap();
    Window top = toplevel(d, (Window)hWnd), child;
    XWindowAttributes a;
    int x = 0, y = 0, ok = top && XGetWindowAttributes(d, top, &a)
        && XTranslateCoordinates(d, top, a.root, 0, 0, &x, &y, &child);
    if (ok) {
        r->left = x;
        r->top = y;
        r->right = x + a.width;
        r->bottom = y + a.height;
    }
    return x_end(d) && ok;
}

static BOOL place(HANDLE hWnd, int x, int y, int cx, int cy, unsigned int flags)
{
    Display *d = hWnd ? x_begin() : NULL;
    if (!d)
        return 0;
    x_trap();
    Window top = toplevel(d, (Window)hWnd);
    if (top) {
        if (!(flags & 0x1) && cx > 0 && cy > 0)          /* SWP_NOSIZE */
            XResizeWindow(d, top, cx, cy);
        if (!(flags & 0x2))                              /* SWP_NOMOVE */
            XMoveWindow(d, top, x, y);
        if (flags & 0x40)                                /* SWP_SHOWWINDOW */
            XMapWindow(d, top);
        if (flags & 0x80)                                /* SWP_HIDEWINDOW */
            XUnmapWindow(d, top);
    }
    return x_end(d) && top;
}

BOOL SetWindowPos(HANDLE hWnd, HANDLE after, int x, int y, int cx, int cy, unsigned int flags)
{
    (void)after;
    return place(hWnd, x, y, cx, cy, flags);
}

BOOL UpdateWindow(HANDLE hWnd)
{
    Display *d = x_begin();
    if (!d)
        return 0;
    x_trap();
    XWindowAttributes a;
    int ok = hWnd && XGetWindowAttributes(d, (Window)hWnd, &a);
    return x_end(d) && ok;
}

HANDLE GetDesktopWindow(void)
{
    Display *d = x_begin();
    if (!d)
        return 0;
    Window root = DefaultRootWindow(d);
    pthread_mutex_unlock(&x_lock);
    return (HANDLE)root;
}

BOOL GetCursorPos(POINT *p)
{
    Display *d = x_begin();
    if (!d)
        return 0;
    x_trap();
    Window root, child;
    int wx, wy;
    unsigned int mask;
    int ok = XQueryPointer(d, DefaultRootWindow(d), &root, &child, &p->x, &p->y, &wx, &wy, &mask);
    return x_end(d) && ok;
}

int AnimateWindow(HANDLE hWnd, int time, int flags)
{
    (void)hWnd; (void)time; (void)flags;
    return 1;                                  /* shown or hidden at once: no animation here */
}

BOOL ReleaseCapture(void) { return 1; }

/* ---------------------------------------------------------------- user32: hot keys */

typedef struct { Window hwnd; int id, vk, mods; KeyCode code; unsigned int state; } HotKey;
static HotKey hotkeys[64];
static int hotkey_count;
static Display *hk_display;
static pthread_mutex_t hk_lock = PTHREAD_MUTEX_INITIALIZER;

static void *hotkey_thread(void *arg)
{
    (void)arg;
    struct pollfd pfd = { ConnectionNumber(hk_display), POLLIN, 0 };
    for (;;) {
        pthread_mutex_lock(&hk_lock);
        while (XPending(hk_display)) {
            XEvent ev;
            XNextEvent(hk_display, &ev);
            if (ev.type != KeyPress)
                continue;
            unsigned int state = ev.xkey.state & (ShiftMask | ControlMask | Mod1Mask | Mod4Mask);
            for (int i = 0; i < hotkey_count; i++)
                if (hotkeys[i].code == ev.xkey.keycode && hotkeys[i].state == state)
                    post(hotkeys[i].hwnd, 0x0312 /* WM_HOTKEY */, hotkeys[i].id,
                         (hotkeys[i].vk << 16) | hotkeys[i].mods);
        }
        pthread_mutex_unlock(&hk_lock);
        poll(&pfd, 1, 100);
    }
    return NULL;
}

static KeySym vk_keysym(int vk)
{
    if (vk == 0x91)
        return XK_Scroll_Lock;
    if ((vk >= '0' && vk <= '9') || (vk >= 'A' && vk <= 'Z'))
        return (KeySym)(vk >= 'A' ? vk + 32 : vk);
    if (vk >= 0x70 && vk <= 0x87)
        return XK_F1 + (vk - 0x70);
    return NoSymbol;
}

static void grab(HotKey *h, int on)
{
    unsigned int extra[] = { 0, LockMask, Mod2Mask, LockMask | Mod2Mask };
    Window root = DefaultRootWindow(hk_display);
    for (int i = 0; i < 4; i++) {
        if (on)
            XGrabKey(hk_display, h->code, h->state | extra[i], root, False, GrabModeAsync, GrabModeAsync);
        else
            XUngrabKey(hk_display, h->code, h->state | extra[i], root);
    }
}

BOOL RegisterHotKey(HANDLE hWnd, int id, int fsModifiers, int vk)
{
    KeySym sym = vk_keysym(vk);
    if (sym == NoSymbol || hotkey_count == 64)
        return 0;
    pthread_mutex_lock(&hk_lock);
    if (!hk_display) {
        pthread_t t;
        hk_display = XOpenDisplay(NULL);
        if (!hk_display || pthread_create(&t, NULL, hotkey_thread, NULL) != 0) {
            pthread_mutex_unlock(&hk_lock);
            return 0;
        }
        pthread_detach(t);
    }
    HotKey h = { (Window)hWnd, id, vk, fsModifiers, XKeysymToKeycode(hk_display, sym), 0 };
    if (fsModifiers & 1) h.state |= Mod1Mask;     /* MOD_ALT */
    if (fsModifiers & 2) h.state |= ControlMask;  /* MOD_CONTROL */
    if (fsModifiers & 4) h.state |= ShiftMask;    /* MOD_SHIFT */
    if (fsModifiers & 8) h.state |= Mod4Mask;     /* MOD_WIN */
    pthread_mutex_lock(&x_lock);
    x_failed = 0;
    x_trap();
    grab(&h, 1);
    XSync(hk_display, False);
    XSetErrorHandler(x_saved_handler);
    int ok = h.code != 0 && !x_failed;            /* a key grabbed by another program fails */
    pthread_mutex_unlock(&x_lock);
    if (ok)
        hotkeys[hotkey_count++] = h;
    pthread_mutex_unlock(&hk_lock);
    return ok;
}

BOOL UnregisterHotKey(HANDLE hWnd, int id)
{
    int found = 0;
    pthread_mutex_lock(&hk_lock);
    for (int i = 0; i < hotkey_count; i++) {
        if (hotkeys[i].hwnd == (Window)hWnd && hotkeys[i].id == id) {
            grab(&hotkeys[i], 0);
            XFlush(hk_display);
            hotkeys[i--] = hotkeys[--hotkey_count];
            found = 1;
        }
    }
    pthread_mutex_unlock(&hk_lock);
    return found;
}

/* OEM scan code (US layout) in the low word, shift state (1 = Shift) in the high word. */
unsigned int OemKeyScan(unsigned short ch)
{
    static const char *rows[] = { "1234567890-=", "qwertyuiop[]", "asdfghjkl;'`", "\\zxcvbnm,./" };
    static const char *shifted[] = { "!@#$%^&*()_+", "QWERTYUIOP{}", "ASDFGHJKL:\"~", "|ZXCVBNM<>?" };
    static const int first[] = { 0x02, 0x10, 0x1E, 0x2B };
    if (ch == ' ')
        return 0x39;
    for (int r = 0; r < 4; r++) {
        const char *p = ch < 128 ? strchr(rows[r], ch) : NULL;
        if (p && ch)
            return first[r] + (unsigned int)(p - rows[r]);
        p = ch < 128 ? strchr(shifted[r], ch) : NULL;
        if (p && ch)
            return (1u << 16) | (first[r] + (unsigned int)(p - shifted[r]));
    }
    return 0xFFFFFFFF;
}

/* ---------------------------------------------------------------- user32/gdi32: device contexts */

typedef struct { HANDLE selected; } DC;
static DC screen_dc;

HANDLE GetDC(HANDLE hWnd) { (void)hWnd; return &screen_dc; }
int ReleaseDC(HANDLE hWnd, HANDLE hdc) { (void)hWnd; return hdc == &screen_dc; }
HANDLE CreateCompatibleDC(HANDLE hdc) { (void)hdc; return calloc(1, sizeof(DC)); }
BOOL DeleteDC(HANDLE hdc) { if (hdc != &screen_dc) free(hdc); return hdc != NULL; }
BOOL DeleteObject(HANDLE obj) { return obj != NULL; }

HANDLE SelectObject(HANDLE hdc, HANDLE obj)
{
    if (!hdc)
        return NULL;
    HANDLE old = ((DC *)hdc)->selected;
    ((DC *)hdc)->selected = obj;
    return old;
}

/* Places and sizes the window; without composition its pixels stay those the window paints. */
BOOL UpdateLayeredWindow(HANDLE hWnd, HANDLE hdcDst, POINT *pptDst, SIZE *psize, HANDLE hdcSrc,
                         POINT *pptSrc, int crKey, void *pblend, int flags)
{
    (void)hdcDst; (void)hdcSrc; (void)pptSrc; (void)crKey; (void)pblend; (void)flags;
    return place(hWnd, pptDst ? pptDst->x : 0, pptDst ? pptDst->y : 0,
                 psize ? psize->cx : 0, psize ? psize->cy : 0, (pptDst ? 0 : 0x2) | (psize ? 0 : 0x1));
}

/* ---------------------------------------------------------------- dwmapi: composition is off */

#define DWM_E_COMPOSITIONDISABLED ((int)0x80263001)
int DwmIsCompositionEnabled(BOOL *enabled) { *enabled = 0; return 0; }
int DwmEnableComposition(BOOL enable) { (void)enable; return 0; }
int DwmEnableMMCSS(BOOL enable) { (void)enable; return 0; }
int DwmExtendFrameIntoClientArea(HANDLE h, void *m) { (void)h; (void)m; return DWM_E_COMPOSITIONDISABLED; }
int DwmEnableBlurBehindWindow(HANDLE h, void *b) { (void)h; (void)b; return DWM_E_COMPOSITIONDISABLED; }
int DwmGetCompositionTimingInfo(HANDLE h, void *t) { (void)h; (void)t; return DWM_E_COMPOSITIONDISABLED; }

/* ---------------------------------------------------------------- kernel32 */

BOOL SetProcessWorkingSetSize(HANDLE proc, intptr_t min, intptr_t max) { (void)proc; (void)min; (void)max; return 1; }
DWORD WTSGetActiveConsoleSessionId(void) { return 1; }

DWORD GetTickCount(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (DWORD)(ts.tv_sec * 1000 + ts.tv_nsec / 1000000);
}

typedef struct { int size, major, minor, build, platform; char csd[128]; } OSVERSIONINFO;

BOOL GetVersionEx(OSVERSIONINFO *v)
{
    v->major = 6;
    v->minor = 0;
    v->build = 6002;
    v->platform = 2;                                        /* VER_PLATFORM_WIN32_NT */
    strcpy(v->csd, "Service Pack 2");
    return 1;
}

DWORD GetLogicalDrives(void)
{
    DWORD mask = 1u << 2;                                   /* C: */
    char name[3] = "A:";
    struct stat st;
    for (int i = 0; i < 26; i++) {
        name[0] = (char)('A' + i);
        if (lstat(name, &st) == 0)
            mask |= 1u << i;
    }
    return mask;
}

BOOL DefineDosDevice(DWORD flags, const char *device, const char *target)
{
    if (flags & 0x2)                                        /* DDD_REMOVE_DEFINITION */
        return unlink(device) == 0;
    const char *root = getenv("WIN32_DEVICE_ROOT");
    char path[4096];
    snprintf(path, sizeof path, "%s/%s", root && *root ? root : "/tmp/win32-devices", target);
    for (char *p = path; *p; p++)
        if (*p == '\\')
            *p = '/';
    for (char *p = path + 1; *p; p++)
        if (*p == '/') {
            *p = 0;
            mkdir(path, 0755);
            *p = '/';
        }
    mkdir(path, 0755);
    return symlink(path, device) == 0;
}

/* ---------------------------------------------------------------- advapi32: SIDs and tokens */

typedef struct { unsigned char value[6]; } SID_IDENTIFIER_AUTHORITY;
typedef struct { unsigned char revision, count; unsigned char authority[6]; DWORD sub[15]; } SID;
typedef struct { void *Sid; DWORD Attributes; } SID_AND_ATTRIBUTES;

BOOL AllocateAndInitializeSid(SID_IDENTIFIER_AUTHORITY *auth, unsigned char count, DWORD s0, DWORD s1,
                              DWORD s2, DWORD s3, DWORD s4, DWORD s5, DWORD s6, DWORD s7, void **sid)
{
    if (count == 0 || count > 8)
        return 0;
    SID *s = calloc(1, sizeof(SID));
    DWORD subs[8] = { s0, s1, s2, s3, s4, s5, s6, s7 };
    s->revision = 1;
    s->count = count;
    memcpy(s->authority, auth->value, 6);
    memcpy(s->sub, subs, count * sizeof(DWORD));
    *sid = s;
    return 1;
}

BOOL IsValidSid(void *sid) { return sid && ((SID *)sid)->revision == 1 && ((SID *)sid)->count <= 15; }

BOOL EqualSid(void *a, void *b)
{
    SID *x = a, *y = b;
    return IsValidSid(x) && IsValidSid(y) && x->count == y->count
        && memcmp(x->authority, y->authority, 6) == 0 && memcmp(x->sub, y->sub, x->count * sizeof(DWORD)) == 0;
}

void *FreeSid(void *sid) { free(sid); return NULL; }

/* TokenGroups (2): BUILTIN\Users (S-1-5-32-545), and BUILTIN\Administrators (S-1-5-32-544) for root. */
BOOL GetTokenInformation(HANDLE token, int infoClass, void *info, DWORD length, DWORD *returned)
{
    static SID users = { 1, 2, { 0, 0, 0, 0, 0, 5 }, { 32, 545 } };
    static SID admins = { 1, 2, { 0, 0, 0, 0, 0, 5 }, { 32, 544 } };
    (void)token;
    if (infoClass != 2)
        return 0;
    DWORD count = geteuid() == 0 ? 2 : 1;
    size_t offset = sizeof(void *);                         /* GroupCount, then the aligned array */
    DWORD need = (DWORD)(offset + count * sizeof(SID_AND_ATTRIBUTES));
    *returned = need;
    if (!info || length < need)
        return 0;
    *(DWORD *)info = count;
    SID_AND_ATTRIBUTES *groups = (SID_AND_ATTRIBUTES *)((char *)info + offset);
    groups[0].Sid = &users;
    groups[0].Attributes = 7;
    if (count == 2) {
        groups[1].Sid = &admins;
        groups[1].Attributes = 7;
    }
    return 1;
}

/* ---------------------------------------------------------------- setupapi/cfgmgr32: no devices */

static const unsigned char battery_guid[16] = { 0x54, 0x1e, 0x63, 0x72, 0xa4, 0x78, 0xd0, 0x11,
                                                0xbc, 0xf7, 0x00, 0xaa, 0x00, 0xb7, 0xb3, 0x2a };
#define DEVICE_SET ((HANDLE)0x200)
#define BATTERY_CLASS_KEY ((HANDLE)0x300)

BOOL SetupDiClassNameFromGuidA(const void *guid, char *name, DWORD size, DWORD *required)
{
    if (memcmp(guid, battery_guid, 16) != 0)
        return 0;
    *required = sizeof "Battery";
    if (size < sizeof "Battery")
        return 0;
    strcpy(name, "Battery");
    return 1;
}

HANDLE SetupDiGetClassDevsA(const void *guid, DWORD enumerator, HANDLE parent, DWORD flags)
{
    (void)guid; (void)enumerator; (void)parent; (void)flags;
    return DEVICE_SET;
}

BOOL SetupDiEnumDeviceInfo(HANDLE set, DWORD index, void *data) { (void)set; (void)index; (void)data; return 0; }

BOOL SetupDiGetDeviceRegistryPropertyA(HANDLE set, void *data, DWORD prop, DWORD type, char *buf, DWORD size, void *req)
{
    (void)set; (void)data; (void)prop; (void)type; (void)buf; (void)size; (void)req;
    return 0;
}

HANDLE SetupDiOpenClassRegKeyExA(const void *guid, DWORD sam, DWORD flags, const char *machine, void *reserved)
{
    (void)sam; (void)flags; (void)machine; (void)reserved;
    return memcmp(guid, battery_guid, 16) == 0 ? BATTERY_CLASS_KEY : (HANDLE)-1;
}

BOOL SetupDiDestroyDeviceInfoList(HANDLE set) { return set == DEVICE_SET; }

int RegQueryValueA(HANDLE key, DWORD subKey, char *value, int32_t *size)
{
    if (key != BATTERY_CLASS_KEY || subKey != 0)            /* only the key's own (unnamed) value */
        return 2;                                           /* ERROR_FILE_NOT_FOUND */
    if (*size < (int32_t)sizeof "Batteries") {
        *size = sizeof "Batteries";
        return 234;                                         /* ERROR_MORE_DATA */
    }
    strcpy(value, "Batteries");
    *size = sizeof "Batteries";
    return 0;
}

int RegCloseKey(HANDLE key) { return key == BATTERY_CLASS_KEY ? 0 : 6; }   /* ERROR_INVALID_HANDLE */

DWORD CM_Get_DevNode_Status(DWORD *status, DWORD *problem, DWORD devInst, DWORD flags)
{
    (void)status; (void)problem; (void)devInst; (void)flags;
    return 0x0D;                                            /* CR_NO_SUCH_DEVNODE */
}
