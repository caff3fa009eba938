/* Stand-in for DPOSDRV.DLL, the Linx D-TEF client library (the payment terminal's driver) that IntegracaoLinxDTEF
   loads with LoadLibrary. It exports every function the wrapper looks up, and each answers 0. A transaction writes into
   its numeroControle buffer a control number made of the coupon and the value's last three digits (coupon 000042,
   value 000000001234 -> 042234), shows one message through the display callback registered with RegPDVDisplayTerminal
   ("sem telas" mode), and starts the log of the last transaction, kept in DPOSDRV.LOG beside this library as the real
   DLL keeps its files; confirming, undoing and finalising add to that log and ObtemLogUltimaTransacao reads it.
   TransacaoEspecial writes "TRANSACAO ESPECIAL " and its transaction code at the start of its data buffer and logs
   the data it was given. The functions that take fixed-width text fields log the length of each field as it arrived.
   VersaoDPOS writes the stand-in's version; TransacaoConsultaPlanos writes the value split into one to three
   instalments. Every RegPDV* keeps its callback. The other functions leave their buffers as they are. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static void (*displayTerminal)(char *mensagem);

static FILE *abreLog(const char *modo)
{
	Dl_info info;
	char caminho[4096];

	if (!dladdr((void *)abreLog, &info) || !strrchr(info.dli_fname, '/'))
		return NULL;
	snprintf(caminho, sizeof caminho, "%.*sDPOSDRV.LOG", (int)(strrchr(info.dli_fname, '/') + 1 - info.dli_fname), info.dli_fname);
	return fopen(caminho, modo);
}

static int registra(const char *modo, const char *formato, ...)
{
	va_list args;
	FILE *f = abreLog(modo);

	if (!f)
		return 0;
	va_start(args, formato);
	vfprintf(f, formato, args);
	va_end(args);
	fclose(f);
	return 0;
}

static int transacao(const char *nome, const char *valor, const char *cupom, char *numeroControle)
{
	char mensagem[64];
	long centavos = valor ? atol(valor) : 0;

	if (valor)
		snprintf(mensagem, sizeof mensagem, "VALOR %ld,%02ld", centavos / 100, centavos % 100);
	else
		strcpy(mensagem, "AGUARDE");
	if (displayTerminal)
		displayTerminal(mensagem);
	sprintf(numeroControle, "%06ld", ((cupom ? atol(cupom) : 0) * 1000 + centavos % 1000) % 1000000);
	return registra("w", "%s valor=%s cupom=%s controle=%s", nome, valor ? valor : "", cupom ? cupom : "", numeroControle);
}

/* Appends the length of each text field as it arrived (the real DLL reads each at its fixed width). */
static int larguras(int quantos, ...)
{
	char texto[256] = " larguras=";
	va_list args;

	va_start(args, quantos);
	for (int i = 0; i < quantos; i++)
		snprintf(texto + strlen(texto), sizeof texto - strlen(texto), i ? ",%zu" : "%zu", strlen(va_arg(args, const char *)));
	va_end(args);
	return registra("a", "%s", texto);
}

#define VCC(f) int f(const char *v, const char *c, char *n) { return transacao(#f, v, c, n); }
#define CC(f) int f(const char *c, char *n) { return transacao(#f, NULL, c, n); }
#define C(f) int f(char *n) { return transacao(#f, NULL, NULL, n); }
#define ANOTA(f) int f(const char *n) { return registra("a", " " #f " controle=%s", n); }
#define REG(f) static void *cb##f; void RegPDV##f(void *cb) { cb##f = cb; }
#define PLANA(f) int f() { return 0; }

