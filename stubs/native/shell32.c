/* Stand-in for the Windows shell32.dll, for Mono on Linux only: SHGetSpecialFolderPath maps the
   CSIDL folder ids that the file-system presets ask for to folders under $HOME; any other id
   fails (returns FALSE and leaves the buffer empty). */
#include <stdio.h>
#include <stdlib.h>

#define MAX_PATH 260
#define CSIDL_STARTMENU 0x000b
#define CSIDL_COMMON_STARTMENU 0x0016
#define CSIDL_PROFILE 0x0028

int SHGetSpecialFolderPath(void *hwnd, char *path, int csidl, int create)
{
	const char *home = getenv("HOME");
	const char *sub;

	path[0] = '\0';
	switch (csidl) {
	case CSIDL_STARTMENU: sub = "/Start Menu"; break;
	case CSIDL_COMMON_STARTMENU: sub = "/All Users/Start Menu"; break;
	case CSIDL_PROFILE: sub = ""; break;
	default: return 0;
	}
	if (home == NULL)
		return 0;
	return snprintf(path, MAX_PATH, "%s%s", home, sub) < MAX_PATH;
}
