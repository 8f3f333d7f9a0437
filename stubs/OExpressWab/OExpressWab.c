/*
 * Stand-in for OExpressWab.dll, the native helper through which MiviTec (OExpressWrapper) reads
 * the Outlook Express address book (WAB). Built by gcc into libOExpressWab.so in the program
 * folder; Mono's DllImport("OExpressWab.dll") finds it there.
 *
 * The address book file is addressbook.txt in the folder of this library (UTF-8), shared with
 * the MAPI33 stand-in. One entry a line; empty lines and lines starting with '#' are skipped.
 * A contact is "given name;surname;e-mail;mobile" (fields may be empty, missing trailing fields
 * count as empty); its display name is given name and surname joined by a space. A distribution
 * list is "*list name;member;member;..." (skipped here). Names are matched ignoring case: a name
 * resolves to the contacts whose display name equals it, or, when none does, to those that
 * contain it.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

#define MAXC 1000
#define OUTMAX 99000

typedef struct { char name[512], mail[256], mobile[128]; } contact;

static contact book[MAXC];

static char *trim(char *s)
{
	char *e;
	while (isspace((unsigned char)*s)) s++;
	e = s + strlen(s);
	while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
	return s;
}

/* Reads the contacts of addressbook.txt beside this library; returns their number. */
static int load(void)
{
	Dl_info info;
	char path[4096], line[2048], *f[4], *p;
	FILE *fp;
	int n = 0, i;

	if (!dladdr((void *)load, &info) || !info.dli_fname)
		return 0;
	snprintf(path, sizeof path, "%s", info.dli_fname);
	p = strrchr(path, '/');
	snprintf(p ? p + 1 : path, sizeof path - (p ? p + 1 - path : 0), "addressbook.txt");
	if (!(fp = fopen(path, "r")))
		return 0;
	while (n < MAXC && fgets(line, sizeof line, fp)) {
		p = trim(line);
		if (!*p || *p == '#' || *p == '*')
			continue;
		for (i = 0; i < 4; i++) {
			f[i] = p ? trim(strsep(&p, ";")) : "";
		}
		snprintf(book[n].name, sizeof book[n].name, "%s%s%s", f[0], *f[0] && *f[1] ? " " : "", f[1]);
		snprintf(book[n].mail, sizeof book[n].mail, "%s", f[2]);
		snprintf(book[n].mobile, sizeof book[n].mobile, "%s", *f[3] ? f[3] : "LEER");
		n++;
	}
	fclose(fp);
	return n;
}

/* Indexes of the contacts matching name (all when name is empty) into hits; returns their number. */
static int find(int n, const char *name, int *hits)
{
	int i, k = 0;
	if (!name || !*name) {
		for (i = 0; i < n; i++) hits[k++] = i;
		return k;
	}
	for (i = 0; i < n; i++)
		if (!strcasecmp(book[i].name, name)) hits[k++] = i;
	if (k == 0)
		for (i = 0; i < n; i++)
			if (strcasestr(book[i].name, name)) hits[k++] = i;
	return k;
}

/* Writes "name|e-mail|mobile" for each matching contact, one a line; returns their number. */
int ResolveWABName1(int hwnd, char *buffer, const char *names, int showDialog)
{
	int hits[MAXC], k = find(load(), names, hits), i, len = 0;
	buffer[0] = 0;
	for (i = 0; i < k; i++) {
		contact *c = &book[hits[i]];
		if (len + strlen(c->name) + strlen(c->mail) + strlen(c->mobile) + 4 > OUTMAX)
			break;
		len += sprintf(buffer + len, "%s%s|%s|%s", i ? "\n" : "", c->name, c->mail, c->mobile);
	}
	return i;
}

/* Shows the fields of the first contact matching name on standard output; returns 1 if found. */
int GetWABDetails(void *hwnd, const char *name)
{
	int hits[MAXC];
	if (find(load(), name, hits) == 0)
		return 0;
	printf("%s\nE-Mail: %s\nMobiltelefon: %s\n", book[hits[0]].name, book[hits[0]].mail, book[hits[0]].mobile);
	fflush(stdout);
	return 1;
}