VCC(TransacaoCancelamentoPagamentoCompleta) VCC(TransacaoCargaCartao) VCC(TransacaoCartaoCrediario) VCC(TransacaoCartaoCredito)
VCC(TransacaoCartaoCreditoCompleto) VCC(TransacaoCartaoDebito) VCC(TransacaoCartaoDebitoCompleta) VCC(TransacaoCartaoFrota)
VCC(TransacaoCartaoParceleMais) VCC(TransacaoCartaoParceleMaisCompleta) VCC(TransacaoCartaoPrivateLabel) VCC(TransacaoCartaoVoucher)
VCC(TransacaoCartaoVoucherCompleta) VCC(TransacaoCelular) VCC(TransacaoCheque) VCC(TransacaoConsultaPrivateLabel)
VCC(TransacaoConsultaeValeGas) VCC(TransacaoPagamentoPrivateLabel) VCC(TransacaoQuitacaoCartaFrete)
VCC(TransacaoRecargaCartao) VCC(TransacaoSaque) VCC(TransacaoSaqueExtrato) VCC(TransacaoSaqueRedecard) VCC(TransacaoSaqueSaldo)
VCC(TransacaoSimulacaoCrediario) VCC(TransacaoSimulacaoPrivateLabel) VCC(TransacaoSimulacaoSaque) VCC(TransacaoeValeGas)
CC(TransacaoBloqueioCartao) CC(TransacaoConsultaSaldo) CC(TransacaoConsultaSaldoCelular) CC(TransacaoDesbloqueioCartao)
C(ConsultaValoresPrePago) C(EstornoPreAutorizacaoRedecard) C(TransacaoCancelamentoCelular) C(TransacaoCancelamentoPadrao)
C(TransacaoCancelamentoPagamento) C(TransacaoConfirmacaoPreAutorizacao) C(TransacaoConsultaAVS) C(TransacaoConsultaParcelas)
C(TransacaoConsultaParcelasCelular) C(TransacaoConsultaParcelasCredito) C(TransacaoEstatistica) C(TransacaoPreAutorizacao)
C(TransacaoPreAutorizacaoCartaoCredito) C(TransacaoPreAutorizacaoCartaoFrota) C(TransacaoResumoVendas)
int TransacaoCancelamentoGarantiaCheque(const char *v, char *n) { return transacao(__func__, v, NULL, n); }
int TransacaoConsultaPlanos(const char *v, char *n, const char *reservado, char *planos)
{
	long centavos = atol(v);

	sprintf(planos, "01:%012ld 02:%012ld 03:%012ld", centavos, centavos / 2, centavos / 3);
	return transacao(__func__, v, NULL, n);
}
int TransacaoFuncoesAdministrativas(const char *v, const char *c, char *n, const char *reservado) { transacao(__func__, v, c, n); return larguras(1, reservado); }
int TransacaoResgatePremio(char *n, const char *c) { return transacao(__func__, NULL, c, n); }
int TransacaoRecargaCelular(const char *area, const char *telefone, char *n) { transacao(__func__, NULL, NULL, n); return larguras(1, telefone); }
int BuscaTabelaDTEF(int tipoTabela, char *n) { return transacao(__func__, NULL, NULL, n); }
int TransacaoVendaPOS(char *a, char *b, char *c, char *d, char *e, char *f, char *v, char *g, char *h, char *i, char *j, char *k, char *n)
{ transacao(__func__, v, NULL, n); return larguras(12, a, b, c, d, e, f, v, g, h, i, j, k); }
int TransacaoEspecial(int codigo, char *dados)
{
	char texto[32];
	int tamanho = 2048;

	while (tamanho > 0 && dados[tamanho - 1] == ' ')
		tamanho--;
	registra("w", "%s codigo=%02d dados=%.*s", __func__, codigo, tamanho < 128 ? tamanho : 128, dados);
	memcpy(dados, texto, snprintf(texto, sizeof texto, "TRANSACAO ESPECIAL %02d", codigo));
	return 0;
}
int TransacaoEstornoVendaPOS(char *a, char *b, char *c, char *d, char *e, char *f, char *g, char *h, char *n)
{ transacao(__func__, NULL, NULL, n); return larguras(8, a, b, c, d, e, f, g, h); }
int ConsultaTransacao(char *empresa, char *loja, char *pdv, const char *solicitacao, char *resposta, char *erro)
{ registra("w", "%s", __func__); return larguras(1, solicitacao); }
int IdentificacaoAutomacaoComercial(const char *nome, const char *versao, const char *reservado)
{ registra("w", "%s", __func__); return larguras(3, nome, versao, reservado); }
void VersaoDPOS(char *versao) { strcpy(versao, "DPOSDRV stand-in 1.0.0.0"); }

ANOTA(ConfirmaCartao) ANOTA(ConfirmaCartaoCredito) ANOTA(ConfirmaCartaoDebito) ANOTA(ConfirmaCartaoFrota) ANOTA(ConfirmaCartaoVoucher)
ANOTA(ConfirmaDebitoBeneficiario) ANOTA(DesfazCartao)
int FinalizaTransacao(void) { return registra("a", " FinalizaTransacao"); }

void ObtemLogUltimaTransacao(char *log)
{
	FILE *f = abreLog("r");
	size_t lidos = f ? fread(log, 1, 255, f) : 0;

	log[lidos] = '\0';
	if (f)
		fclose(f);
}

void RegPDVDisplayTerminal(void (*cb)(char *)) { displayTerminal = cb; }
REG(Beep) REG(ConsultaAVS) REG(DadosHistorico) REG(DisplayErro) REG(EntraCartao) REG(EntraCodigoBarras) REG(EntraCodigoBarrasLido)
REG(EntraCodigoSeguranca) REG(EntraData) REG(EntraDataValidade) REG(EntraNumero) REG(EntraString) REG(EntraValor) REG(EntraValorEspecial)
REG(ImagemAdicional) REG(Mensagem) REG(MensagemAdicional) REG(MensagemAlerta) REG(OperacaoCancelada) REG(PreviewComprovante)
REG(ProcessaMensagens) REG(SelecionaOpcao) REG(SelecionaPlanosEx) REG(SetaOperacaoCancelada) REG(SolicitaConfirmacao)

PLANA(ConfiguraDPOS) PLANA(ConfiguraEmpresaLojaPDV) PLANA(ConfiguraFluxoExternoDTEF5) PLANA(DadosUltimaTransacaoCB)
PLANA(DadosUltimaTransacaoDiscada) PLANA(DadosUltimaTransacaoNaoAprovada) PLANA(DefineBandeiraTransacao) PLANA(DefineParametroTransacao)
PLANA(DefineRedeTransacao) PLANA(FinalizaDPOS) PLANA(InicializaDPOS) PLANA(ObtemComprovanteTransacao)
PLANA(ObtemLogUltimaTransacaoTeleMarketing) PLANA(ObtemLogUltimaTransacaoTeleMarketingMultiLoja) PLANA(ObtemUltimoErro) PLANA(ProcuraPinPad)
PLANA(TransacaoFuncaoEspecial) PLANA(TransacaoReimpressaoCupom) PLANA(TrataDesfazimento) PLANA(UltimaMensagemTEF)
