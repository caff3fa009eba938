/* Stand-in for Software Express' CliSiTef (CliSiTef32I.dll) with the SiTef server and the pinpad behind it: the four
   routines of its interactive API that IntegracaoSoftwareExpress calls, with CliSiTef's command, TipoCampo, function
   and return codes. The SiTef server is taken to be on this machine: a configuration for another address is
   accepted, but its functions then end with -5 (no communication with SiTef).
   A sale (function 2 debit, 3 credit) shows one message, reads the card password (command 41, 4 to 8 digits), then
   hands over by command 0 a masked card number (TipoCampo 2021), a brand (132), the host NSU (134), an authorisation
   code (135), an establishment code (157) and the customer's receipt (121), all derived from the value and the
   coupon, and ends with 0. A cancellation (function 200) reads the value (command 34, TipoCampo 146) and the date of
   the sale (command 30, TipoCampo 515) and ends with 0. What ends with 0 stays pending until
   FinalizaFuncaoSiTefInterativo; a function started for another coupon first undoes it and says so.
   A read given up (Continua -1, or answered with nothing) ends the function with -2; a malformed answer with -20. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static int configurado, servidorLocal;
static int funcao, passo, lendo, minimo, maximo;
static long centavos;
static unsigned long chave;
static char cupom[21], pendente[21], desfeito[21];

int ConfiguraIntSiTefInterativoEx(const char *ipSiTef, const char *idLoja, const char *idTerminal, const char *reservado, const char *parametrosAdicionais)
{
	if (!ipSiTef || !*ipSiTef)
		return 1;
	if (!idLoja || !*idLoja)
		return 2;
	if (!idTerminal || strlen(idTerminal) != 8)
		return 3;
	servidorLocal = !strcmp(ipSiTef, "127.0.0.1") || !strcmp(ipSiTef, "localhost");
	configurado = 1;
	return 0;
}

static long emCentavos(const char *valor)
{
	char *fim;
	long reais = strtol(valor ? valor : "", &fim, 10), fracao = 0;

	if ((*fim == ',' || *fim == '.') && isdigit((unsigned char)fim[1]))
		fracao = (fim[1] - '0') * 10 + (isdigit((unsigned char)fim[2]) ? fim[2] - '0' : 0);
	return reais * 100 + fracao;
}

int IniciaFuncaoSiTefInterativo(int f, const char *valor, const char *cupomFiscal, const char *dataFiscal, const char *horaFiscal, const char *operador, const char *paramAdic)
{
	unsigned char *c;

	if (!configurado)
		return -1;
	if (f != 2 && f != 3 && f != 200)
		return -3;
	if (!servidorLocal)
		return -5;
	centavos = emCentavos(valor);
	if (f != 200 && centavos <= 0)
		return -20;
	if (!cupomFiscal)
		cupomFiscal = "";
	if (*pendente && strcmp(pendente, cupomFiscal)) {
		strcpy(desfeito, pendente);
		*pendente = 0;
	}
	snprintf(cupom, sizeof cupom, "%s", cupomFiscal);
	for (chave = 5381, c = (unsigned char *)cupom; *c; c++)
		chave = chave * 33 + *c;
	chave = chave * 31 + (unsigned long)centavos;
	funcao = f;
	passo = lendo = 0;
	return 10000;
}

static int devolve(int *comando, int *tipoCampo, short *tamMinimo, short *tamMaximo, char *buffer, int tamBuffer, int cmd, int campo, int min, int max, const char *texto)
{
	*comando = cmd;
	*tipoCampo = campo;
	*tamMinimo = (short)(minimo = min);
	*tamMaximo = (short)(maximo = max);
	snprintf(buffer, tamBuffer, "%s", texto);
	lendo = cmd == 30 || cmd == 34 || cmd == 41 ? cmd : 0;
	return 10000;
}

static int respostaValida(const char *resposta)
{
	int n = (int)strlen(resposta);

	if (n < minimo || n > maximo)
		return 0;
	for (; *resposta; resposta++)
		if (!isdigit((unsigned char)*resposta) && !(lendo == 34 && (*resposta == ',' || *resposta == '.')))
			return 0;
	return 1;
}

/* TipoCampo is a long * in CliSiTef's Windows API, that is 32 bits */
int ContinuaFuncaoSiTefInterativo(int *comando, int *tipoCampo, short *tamMinimo, short *tamMaximo, char *buffer, int tamBuffer, int continua)
{
	static const int credito[] = { 1, 2, 4, 11 }, debito[] = { 20001, 20002 };
	char texto[512];
	unsigned long final = chave % 10000, nsu = chave / 10 % 1000000, autorizacao = (chave / 7 + centavos) % 1000000;

	if (!funcao)
		return -9;
	if (continua == -1 || (lendo && !*buffer)) {
		funcao = 0;
		return -2;
	}
	if (lendo && !respostaValida(buffer)) {
		funcao = 0;
		return -20;
	}
	lendo = 0;
	if (*desfeito) {
		snprintf(texto, sizeof texto, "Transacao pendente do cupom %s desfeita", desfeito);
		*desfeito = 0;
		return devolve(comando, tipoCampo, tamMinimo, tamMaximo, buffer, tamBuffer, 3, -1, 0, 0, texto);
	}

	switch (funcao == 200 ? 100 + passo++ : passo++) {
	case 0:
		return devolve(comando, tipoCampo, tamMinimo, tamMaximo, buffer, tamBuffer, 3, -1, 0, 0, "Insira ou passe o cartao");
	case 1:
		return devolve(comando, tipoCampo, tamMinimo, tamMaximo, buffer, tamBuffer, 41, -1, 4, 8, "Digite a senha");
	case 2:
		snprintf(texto, sizeof texto, "************%04lu", final);
		return devolve(comando, tipoCampo, tamMinimo, tamMaximo, buffer, tamBuffer, 0, 2021, 0, 0, texto);
	case 3:
		snprintf(texto, sizeof texto, "%05d", funcao == 2 ? debito[chave % 2] : credito[chave % 4]);
		return devolve(comando, tipoCampo, tamMinimo, tamMaximo, buffer, tamBuffer, 0, 132, 0, 0, texto);
	case 4:
		snprintf(texto, sizeof texto, "%06lu", nsu);
		return devolve(comando, tipoCampo, tamMinimo, tamMaximo, buffer, tamBuffer, 0, 134, 0, 0, texto);
	case 5:
		snprintf(texto, sizeof texto, "%06lu", autorizacao);
		return devolve(comando, tipoCampo, tamMinimo, tamMaximo, buffer, tamBuffer, 0, 135, 0, 0, texto);
	case 6:
		snprintf(texto, sizeof texto, "%015lu", chave % 1000000000000000UL);
		return devolve(comando, tipoCampo, tamMinimo, tamMaximo, buffer, tamBuffer, 0, 157, 0, 0, texto);
	case 7:
		snprintf(texto, sizeof texto, "COMPROVANTE - VIA CLIENTE\n%s\nCUPOM %s\nCARTAO ************%04lu\nNSU %06lu AUT %06lu\nVALOR R$ %ld,%02ld\n",
			funcao == 2 ? "DEBITO" : "CREDITO", cupom, final, nsu, autorizacao, centavos / 100, centavos % 100);
		return devolve(comando, tipoCampo, tamMinimo, tamMaximo, buffer, tamBuffer, 0, 121, 0, 0, texto);
	case 100:
		return devolve(comando, tipoCampo, tamMinimo, tamMaximo, buffer, tamBuffer, 34, 146, 1, 12, "Valor da transacao a cancelar");
	case 101:
		return devolve(comando, tipoCampo, tamMinimo, tamMaximo, buffer, tamBuffer, 30, 515, 8, 8, "Data da transacao a cancelar (DDMMAAAA)");
	}
	strcpy(pendente, cupom);
	funcao = 0;
	return 0;
}

void FinalizaFuncaoSiTefInterativo(short confirma, const char *cupomFiscal, const char *dataFiscal, const char *horaFiscal, const char *paramAdic)
{
	if (cupomFiscal && !strcmp(pendente, cupomFiscal))
		*pendente = 0;
}
