/*
 * Wraps query and card-transaction exports of a native TEF library behind managed methods, and
 * declares the delegate signatures used to bind those exports and the library's callbacks. Every
 * wrapper follows the same order: CarregaDLL must succeed, the export is fetched by name through
 * GetDelegateFromDLL into its delegate field, arguments are copied into fixed-width StringBuilder
 * or byte buffers, the native call runs, and DescarregaDLL is called unless bManterDLLCarregada is
 * set. Text results are read back from those buffers with ASCII decoding, and control numbers are
 * parsed only after a SEM__ERROS return. Methods returning int report ERRO__AO__CARREGAR__A__DLL
 * when loading fails, while void methods simply return early.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Renvavex.TEF.Linx
{
    public partial class IntegracaoLinxDTEF
    {
        /// <summary>
        /// Passes a parameter code, its text value and a length to the native export and returns
        /// the export's own code unchanged. The length comes from iTamanhoParametro, not from the
        /// string, so the caller keeps the two consistent.
        /// </summary>
        public int DefineParametroTransacao(int iCodigoParametro, string sValorParametro, int iTamanhoParametro)
        {
            // A failed load stops here, before any buffer is built, so no native call happens and
            // the load error code is returned instead.
            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;

            // The builder starts with the value's text, which is what the export reads; a null
            // value gives an empty builder.
            StringBuilder valorParametro = new StringBuilder(sValorParametro);
            // The delegate is fetched again after each CarregaDLL rather than reused from the
            // field, since an earlier call may have run DescarregaDLL in between.
            dllDefineParametroTransacao = (_DefineParametroTransacao)GetDelegateFromDLL("DefineParametroTransacao", typeof(_DefineParametroTransacao));
            int retorno = dllDefineParametroTransacao(iCodigoParametro, valorParametro, iTamanhoParametro);

            // Unloading comes after the return value is held in a local, so the result survives
            // it; with bManterDLLCarregada set, the library stays loaded for the next call.
            if (!bManterDLLCarregada)
                DescarregaDLL();

            return retorno;
        }

        /// <summary>
        /// Reads the library's version text into a 256-character buffer; the caller gets an empty
        /// string when loading fails.
        /// </summary>
        public void VersaoDPOS(out string sVersao)
        {
            // Assigned before the load check because an out parameter must be set on every path,
            // including the early return.
            sVersao = "";
            if (!CarregaDLL())
                return;

            // The capacity, not the length, sets how many characters the export may write back, so
            // 256 bounds the version text.
            StringBuilder versao = new StringBuilder(256);
            dllVersaoDPOS = (_VersaoDPOS)GetDelegateFromDLL("VersaoDPOS", typeof(_VersaoDPOS));
            dllVersaoDPOS(versao);
            // Marshaling copies the native text back only up to its first null terminator, so no
            // trailing padding appears here.
            sVersao = versao.ToString();

            if (!bManterDLLCarregada)
                DescarregaDLL();
        }

        /// <summary>
        /// Copies the caller's string into a byte buffer of at least 256 bytes, lets the export
        /// fill it, and writes the whole buffer back to the same ref string. The string must not be
        /// null, since PadRight is called on it; if loading fails it is left as it was.
        /// </summary>
        public void ObtemLogUltimaTransacao(ref string sLogUltimaTransacao)
        {
            if (!CarregaDLL())
                return;

            // PadRight only widens: "ABC" becomes those 3 letters plus 253 spaces, 256 bytes in
            // all, while a 300-character input stays 300 bytes. Characters outside ASCII turn into
            // '?' bytes.
            byte[] log = Encoding.ASCII.GetBytes(sLogUltimaTransacao.PadRight(256).ToCharArray());
            dllObtemLogUltimaTransacao = (_ObtemLogUltimaTransacao)GetDelegateFromDLL("ObtemLogUltimaTransacao", typeof(_ObtemLogUltimaTransacao));
            dllObtemLogUltimaTransacao(log);
            // The full array is decoded, so trailing padding spaces and any null bytes written by
            // the export remain in the returned string; callers trim as needed.
            sLogUltimaTransacao = Encoding.ASCII.GetString(log);

            if (!bManterDLLCarregada)
                DescarregaDLL();
        }

        /// <summary>
        /// Same flow as the single-buffer overload, but fills two 256-byte buffers through the same
        /// export, one after the other, and returns both through their ref strings.
        /// </summary>
        public void ObtemLogUltimaTransacao(ref string sLogUltimaTransacao, ref string sLogUltimaTransacaoEstendido)
        {
            if (!CarregaDLL())
                return;

            // Whatever the caller passed as the extended log is replaced by this marker before
            // padding, so the second buffer always starts with it; this only happens after a
            // successful load.
            sLogUltimaTransacaoEstendido = "LOGESTENDIDO";
            byte[] log = Encoding.ASCII.GetBytes(sLogUltimaTransacao.PadRight(256).ToCharArray());
            byte[] logEstendido = Encoding.ASCII.GetBytes(sLogUltimaTransacaoEstendido.PadRight(256).ToCharArray());
            dllObtemLogUltimaTransacao = (_ObtemLogUltimaTransacao)GetDelegateFromDLL("ObtemLogUltimaTransacao", typeof(_ObtemLogUltimaTransacao));
            // Both calls share the one delegate fetched above and run in this order; each writes
            // only into the array it receives.
            dllObtemLogUltimaTransacao(log);
            dllObtemLogUltimaTransacao(logEstendido);
            sLogUltimaTransacao = Encoding.ASCII.GetString(log);
            sLogUltimaTransacaoEstendido = Encoding.ASCII.GetString(logEstendido);

            if (!bManterDLLCarregada)
                DescarregaDLL();
        }

        /// <summary>
        /// Like ObtemLogUltimaTransacao, but the export also takes the PDV number as a plain int
        /// and the buffer is padded to 257 bytes instead of 256. A null string throws at PadRight,
        /// and a load failure leaves it unchanged.
        /// </summary>
        public void ObtemLogUltimaTransacaoTeleMarketing(int iNumeroPDV, ref string sLogUltimaTransacao)
        {
            if (!CarregaDLL())
                return;

            // 257 here versus 256 in the non-telemarketing variants; each width is kept as is,
            // since it defines how many bytes the export may write.
            byte[] log = Encoding.ASCII.GetBytes(sLogUltimaTransacao.PadRight(257).ToCharArray());
            dllObtemLogUltimaTransacaoTeleMarketing = (_ObtemLogUltimaTransacaoTeleMarketing)GetDelegateFromDLL("ObtemLogUltimaTransacaoTeleMarketing", typeof(_ObtemLogUltimaTransacaoTeleMarketing));
            dllObtemLogUltimaTransacaoTeleMarketing(iNumeroPDV, log);
            sLogUltimaTransacao = Encoding.ASCII.GetString(log);

            if (!bManterDLLCarregada)
                DescarregaDLL();
        }

        /// <summary>
        /// Multi-store variant: company, store and PDV numbers go to the export as zero-padded text
        /// instead of ints, together with a 257-byte log buffer returned through the ref string.
        /// </summary>
        public void ObtemLogUltimaTransacaoTeleMarketingMultiLoja(int iNumeroEmpresa, int iNumeroLoja, int iNumeroPDV, ref string sLogUltimaTransacao)
        {
            if (!CarregaDLL())
                return;

            // "d4" pads to at least four digits, e.g. 7 becomes "0007" and 12 becomes "0012";
            // wider values are not cut, so 12345 stays "12345", and a negative number keeps its
            // sign, as in "-0007".
            StringBuilder numeroEmpresa = new StringBuilder(iNumeroEmpresa.ToString("d4"));
            StringBuilder numeroLoja = new StringBuilder(iNumeroLoja.ToString("d4"));
            // The PDV uses three digits, so 12 becomes "012".
            StringBuilder numeroPDV = new StringBuilder(iNumeroPDV.ToString("d3"));
            // Same 257-byte padding as the single-store telemarketing call, with the same
            // requirement that the string is not null.
            byte[] log = Encoding.ASCII.GetBytes(sLogUltimaTransacao.PadRight(257).ToCharArray());
            dllObtemLogUltimaTransacaoTeleMarketingMultiLoja = (_ObtemLogUltimaTransacaoTeleMarketingMultiLoja)GetDelegateFromDLL("ObtemLogUltimaTransacaoTeleMarketingMultiLoja", typeof(_ObtemLogUltimaTransacaoTeleMarketingMultiLoja));
            dllObtemLogUltimaTransacaoTeleMarketingMultiLoja(numeroEmpresa, numeroLoja, numeroPDV, log);
            sLogUltimaTransacao = Encoding.ASCII.GetString(log);

            if (!bManterDLLCarregada)
                DescarregaDLL();
        }

        /// <summary>
        /// Fetches the full and reduced receipts for a six-digit control number into zero-filled
        /// buffers of 2048 and 320 bytes. Both out strings are empty when loading fails.
        /// </summary>
        public void ObtemComprovanteTransacao(int iNumeroControle, out string sComprovante, out string sComprovanteReduzido)
        {
            // Both out values are set before the load check so every return path assigns them.
            sComprovante = "";
            sComprovanteReduzido = "";
            if (!CarregaDLL())
                return;

            // New byte arrays start as all zero bytes, so any part the export does not write
            // decodes to null characters rather than spaces.
            byte[] comprovante = new byte[2048];
            byte[] comprovanteReduzido = new byte[320];
            // The control number goes as six digits, e.g. 4521 becomes "004521"; longer numbers
            // keep all their digits.
            StringBuilder numeroControle = new StringBuilder(iNumeroControle.ToString("d6"));
            dllObtemComprovanteTransacao = (_ObtemComprovanteTransacao)GetDelegateFromDLL("ObtemComprovanteTransacao", typeof(_ObtemComprovanteTransacao));
            dllObtemComprovanteTransacao(numeroControle, comprovante, comprovanteReduzido);
            // Decoding covers the whole array, so a short receipt comes back as its text followed
            // by null characters up to 2048 (or 320) characters.
            sComprovante = Encoding.ASCII.GetString(comprovante);
            sComprovanteReduzido = Encoding.ASCII.GetString(comprovanteReduzido);

            if (!bManterDLLCarregada)
                DescarregaDLL();
        }

        /// <summary>
        /// Reads data about the last dialed transaction into a 512-byte zero-filled buffer and
        /// returns it decoded, null characters included; an empty string if loading fails.
        /// </summary>
        public void DadosUltimaTransacaoDiscada(out string sDadosUltimaTransacaoDiscada)
        {
            sDadosUltimaTransacaoDiscada = "";
            if (!CarregaDLL())
                return;

            byte[] dados = new byte[512];
            dllDadosUltimaTransacaoDiscada = (_DadosUltimaTransacaoDiscada)GetDelegateFromDLL("DadosUltimaTransacaoDiscada", typeof(_DadosUltimaTransacaoDiscada));
            dllDadosUltimaTransacaoDiscada(dados);
            sDadosUltimaTransacaoDiscada = Encoding.ASCII.GetString(dados);

            if (!bManterDLLCarregada)
                DescarregaDLL();
        }

        /// <summary>
        /// Same in-out pattern as ObtemLogUltimaTransacao, but pads with string.Format, so a null
        /// input is accepted.
        /// </summary>
        public void DadosUltimaTransacaoCB(ref string sDadosUltimaTranLogTitulo)
        {
            if (!CarregaDLL())
                return;

            // The alignment {0,-256} left-justifies in a 256-character field: "AB" becomes "AB"
            // plus 254 spaces, null becomes 256 spaces, and longer text is kept whole.
            byte[] logTitulo = Encoding.ASCII.GetBytes(string.Format("{0,-256}", sDadosUltimaTranLogTitulo).ToCharArray());
            dllDadosUltimaTransacaoCB = (_DadosUltimaTransacaoCB)GetDelegateFromDLL("DadosUltimaTransacaoCB", typeof(_DadosUltimaTransacaoCB));
            dllDadosUltimaTransacaoCB(logTitulo);
            if (logTitulo != null)
                sDadosUltimaTranLogTitulo = Encoding.ASCII.GetString(logTitulo);

            if (!bManterDLLCarregada)
                DescarregaDLL();
        }

        /// <summary>
        /// Requests a card block for a coupon number and, on success, returns the control number
        /// the export wrote. The out value is 0 on load failure or any code other than SEM__ERROS,
        /// otherwise whatever Conversor.ToIntDef yields with a default of 0.
        /// </summary>
        public int TransacaoBloqueioCartao(int iNumeroCupom, out int iNumeroControle)
        {
            iNumeroControle = 0;
            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;

            // The coupon number is sent as six digits, e.g. 15 becomes "000015".
            StringBuilder numeroCupom = new StringBuilder(iNumeroCupom.ToString("d6"));
            // Seven zeros give the buffer its starting text; the export writes the control number
            // back into this builder.
            StringBuilder numeroControle = new StringBuilder("0000000");
            dllTransacaoBloqueioCartao = (_TransacaoBloqueioCartao)GetDelegateFromDLL("TransacaoBloqueioCartao", typeof(_TransacaoBloqueioCartao));
            int retorno = dllTransacaoBloqueioCartao(numeroCupom, numeroControle);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            // The builder is managed memory, so it can still be parsed after DescarregaDLL; it is
            // read only when the export reports SEM__ERROS, otherwise iNumeroControle stays 0.
            if (retorno == (int)eErros.SEM__ERROS)
                iNumeroControle = Conversor.ToIntDef(numeroControle.ToString(), 0);

            return retorno;
        }

        /// <summary>
        /// Mirrors TransacaoBloqueioCartao for unblocking: same coupon formatting, same
        /// seven-character control buffer, and the control number is parsed only on SEM__ERROS.
        /// </summary>
        public int TransacaoDesbloqueioCartao(int iNumeroCupom, out int iNumeroControle)
        {
            iNumeroControle = 0;
            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;

            StringBuilder numeroCupom = new StringBuilder(iNumeroCupom.ToString("d6"));
            StringBuilder numeroControle = new StringBuilder("0000000");
            dllTransacaoDesbloqueioCartao = (_TransacaoDesbloqueioCartao)GetDelegateFromDLL("TransacaoDesbloqueioCartao", typeof(_TransacaoDesbloqueioCartao));
            int retorno = dllTransacaoDesbloqueioCartao(numeroCupom, numeroControle);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            if (retorno == (int)eErros.SEM__ERROS)
                iNumeroControle = Conversor.ToIntDef(numeroControle.ToString(), 0);

            return retorno;
        }

        /// <summary>
        /// Runs the AVS query export with only a control-number buffer; the result code is returned
        /// as is and the control number is parsed only on SEM__ERROS.
        /// </summary>
        public int TransacaoConsultaAVS(out int iNumeroControle)
        {
            iNumeroControle = 0;
            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;

            // Same seven-zero starting text as the blocking calls, so the export receives an
            // identical buffer shape.
            StringBuilder numeroControle = new StringBuilder("0000000");
            dllTransacaoConsultaAVS = (_TransacaoConsultaAVS)GetDelegateFromDLL("TransacaoConsultaAVS", typeof(_TransacaoConsultaAVS));
            int retorno = dllTransacaoConsultaAVS(numeroControle);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            if (retorno == (int)eErros.SEM__ERROS)
                iNumeroControle = Conversor.ToIntDef(numeroControle.ToString(), 0);

            return retorno;
        }

        /// <summary>
        /// Simulates a withdrawal for an amount and a coupon number, returning the export's code
        /// and, on SEM__ERROS, the control number it wrote.
        /// </summary>
        public int TransacaoSimulacaoSaque(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle)
        {
            iNumeroControle = 0;
            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;

            // The decimal amount is turned into text by FormataValorDPOS with 12 as its first
            // argument before it reaches the export.
            StringBuilder valorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            StringBuilder numeroCupom = new StringBuilder(iNumeroCupom.ToString("d6"));
            StringBuilder numeroControle = new StringBuilder("0000000");
            dllTransacaoSimulacaoSaque = (_TransacaoSimulacaoSaque)GetDelegateFromDLL("TransacaoSimulacaoSaque", typeof(_TransacaoSimulacaoSaque));
            int retorno = dllTransacaoSimulacaoSaque(valorTransacao, numeroCupom, numeroControle);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            if (retorno == (int)eErros.SEM__ERROS)
                iNumeroControle = Conversor.ToIntDef(numeroControle.ToString(), 0);

            return retorno;
        }

        #region Funções internas

        /// <summary>
        /// Callback signatures without UnmanagedFunctionPointer use the default platform calling
        /// convention when marshaled as function pointers; instances handed to native code must
        /// stay referenced from managed code while the library may call them, or the garbage
        /// collector can reclaim them.
        /// </summary>
        public delegate void _CallBackPDVProcessaMensagem();
        public delegate void _CallBackPDVDisplayErro(StringBuilder mensagem);
        public delegate void _CallBackPDVDisplayTerminal(StringBuilder mensagem);
        public delegate void _CallBackPDVMensagem(StringBuilder mensagem);
        public delegate void _CallBackPDVMensagemAlerta(StringBuilder mensagemAlerta);
        /// <summary>
        /// opcaoSelecionada is by ref, so the handler writes the chosen option back through it, and
        /// the int return goes to the library as the callback's result.
        /// </summary>
        public delegate int _CallBackPDVSelecionaOpcao(StringBuilder label, StringBuilder opcoes, ref int opcaoSelecionada);
        public delegate int _CallBackPDVSolicitaConfirmacao(StringBuilder mensagem);
        public delegate void _CallBackPDVBeep();
        /// <summary>
        /// IntPtr parameters here and below point at native buffers the handler fills, for example
        /// through Marshal methods; the handler has no managed length for them beyond arguments
        /// such as tamanhoMaximo or tamanhoMax.
        /// </summary>
        public delegate int _CallBackEntraCartao(StringBuilder label, IntPtr cartao);
        public delegate int _CallBackEntraData(StringBuilder label, IntPtr dataValidade);
        public delegate int _CallBackPDVEntraString(StringBuilder label, IntPtr pString, StringBuilder tamanhoMaximo);
        public delegate int _CallBackPDVEntraValor(StringBuilder label, IntPtr valor, StringBuilder valorMinimo, StringBuilder valorMaximo);
        public delegate int _CallBackPDVEntraValorEspecial(StringBuilder label, IntPtr valor, StringBuilder parametros);
        public delegate int _CallBackPDVEntraNumero(StringBuilder label, IntPtr numero, StringBuilder numeroMinimo, StringBuilder numeroMaximo, int minimoDigitos, int maximoDigitos, int digitosExatos);
        public delegate int _CallBackPDVEntraCodigoBarras(StringBuilder label, IntPtr campo);
        public delegate int _CallBackPDVEtraCodigoBarrasLido(StringBuilder label, IntPtr campo);
        public delegate int _CallBackPDVEntraDataValidade(StringBuilder label, IntPtr dataValidade);
        public delegate int _CallBackPDVEntraCodigoSeguranca(StringBuilder label, IntPtr entraCodigoSeguranca, int tamanhoMax);
        public delegate int _CallBackPDVDadosHistorico(StringBuilder parte1, int tamParte1, StringBuilder parte2, int tamParte2);
        public delegate int _CallBackPDVImagemAdicional(int indiceImagem);
        public delegate int _CallBackPDVMensagemAdicional(StringBuilder mensagemAdicional);
        public delegate int _CallBackPDVPreviewComprovante(StringBuilder comprovante);
        /// <summary>
        /// Each address field of the AVS callback arrives as a separate native pointer the handler
        /// may fill.
        /// </summary>
        public delegate int _CallBackPDVConsultaAVS(IntPtr endereco, IntPtr numero, IntPtr apto, IntPtr bloco, IntPtr CEP, IntPtr bairro, IntPtr CPF);
        public delegate int _CallBackPDVSelecionaPlanos(int codigoRede, int codigoTransacao, int tipoFinanciamento, int maximoParcelas, IntPtr valorMinimoParcela, int maxDiasPreDatado, IntPtr numeroParcelas, IntPtr valorTransacao, IntPtr valorParcela, IntPtr valorEntrada, IntPtr data);
        public delegate int _CallBackPDVSelecionaPlanosEx(StringBuilder solicitacao, IntPtr retorno);
        /// <summary>
        /// MarshalAs I1 passes the flag as a single byte instead of the default four-byte BOOL, so
        /// native code reading one byte sees the value it expects.
        /// </summary>
        public delegate void _CallBackPDVSetaOperacaoCancelada([MarshalAs(UnmanagedType.I1)] bool cancelada);
        public delegate int _CallBackOperacaoCancelada();
        /// <summary>
        /// From here on, each delegate mirrors a native export called with StdCall; parameter
        /// order, count and types must match the export exactly, since a mismatch corrupts the
        /// stack or the data passed.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _CadastraPDVTelemarketing(StringBuilder numeroEmpresa, StringBuilder numeroLoja, StringBuilder numeroPDV, byte[] mensagemTEF);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _BuscaTabelaDTEF(int tipoTabela, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ColetaCartaoDebito(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder parametrosTEF, StringBuilder mensagemOperador);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ColetaSenhaCartaoDebito(StringBuilder numeroControle, byte[] mensagemOperador);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ColetaChequesPre(byte[] descricaoPlanoPagamento, byte[] parcelas);
        /// <summary>
        /// StringBuilder parameters are marshaled as ANSI character buffers copied in and back,
        /// with capacity limiting what the export can write; byte[] parameters are pinned and
        /// passed by address, so the export's writes appear directly in the array.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ColetaPlanoPagamento(StringBuilder descricaoFormaPagamento, StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder tipoFormaPagamento, StringBuilder numeroControle, StringBuilder numeroParcelas, StringBuilder valorAcrescimo, StringBuilder valorEntrada, StringBuilder valorTotal, StringBuilder codigoPlano, StringBuilder plano, StringBuilder parcelas);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConfirmaCartao(StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConfirmaCartaoCredito(StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConfirmaCartaoDebito(StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConfirmaCartaoTeleMarketing(StringBuilder multiLoja, StringBuilder numeroLoja, StringBuilder numeroPDV, StringBuilder numeroControle, byte[] mensagemTEF, StringBuilder reservado);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConfirmaCartaoFidelidade(StringBuilder numeroCupom);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConfirmaCartaoVoucher(StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConfirmaCartaoFrota(StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConfirmaDebitoBeneficiario(StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConfirmaVendaPBM(StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConfirmaConvenio(StringBuilder numeroCupom);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConfPreAutorizacaoCreditoConfirmada(StringBuilder multiLoja, StringBuilder numeroLoja, StringBuilder numeroPDV, StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle, StringBuilder dataPreAutor, StringBuilder numeroCartao, StringBuilder dataVencimento, StringBuilder CVV2, StringBuilder tipoOperacao, StringBuilder numeroParcelas, byte[] mensagemTEF, byte[] reservado);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConfiguraDPOS();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConfiguraEmpresaLojaPDV(StringBuilder numeroEmpresa, StringBuilder numeroLoja, StringBuilder numeroPDV);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConfiguraFluxoExternoDTEF5();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConfiguraModoTeleMarketing(StringBuilder modo);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConsisteDadosCartaoDebito(StringBuilder ultimosDigitos, StringBuilder codigoSeguranca, byte[] mensagemOperador);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConsultaCadastroPDV(byte[] Mensagem);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConsultaCadastroPDVTelemarketing(StringBuilder numeroEmpresa, StringBuilder numeroLoja, StringBuilder numeroPDV, byte[] mensagemTEF);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConsultaChequesGarantidos(byte[] tipoDocumento, byte[] numeroDocumento, byte[] dataInicialConsulta, byte[] dataFinalConsulta, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConsultaPagamentoCB(StringBuilder tipoConta, StringBuilder codigoBarrasDigitado, StringBuilder codigoBarrasLido, StringBuilder valorTitulo, StringBuilder valorDesconto, StringBuilder valorAcrescimo, StringBuilder dataVencimento, StringBuilder formaDePagamento, StringBuilder trilhaDoCartao, StringBuilder tipoSenha, StringBuilder senha, StringBuilder NSUcartao, StringBuilder tipoCMC7, StringBuilder numeroControle, byte[] mensagemTEF, byte[] imprimeComprovante, byte[] parametros, byte[] parametros2);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConsultaParametrosCB(byte[] parametros);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConsultaParametrosPBM(StringBuilder numeroCupom, byte[] quantidadeRedes, byte[] dadosRedes, byte[] mensagemOperador);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConsultaParametrosPBM_TeleMarketing(StringBuilder numeroEmpresa, StringBuilder multiLoja, StringBuilder numeroLoja, StringBuilder numeroPDV, StringBuilder numeroCupom, byte[] quantidadeRedes, byte[] dadosRedes, byte[] mensagemOperador);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConsultaParametrosTeledata(byte[] dadosTeledata, byte[] mensagemOperador);
        /// <summary>
        /// tipoVenda is an int here but a byte[] in the TeleMarketing variant below, and dadosCRM
        /// changes from byte[] to StringBuilder, so the two signatures are not interchangeable.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConsultaProdutosPBM(StringBuilder numeroCupom, StringBuilder redePBM, StringBuilder trilha1, StringBuilder trilha2, StringBuilder digitado, StringBuilder autorizacao, byte[] dadosCRM, int tipoVenda, byte[] valorTotalMedicamentos, byte[] valorVista, byte[] valorCartao, byte[] codigoCredenciado, byte[] quantidadeMedicamentos, byte[] medicamentos, byte[] reservado, StringBuilder numeroControle, byte[] mensagemOperador);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConsultaProdutosPBM_TeleMarketing(StringBuilder numeroEmpresa, StringBuilder multiLoja, StringBuilder numeroLoja, StringBuilder numeroPDV, StringBuilder numeroCupom, StringBuilder redePBM, StringBuilder trilha1, StringBuilder trilha2, StringBuilder digitado, StringBuilder autorizacao, StringBuilder dadosCRM, byte[] tipoVenda, byte[] valorTotalMedicamentos, byte[] valorVista, byte[] valorCartao, byte[] codigoCredenciado, byte[] quantidadeMedicamentos, byte[] medicamentos, byte[] reservado, StringBuilder numeroControle, byte[] mensagemOperador);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConsultaTabelasValeGas(StringBuilder numeroControle, byte[] mensagemOperador);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConsultaValoresPrePago(StringBuilder numeroControle, byte[] mensagemOperador);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ConsultaTransacao(StringBuilder numeroEmpresa, StringBuilder numeroLoja, StringBuilder numeroPDV, StringBuilder solicitacao, byte[] resposta, byte[] mensagemErro);
        /// <summary>
        /// Void export: it returns no result code, so the wrapper above can report nothing but a
        /// load failure.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _DadosUltimaTransacaoCB(byte[] logTitulo);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _DadosUltimaTransacaoDiscada(byte[] dadosUltimaTransacaoDiscada);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _DadosUltimaTransacaoNaoAprovada(byte[] dadosTransacaoNaoAprovada);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _DefineBandeiraTransacao(StringBuilder codigoBandeira);
        /// <summary>
        /// Bound by DefineParametroTransacao above; the int length travels alongside the
        /// StringBuilder value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _DefineParametroTransacao(int codigoParametro, StringBuilder valorParametro, int tamanhoParametro);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _DefineRedeTransacao(StringBuilder codigoRede);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _DesfazCartao(StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _DesfazCartaoTeleMarketing(StringBuilder multiLoja, StringBuilder numeroLoja, StringBuilder numeroPDV, StringBuilder numeroControle, byte[] mensagemTEF, StringBuilder reservado);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _EstornoPreAutorizacaoRedecard(StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _EstornoRecebimentoAutorizadorDirecao(StringBuilder valorTransacao, StringBuilder numeroCartao, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ExportaPlanos();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ExtratoCartaoAutorizadorDirecao(StringBuilder numeroCartao, StringBuilder numeroControle);
        /// <summary>
        /// Takes no arguments and returns only a status code.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _FinalizaDPOS();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _FinalizaSessaoCB(StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _FinalizaTransacao();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _IdentificacaoAutomacaoComercial(StringBuilder nomeAutomacao, StringBuilder versaoAutomacao, StringBuilder reservado);
        /// <summary>
        /// Takes three text buffers and returns a status code, like most StdCall exports declared
        /// here.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _InformaDadosMedicamentos(StringBuilder indicativoReceita, StringBuilder registroProfissional, StringBuilder listaMedicamentos);

        #endregion
    }
}
