/* Stand-in for the Windows Installer library msi.dll, for Mono on Linux only. There is no Windows
   Installer here, so no shortcut is an advertised one and no component path is known. */
#define ERROR_FUNCTION_FAILED 1627
#define INSTALLSTATE_UNKNOWN (-1)

unsigned int MsiGetShortcutTarget(const void *shortcut, void *product, void *feature, void *component)
{
	return ERROR_FUNCTION_FAILED;
}

int MsiGetComponentPath(const void *product, const void *component, void *path, unsigned int *length)
{
	return INSTALLSTATE_UNKNOWN;
}
