/* Stand-in for winscard.dll, Windows' PC/SC smart card API, with one contactless reader on it. A card lies on the
   reader while the file named by the environment variable WINSCARD_STANDIN_CARD exists; the card's UID is the
   hexadecimal text in that file. The card answers GET DATA UID (FF CA 00 00 00) with its UID and 90 00, anything
   else with 6D 00. Types are those of Windows: LONG and DWORD 32 bits, SCARDCONTEXT and SCARDHANDLE pointer-sized. */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

typedef int32_t LONG;
typedef uint32_t DWORD;
typedef uintptr_t SCARDCONTEXT, SCARDHANDLE;

typedef struct {
	const char *szReader;
	void *pvUserData;
	DWORD dwCurrentState;
	DWORD dwEventState;
	DWORD cbAtr;
	unsigned char rgbAtr[36];
} SCARD_READERSTATEA;

typedef struct {
	DWORD dwProtocol;
	DWORD cbPciLength;
} SCARD_IO_REQUEST;

#define SCARD_S_SUCCESS 0
#define SCARD_E_INVALID_HANDLE ((LONG)0x80100003)
#define SCARD_E_INSUFFICIENT_BUFFER ((LONG)0x80100008)
#define SCARD_E_UNKNOWN_READER ((LONG)0x80100009)
#define SCARD_E_TIMEOUT ((LONG)0x8010000A)
#define SCARD_E_NO_SMARTCARD ((LONG)0x8010000C)
#define SCARD_W_REMOVED_CARD ((LONG)0x80100069)
#define SCARD_STATE_CHANGED 0x0002
#define SCARD_STATE_EMPTY 0x0010
#define SCARD_STATE_PRESENT 0x0020
#define SCARD_PROTOCOL_T1 2
#define INFINITE 0xFFFFFFFF

static const char leitor[] = "Stand-in Contactless Reader 0";
static const SCARDCONTEXT contexto = 0x5343;
static const SCARDHANDLE cartao = 0x4344;

/* Puts the UID of the card on the reader in uid and returns its length, or -1 when no card lies there. */
static int le_cartao(unsigned char *uid, int max)
{
	const char *arquivo = getenv("WINSCARD_STANDIN_CARD");
	FILE *f = arquivo ? fopen(arquivo, "r") : NULL;
	int c, n = 0, alto = -1;

	if (!f)
		return -1;
	while (n < max && (c = fgetc(f)) != EOF) {
		if (!isxdigit(c))
			continue;
		c = isdigit(c) ? c - '0' : tolower(c) - 'a' + 10;
		if (alto < 0)
			alto = c;
		else {
			uid[n++] = (unsigned char)(alto << 4 | c);
			alto = -1;
		}
	}
	fclose(f);
	return n;
}

LONG SCardEstablishContext(DWORD scope, const void *reservado1, const void *reservado2, SCARDCONTEXT *ctx)
{
	*ctx = contexto;
	return SCARD_S_SUCCESS;
}

LONG SCardReleaseContext(SCARDCONTEXT ctx)
{
	return ctx == contexto ? SCARD_S_SUCCESS : SCARD_E_INVALID_HANDLE;
}

/* The list is a multi-string: each name ends with a NUL and the list with one more. */
LONG SCardListReadersA(SCARDCONTEXT ctx, const char *grupos, char *leitores, DWORD *tamanho)
{
	DWORD preciso = sizeof leitor + 1;

	if (ctx != contexto)
		return SCARD_E_INVALID_HANDLE;
	if (leitores && *tamanho < preciso) {
		*tamanho = preciso;
		return SCARD_E_INSUFFICIENT_BUFFER;
	}
	if (leitores) {
		memcpy(leitores, leitor, sizeof leitor);
		leitores[sizeof leitor] = '\0';
	}
	*tamanho = preciso;
	return SCARD_S_SUCCESS;
}

/* Returns as soon as the reader's state differs from what the caller holds, or SCARD_E_TIMEOUT after timeout ms. */
LONG SCardGetStatusChangeA(SCARDCONTEXT ctx, DWORD timeout, SCARD_READERSTATEA *estados, DWORD quantos)
{
	unsigned char uid[10];
	DWORD i, esperado = 0, agora;
	int mudou;

	if (ctx != contexto)
		return SCARD_E_INVALID_HANDLE;
	for (i = 0; i < quantos; i++)
		if (strcmp(estados[i].szReader, leitor))
			return SCARD_E_UNKNOWN_READER;
	for (;;) {
		agora = le_cartao(uid, sizeof uid) < 0 ? SCARD_STATE_EMPTY : SCARD_STATE_PRESENT;
		mudou = 0;
		for (i = 0; i < quantos; i++) {
			estados[i].cbAtr = 0;
			estados[i].dwEventState = agora;
			if ((estados[i].dwCurrentState & (SCARD_STATE_EMPTY | SCARD_STATE_PRESENT)) != agora) {
				estados[i].dwEventState |= SCARD_STATE_CHANGED;
				mudou = 1;
			}
		}
		if (mudou)
			return SCARD_S_SUCCESS;
		if (timeout != INFINITE && esperado >= timeout)
			return SCARD_E_TIMEOUT;
		usleep(10000);
		esperado += 10;
	}
}

LONG SCardConnectA(SCARDCONTEXT ctx, const char *nome, DWORD compartilhamento, DWORD protocolos, SCARDHANDLE *h, DWORD *protocolo)
{
	unsigned char uid[10];

	if (ctx != contexto)
		return SCARD_E_INVALID_HANDLE;
	if (strcmp(nome, leitor))
		return SCARD_E_UNKNOWN_READER;
	if (le_cartao(uid, sizeof uid) < 0)
		return SCARD_E_NO_SMARTCARD;
	*h = cartao;
	*protocolo = SCARD_PROTOCOL_T1;
	return SCARD_S_SUCCESS;
}

LONG SCardTransmit(SCARDHANDLE h, const SCARD_IO_REQUEST *envio, const unsigned char *apdu, DWORD tamanho_apdu,
	SCARD_IO_REQUEST *recepcao, unsigned char *resposta, DWORD *tamanho_resposta)
{
	static const unsigned char get_data_uid[] = { 0xFF, 0xCA, 0x00, 0x00, 0x00 };
	unsigned char r[12];
	int n;

	if (h != cartao)
		return SCARD_E_INVALID_HANDLE;
	if ((n = le_cartao(r, 10)) < 0)
		return SCARD_W_REMOVED_CARD;
	if (tamanho_apdu == sizeof get_data_uid && !memcmp(apdu, get_data_uid, sizeof get_data_uid)) {
		r[n++] = 0x90;
		r[n++] = 0x00;
	} else {
		n = 2;
		r[0] = 0x6D;
		r[1] = 0x00;
	}
	if (*tamanho_resposta < (DWORD)n) {
		*tamanho_resposta = n;
		return SCARD_E_INSUFFICIENT_BUFFER;
	}
	memcpy(resposta, r, n);
	*tamanho_resposta = n;
	return SCARD_S_SUCCESS;
}

LONG SCardDisconnect(SCARDHANDLE h, DWORD disposicao)
{
	return h == cartao ? SCARD_S_SUCCESS : SCARD_E_INVALID_HANDLE;
}
