/* Stand-in for the Pocket PC's coredll.dll (Windows CE system calls), built as
 * libcoredll.so and libCoreDll.so. Only the calls Compact Cleaner makes.
 * Strings arrive as UTF-8 char *, BOOL is a 4-byte int (see shared/HOST.md). */
#include <stdint.h>
#include <string.h>
#include <time.h>
#include <sys/time.h>

#define CSIDL_WINDOWS 0x24
#define CSIDL_PROGRAM_FILES 0x26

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
