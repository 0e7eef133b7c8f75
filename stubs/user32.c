/*
 * Stand-in for Windows' user32.dll under X11, for FileSaveDialog_Cancel: only the two functions it
 * calls. FindWindow finds a top-level window by its exact title (_NET_WM_NAME, else WM_NAME in any
 * of its encodings; Mono passes the strings as UTF-8), and SendMessage with WM_CLOSE asks that
 * window to close through WM_DELETE_WINDOW, as a window manager's close button does. The program's
 * .config maps user32.dll to this library (libuser32.so), built beside the exe.
 */
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>
#include <stdint.h>
#include <string.h>

#define WM_CLOSE 0x0010

static Display *display(void)
{
    static Display *dpy;
    if (!dpy)
        dpy = XOpenDisplay(NULL);
    return dpy;
}

static int has_title(Display *dpy, Window w, const char *title)
{
    Atom type;
    int format, same = 0;
    unsigned long count, after;
    unsigned char *name = NULL;
    if (XGetWindowProperty(dpy, w, XInternAtom(dpy, "_NET_WM_NAME", False), 0, 4096, False,
                           XInternAtom(dpy, "UTF8_STRING", False), &type, &format, &count, &after, &name) == Success && name) {
        same = strcmp((char *)name, title) == 0;
        XFree(name);
        return same;
    }
    /* WM_NAME as stored (Mono puts UTF-8 bytes in a STRING), else converted to UTF-8 from its
       STRING, COMPOUND_TEXT or UTF8_STRING encoding, as Xt programs set it. */
    XTextProperty text;
    if (XGetWMName(dpy, w, &text) && text.value) {
        same = strcmp((char *)text.value, title) == 0;
        char **list = NULL;
        int n = 0;
        if (!same && Xutf8TextPropertyToTextList(dpy, &text, &list, &n) >= Success && list) {
            same = n > 0 && strcmp(list[0], title) == 0;
            XFreeStringList(list);
        }
        XFree(text.value);
    }
    return same;
}

/* Top-level windows are the root's children; a window manager's frame holds the client one level down. */
static Window find(Display *dpy, Window parent, const char *title, int depth)
{
    Window root, up, *children = NULL, found = 0;
    unsigned int n;
    if (!XQueryTree(dpy, parent, &root, &up, &children, &n))
        return 0;
    for (unsigned int i = 0; i < n && !found; i++) {
        if (has_title(dpy, children[i], title))
            found = children[i];
        else if (depth > 0)
            found = find(dpy, children[i], title, depth - 1);
    }
    if (children)
        XFree(children);
    return found;
}

intptr_t FindWindow(const char *lpClassName, const char *lpWindowName)
{
    Display *dpy = display();
    if (!dpy || !lpWindowName)
        return 0;
    return (intptr_t)find(dpy, DefaultRootWindow(dpy), lpWindowName, 1);
}

int32_t SendMessage(intptr_t hWnd, uint32_t Msg, intptr_t wParam, intptr_t lParam)
{
    Display *dpy = display();
    if (!dpy || Msg != WM_CLOSE)
        return 0;
    XEvent ev;
    memset(&ev, 0, sizeof ev);
    ev.xclient.type = ClientMessage;
    ev.xclient.window = (Window)hWnd;
    ev.xclient.message_type = XInternAtom(dpy, "WM_PROTOCOLS", False);
    ev.xclient.format = 32;
    ev.xclient.data.l[0] = XInternAtom(dpy, "WM_DELETE_WINDOW", False);
    ev.xclient.data.l[1] = CurrentTime;
    XSendEvent(dpy, (Window)hWnd, False, NoEventMask, &ev);
    XSync(dpy, False);
    return 0;
}
