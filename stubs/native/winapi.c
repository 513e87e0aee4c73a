/*
 * Stand-in for the Windows DLLs that the code calls through DllImport, which this machine lacks.
 * Mono's dllmap in the .config beside each importing assembly points them here.
 * mapi32.dll: MAPIUninitialize ends the MAPI stand-in's session with the store; it holds nothing.
 * User32.dll: ShowWindow and SetWindowPos map, raise and move a form's top-level X window (Mono's
 * Windows Forms gives the X window id as a form's Handle).
 * winmm.dll: PlaySound; this machine has no sound device, so nothing is played.
 */
#include <stdint.h>
#include <X11/Xlib.h>

void MAPIUninitialize(void)
{
}

/* The window that the handle's window lies in, just below the root. */
static Window TopLevel(Display *display, Window window)
{
	Window root, parent, *children;
	unsigned int count;

	for (;;)
	{
		if (!XQueryTree(display, window, &root, &parent, &children, &count))
			return window;
		if (children)
			XFree(children);
		if (parent == root || parent == 0)
			return window;
		window = parent;
	}
}

int ShowWindow(void *hWnd, int cmdShow)
{
	Display *display = XOpenDisplay(NULL);
	Window window;

	if (!display)
		return 0;
	window = TopLevel(display, (Window)(uintptr_t)hWnd);
	if (cmdShow == 0)
		XUnmapWindow(display, window);
	else
		XMapRaised(display, window);
	XCloseDisplay(display);
	return 1;
}

int SetWindowPos(void *hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, int flags)
{
	Display *display = XOpenDisplay(NULL);
	Window window;

	if (!display)
		return 0;
	window = TopLevel(display, (Window)(uintptr_t)hWnd);
	/* X has no empty windows: a height or width of 0 is one pixel. */
	XMoveResizeWindow(display, window, x, y, cx > 0 ? cx : 1, cy > 0 ? cy : 1);
	if (hWndInsertAfter == -1)
		XRaiseWindow(display, window);
	XCloseDisplay(display);
	return 1;
}

int PlaySound(const char *sound, int module, int flags)
{
	return 0;
}
