/* Stand-in for the Windows kernel32.dll functions IntegracaoLinxDTEF imports to load its DLL at run time:
   LoadLibrary, GetProcAddress and FreeLibrary, over dlopen, dlsym and dlclose. As Windows looks in the
   application's folder, LoadLibrary first looks in this library's own folder for the lib<NAME>.so the build
   makes of a "NAME.DLL" (so "DPOSDRV.DLL" opens libDPOSDRV.so beside it); otherwise it hands the name to dlopen. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

void *LoadLibrary(const char *nome)
{
	Dl_info info;
	char caminho[4096];
	const char *base = strrchr(nome, '/') ? strrchr(nome, '/') + 1 : nome, *ponto = strrchr(base, '.');
	int tamanho = ponto && !strcasecmp(ponto, ".dll") ? (int)(ponto - base) : (int)strlen(base);
	void *h = NULL;

	if (dladdr((void *)LoadLibrary, &info) && strrchr(info.dli_fname, '/')) {
		snprintf(caminho, sizeof caminho, "%.*s/lib%.*s.so", (int)(strrchr(info.dli_fname, '/') - info.dli_fname), info.dli_fname, tamanho, base);
		h = dlopen(caminho, RTLD_NOW);
	}
	return h ? h : dlopen(nome, RTLD_NOW);
}

void *GetProcAddress(void *h, const char *funcao) { return h ? dlsym(h, funcao) : NULL; }

void *FreeLibrary(void *h) { return (void *)(long)(h && dlclose(h) == 0); }
