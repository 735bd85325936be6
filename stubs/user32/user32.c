/*
 * Stands in for the Windows user32.dll on Linux/Mono. It holds the four calls of RensaTorForm
 * (RensaTorFramework/src/RensaTorForm.cs): SetClipboardViewer, ChangeClipboardChain,
 * SetForegroundWindow and SendMessage. Mono finds it through the dllmap in
 * RensaTorFramework.dll.config (User32.dll and user32.dll -> libuser32.so).
 *
 * - The clipboard viewer chain is kept here: SetClipboardViewer puts a window at the head and
 *   returns the window that was there (the caller's next viewer); ChangeClipboardChain takes a
 *   window out of the chain and links its successor in its place.
 * - SetForegroundWindow raises the window's top-level X11 window and gives it the input focus,
 *   on the display named by $DISPLAY (libX11 is loaded at run time).
 * - SendMessage: Mono's X11 windows take no messages from native code, so a message sent to a
 *   window is not processed and gives 0, the result of a window procedure that ignores it.
 */
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>

typedef void *HWND;
typedef intptr_t LRESULT;
typedef uintptr_t WPARAM;
typedef intptr_t LPARAM;

#define MAX_VIEWERS 64

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
/* g_viewers[i] is a window of the chain, g_next[i] the viewer after it. */
static HWND g_viewers[MAX_VIEWERS];
static HWND g_next[MAX_VIEWERS];
static int g_count = 0;
static HWND g_head = NULL;

static int find_viewer(HWND hwnd)
{
    int i;
    for (i = 0; i < g_count; i++)
        if (g_viewers[i] == hwnd)
            return i;
    return -1;
}

HWND SetClipboardViewer(HWND hWndNewViewer)
{
    HWND next;
    pthread_mutex_lock(&g_lock);
    next = g_head;
    if (hWndNewViewer != NULL && find_viewer(hWndNewViewer) < 0 && g_count < MAX_VIEWERS)
    {
        g_viewers[g_count] = hWndNewViewer;
        g_next[g_count] = next;
        g_count++;
        g_head = hWndNewViewer;
    }
    else
    {
        next = NULL;
    }
    pthread_mutex_unlock(&g_lock);
    return next;
}

int ChangeClipboardChain(HWND hWndRemove, HWND hWndNewNext)
{
    int i, found;
    pthread_mutex_lock(&g_lock);
    found = find_viewer(hWndRemove);
    if (found >= 0)
    {
        if (g_head == hWndRemove)
            g_head = hWndNewNext;
        for (i = 0; i < g_count; i++)
            if (g_next[i] == hWndRemove)
                g_next[i] = hWndNewNext;
        g_count--;
        g_viewers[found] = g_viewers[g_count];
        g_next[found] = g_next[g_count];
    }
    pthread_mutex_unlock(&g_lock);
    return found >= 0;
}

LRESULT SendMessage(HWND hwnd, unsigned int wMsg, WPARAM wParam, LPARAM lParam)
{
    (void)hwnd; (void)wMsg; (void)wParam; (void)lParam;
    return 0;
}

/* The libX11 entry points SetForegroundWindow needs. */
typedef void Display;
typedef unsigned long Window;
typedef int (*XErrorHandler)(Display *, void *);

#define RevertToParent 2
#define CurrentTime 0L

static int g_x_error;

static int note_x_error(Display *d, void *e)
{
    (void)d; (void)e;
    g_x_error = 1;
    return 0;
}

int SetForegroundWindow(HWND hWnd)
{
    static void *x11;
    Display *(*xOpenDisplay)(const char *);
    int (*xCloseDisplay)(Display *);
    int (*xQueryTree)(Display *, Window, Window *, Window *, Window **, unsigned int *);
    int (*xFree)(void *);
    int (*xRaiseWindow)(Display *, Window);
    int (*xSetInputFocus)(Display *, Window, int, long);
    int (*xSync)(Display *, int);
    XErrorHandler (*xSetErrorHandler)(XErrorHandler);
    XErrorHandler oldHandler;
    Display *display;
    Window window = (Window)(uintptr_t)hWnd, root, parent, *children;
    unsigned int count;
    int ok;

    if (window == 0)
        return 0;
    if (x11 == NULL && (x11 = dlopen("libX11.so.6", RTLD_NOW | RTLD_GLOBAL)) == NULL)
        return 0;
    xOpenDisplay = (Display *(*)(const char *))dlsym(x11, "XOpenDisplay");
    xCloseDisplay = (int (*)(Display *))dlsym(x11, "XCloseDisplay");
    xQueryTree = (int (*)(Display *, Window, Window *, Window *, Window **, unsigned int *))dlsym(x11, "XQueryTree");
    xFree = (int (*)(void *))dlsym(x11, "XFree");
    xRaiseWindow = (int (*)(Display *, Window))dlsym(x11, "XRaiseWindow");
    xSetInputFocus = (int (*)(Display *, Window, int, long))dlsym(x11, "XSetInputFocus");
    xSync = (int (*)(Display *, int))dlsym(x11, "XSync");
    xSetErrorHandler = (XErrorHandler (*)(XErrorHandler))dlsym(x11, "XSetErrorHandler");
    if (!xOpenDisplay || !xCloseDisplay || !xQueryTree || !xFree || !xRaiseWindow || !xSetInputFocus || !xSync || !xSetErrorHandler)
        return 0;
    if ((display = xOpenDisplay(NULL)) == NULL)
        return 0;

    pthread_mutex_lock(&g_lock);
    g_x_error = 0;
    oldHandler = xSetErrorHandler(note_x_error);
    /* The top-level window is the ancestor whose parent is the root window. */
    for (;;)
    {
        if (!xQueryTree(display, window, &root, &parent, &children, &count))
        {
            g_x_error = 1;
            break;
        }
        if (children != NULL)
            xFree(children);
        if (parent == root || parent == 0)
            break;
        window = parent;
    }
    if (!g_x_error)
    {
        xRaiseWindow(display, window);
        xSetInputFocus(display, (Window)(uintptr_t)hWnd, RevertToParent, CurrentTime);
        xSync(display, 0);
    }
    ok = !g_x_error;
    xSetErrorHandler(oldHandler);
    pthread_mutex_unlock(&g_lock);
    xCloseDisplay(display);
    return ok;
}
