/* Stand-in for oleaut32.dll, built as liboleaut32.so: the two date conversions
 * Compact Cleaner calls. An OLE Automation date counts days since 1899-12-30 00:00,
 * with the time of day as the fraction. */
#include <stdint.h>
#include <math.h>

typedef struct {
	uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

/* Days from 1970-01-01 to a civil date (proleptic Gregorian). */
static long days_from_civil(long y, unsigned m, unsigned d)
{
	y -= m <= 2;
	long era = (y >= 0 ? y : y - 399) / 400;
	unsigned yoe = (unsigned)(y - era * 400);
	unsigned doy = (153 * (m + (m > 2 ? -3 : 9)) + 2) / 5 + d - 1;
	unsigned doe = yoe * 365 + yoe / 4 - yoe / 100 + doy;
	return era * 146097 + (long)doe - 719468;
}

static void civil_from_days(long z, long *y, unsigned *m, unsigned *d)
{
	z += 719468;
	long era = (z >= 0 ? z : z - 146096) / 146097;
	unsigned doe = (unsigned)(z - era * 146097);
	unsigned yoe = (doe - doe / 1460 + doe / 36524 - doe / 146096) / 365;
	unsigned doy = doe - (365 * yoe + yoe / 4 - yoe / 100);
	unsigned mp = (5 * doy + 2) / 153;
	*d = doy - (153 * mp + 2) / 5 + 1;
	*m = mp < 10 ? mp + 3 : mp - 9;
	*y = (long)yoe + era * 400 + (*m <= 2);
}

#define OLE_EPOCH (-25569L)	/* 1899-12-30 in days from 1970-01-01 */

int SystemTimeToVariantTime(SYSTEMTIME *st, double *pvtime)
{
	long day = days_from_civil(st->wYear, st->wMonth, st->wDay) - OLE_EPOCH;
	double frac = (st->wHour * 3600.0 + st->wMinute * 60.0 + st->wSecond) / 86400.0;
	/* Before the epoch the day counts down while the time still counts up. */
	*pvtime = day < 0 ? day - frac : day + frac;
	return 1;
}

int VariantTimeToSystemTime(double vtime, SYSTEMTIME *st)
{
	long day = (long)vtime;
	long secs = lround(fabs(vtime - day) * 86400.0);
	long y;
	unsigned m, d;
	if (secs >= 86400) {
		secs -= 86400;
		day += vtime < 0 ? -1 : 1;
	}
	long z = day + OLE_EPOCH;
	civil_from_days(z, &y, &m, &d);
	st->wYear = y;
	st->wMonth = m;
	st->wDay = d;
	st->wDayOfWeek = ((z % 7) + 11) % 7;	/* 1970-01-01 was a Thursday */
	st->wHour = secs / 3600;
	st->wMinute = secs / 60 % 60;
	st->wSecond = secs % 60;
	st->wMilliseconds = 0;
	return 1;
}
