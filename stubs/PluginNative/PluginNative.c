/* Stand-in for the maker's native PluginNative library (src/PluginInterface.cs): cipher and keys unknown, so Encrypt/Decrypt return the text unchanged and the key getters "". */
#include <stdlib.h>
#include <string.h>

/* PluginInterface copies each returned string and frees nothing: the library owns the buffer, one per thread,
   reused by the next call on that thread. */
static __thread char *result;

static char *keep(const char *text)
{
	if (text == NULL || text == result)
		return (char *)text;
	size_t size = strlen(text) + 1;
	char *buffer = realloc(result, size);
	if (buffer == NULL)
		return NULL;
	result = memcpy(buffer, text, size);
	return result;
}

char *Encrypt(const char *text, int versionNumber) { (void)versionNumber; return keep(text); }
char *Decrypt(const char *text, int versionNumber) { (void)versionNumber; return keep(text); }

const char *GetMatchmakerDBKeyNative(int versionNumber) { (void)versionNumber; return ""; }
const char *GetMatchmakerDBPassNative(int versionNumber) { (void)versionNumber; return ""; }
const char *GetPlayerstatsDBKeyNative(int versionNumber) { (void)versionNumber; return ""; }
const char *GetPlayerstatsDBPassNative(int versionNumber) { (void)versionNumber; return ""; }

void Shutdown(void) {}
