/* Stand-in for CoC2003.dll, the Pocket Outlook contacts library, built as libCoC2003.so.
 * The device's contacts store is a plain text file, \Windows\Contacts.txt
 * (/Windows/Contacts.txt here), one contact per line. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define STORE "/Windows/Contacts.txt"

static char **contacts;
static int count;

void clear(void)
{
	int i;
	for (i = 0; i < count; i++)
		free(contacts[i]);
	free(contacts);
	contacts = NULL;
	count = 0;
}

void initPOOM(void)
{
	FILE *f = fopen(STORE, "r");
	char *line = NULL;
	size_t size = 0;
	ssize_t n;
	clear();
	if (!f)
		return;	/* a missing store holds no contacts */
	while ((n = getline(&line, &size, f)) != -1) {
		while (n > 0 && (line[n - 1] == '\n' || line[n - 1] == '\r'))
			line[--n] = '\0';
		contacts = realloc(contacts, (count + 1) * sizeof *contacts);
		contacts[count++] = strdup(line);
	}
	free(line);
	fclose(f);
}

int totalNumcontact(void)
{
	return count;
}

/* Removes each contact that repeats an earlier one and writes the store back. */
int deleteDuplicateContacts(void)
{
	int i, j, kept = 0, removed;
	FILE *f;
	for (i = 0; i < count; i++) {
		for (j = 0; j < kept && strcmp(contacts[j], contacts[i]) != 0; j++)
			;
		if (j < kept)
			free(contacts[i]);
		else
			contacts[kept++] = contacts[i];
	}
	removed = count - kept;
	count = kept;
	if (removed == 0 || !(f = fopen(STORE, "w")))
		return removed;
	for (i = 0; i < count; i++)
		fprintf(f, "%s\n", contacts[i]);
	fclose(f);
	return removed;
}
