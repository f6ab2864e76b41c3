/* Stand-in for the Pocket PC's coredll.dll (Windows CE system calls), built as
 * libcoredll.so and libCoreDll.dll.so. Only the calls Compact Cleaner makes.
 * Strings arrive as UTF-8 char *, BOOL is a 4-byte int (see shared/HOST.md). */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <time.h>
#include <sys/time.h>
#include <X11/Xlib.h>

#define CSIDL_WINDOWS 0x24
#define CSIDL_PROGRAM_FILES 0x26
#define IOCTL_HAL_REBOOT 0x0101003C

typedef struct {
	uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

/* The callers only hand the active window on as an owner. */
void *GetActiveWindow(void)
{
	return NULL;
}

int SHGetSpecialFolderPath(void *hwndOwner, char *lpszPath, unsigned int nFolder, int fCreate)
{
	const char *path;
	if (nFolder == CSIDL_WINDOWS)
		path = "\\Windows";
	else if (nFolder == CSIDL_PROGRAM_FILES)
		path = "\\Program Files";
	else
		return 0;
	strcpy(lpszPath, path);
	return 1;
}

void GetSystemTime(SYSTEMTIME *st)
{
	struct timeval tv;
	struct tm tm;
	gettimeofday(&tv, NULL);
	gmtime_r(&tv.tv_sec, &tm);
	st->wYear = tm.tm_year + 1900;
	st->wMonth = tm.tm_mon + 1;
	st->wDayOfWeek = tm.tm_wday;
	st->wDay = tm.tm_mday;
	st->wHour = tm.tm_hour;
	st->wMinute = tm.tm_min;
	st->wSecond = tm.tm_sec;
	st->wMilliseconds = tv.tv_usec / 1000;
}

static Window find_window(Display *dpy, Window w, const char *title)
{
	Window root, parent, *children, found = 0;
	unsigned int n, i;
	char *name;
	if (XFetchName(dpy, w, &name)) {
		int same = strcmp(name, title) == 0;
		XFree(name);
		if (same)
			return w;
	}
	if (!XQueryTree(dpy, w, &root, &parent, &children, &n))
		return 0;
	for (i = 0; i < n && !found; i++)
		found = find_window(dpy, children[i], title);
	if (children)
		XFree(children);
	return found;
}

/* The windows of the X display stand for the device's; only the title is matched. */
void *FindWindowW(const char *lpClassName, const char *lpWindowName)
{
	Display *dpy;
	Window w;
	if (!lpWindowName || !(dpy = XOpenDisplay(NULL)))
		return NULL;
	w = find_window(dpy, DefaultRootWindow(dpy), lpWindowName);
	XCloseDisplay(dpy);
	return (void *)w;
}

/* The device cannot be rebooted here: the request is only reported. */
int KernelIoControl(int dwIoControlCode, void *lpInBuf, int nInBufSize,
		void *lpOutBuf, int nOutBufSize, void *lpBytesReturned)
{
	if (dwIoControlCode != IOCTL_HAL_REBOOT)
		return 0;
	printf("KernelIoControl: a device reboot was requested\n");
	fflush(stdout);
	return 1;
}

/* A Windows CE shortcut is a text file "<count>#<command line>". */
int SHGetShortcutTarget(const char *szShortcut, char *szTarget, int cbMax)
{
	char line[1024], *target;
	FILE *f = fopen(szShortcut, "r");
	szTarget[0] = '\0';
	if (!f)
		return 0;
	target = fgets(line, sizeof line, f) ? strchr(line, '#') : NULL;
	fclose(f);
	if (!target)
		return 0;
	target[strcspn(target, "\r\n")] = '\0';
	snprintf(szTarget, cbMax, "%s", target + 1);
	return 1;
}
