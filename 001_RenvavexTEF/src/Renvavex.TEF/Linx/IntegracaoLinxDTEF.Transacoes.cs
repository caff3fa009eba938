/*
 * Exposes the exports of a native payment library as C# methods, each returning the library's
 * integer status or an integer error code. Every method follows the same sequence: CarregaDLL,
 * then GetDelegateFromDLL by export name, then the native call, then DescarregaDLL unless
 * bManterDLLCarregada is set. Inputs are converted to fixed-width text or byte buffers before the
 * call. Out and ref results are decoded from those buffers only when the call returns
 * eErros.SEM__ERROS. The one state shared across calls is the loaded library and the
 * bManterDLLCarregada switch, which decides whether it stays loaded between calls.
 */
using System.Data;
using System.Text;

namespace Renvavex.TEF.Linx
{
    public partial class IntegracaoLinxDTEF
    {
        /// <summary>
        /// Starts a card credit-sale transaction for a value and receipt number, and hands back the
        /// control number the library writes into its buffer. Returns the native status unchanged,
        /// or ERRO__AO__CARREGAR__A__DLL if the library cannot be loaded. The value, receipt and
        /// control-buffer handling shown here is repeated by every value-based transaction method
        /// below.
        /// </summary>
        public int TransacaoCartaoCrediario(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle)
        {
            // The out parameter is set before anything can fail, so a caller always gets 0 when
            // loading fails or the native call returns an error.
            iNumeroControle = 0;

            // The library must be loaded before a delegate can be resolved from it. When loading
            // fails, the method returns at once and no native code runs.
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            // FormataValorDPOS is given 12 as its first argument. The resulting text is wrapped in
            // a StringBuilder so it can be passed to the native signature.
            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            // The format specifier d6 zero-pads to at least six digits, so receipt 42 becomes
            // "000042". It does not truncate, so 1234567 stays seven digits, and -5 becomes
            // "-000005".
            StringBuilder sNumeroCupom = new StringBuilder(string.Format("{0:d6}", iNumeroCupom));
            // The control buffer starts as seven zeros, and the native call writes the control
            // number into it. Its starting length is what the library receives as the buffer's
            // initial content.
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            // The delegate is resolved again on every call and stored in the field. When
            // bManterDLLCarregada is false the library is unloaded after each call, so a pointer
            // taken from an earlier load is never reused.
            dllTransacaoCartaoCrediario = (_TransacaoCartaoCrediario)GetDelegateFromDLL("TransacaoCartaoCrediario", typeof(_TransacaoCartaoCrediario));

            int iRetorno = dllTransacaoCartaoCrediario(sValorTransacao, sNumeroCupom, sNumeroControle);

            // Unloading is skipped when bManterDLLCarregada is true, which keeps the library
            // resident for the next call.
            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            // sNumeroControle is read after DescarregaDLL. This works because the StringBuilder is
            // a managed object that already holds the returned text once the call has returned.
            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                // On success the buffer text is converted with Conversor.ToIntDef, passing 0 as
                // its second argument. A returned "0001234" therefore becomes 1234.
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
            }

            return iRetorno;
        }

        /// <summary>
        /// Runs the credit-sale simulation export with the same value, receipt and control-number
        /// handling as TransacaoCartaoCrediario. Only the exported function name differs.
        /// </summary>
        public int TransacaoSimulacaoCrediario(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle)
        {
            iNumeroControle = 0;

            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(string.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            dllTransacaoSimulacaoCrediario = (_TransacaoSimulacaoCrediario)GetDelegateFromDLL("TransacaoSimulacaoCrediario", typeof(_TransacaoSimulacaoCrediario));

            int iRetorno = dllTransacaoSimulacaoCrediario(sValorTransacao, sNumeroCupom, sNumeroControle);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
            }

            return iRetorno;
        }

        /// <summary>
        /// Same contract as the other value-based transactions, but for the private-label
        /// simulation export. Here the delegate is resolved before the buffers are built, and the
        /// control number is parsed before the library is unloaded. Neither ordering change affects
        /// the result, because the buffers are plain managed objects.
        /// </summary>
        public int TransacaoSimulacaoPrivateLabel(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle)
        {
            iNumeroControle = 0;

            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            // The export name string must match the name exported by the native library exactly.
            // Otherwise GetDelegateFromDLL has nothing to bind to.
            dllTransacaoSimulacaoPrivateLabel = (_TransacaoSimulacaoPrivateLabel)GetDelegateFromDLL(
                "TransacaoSimulacaoPrivateLabel", typeof(_TransacaoSimulacaoPrivateLabel));

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(string.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            int iRetorno = dllTransacaoSimulacaoPrivateLabel(sValorTransacao, sNumeroCupom, sNumeroControle);

            // Parsing before unloading is equivalent to the other methods, which parse after
            // unloading. The text already lives in the managed StringBuilder either way.
            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
            }

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            return iRetorno;
        }

        /// <summary>
        /// Calls the private-label query export with a value, a receipt number and the seven-zero
        /// control buffer. It uses the same ordering as TransacaoSimulacaoPrivateLabel, parsing the
        /// control number before unloading.
        /// </summary>
        public int TransacaoConsultaPrivateLabel(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle)
        {
            iNumeroControle = 0;

            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            dllTransacaoConsultaPrivateLabel = (_TransacaoConsultaPrivateLabel)GetDelegateFromDLL(
                "TransacaoConsultaPrivateLabel", typeof(_TransacaoConsultaPrivateLabel));

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(string.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            int iRetorno = dllTransacaoConsultaPrivateLabel(sValorTransacao, sNumeroCupom, sNumeroControle);

            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
            }

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            return iRetorno;
        }

        /// <summary>
        /// Calls the private-label payment export. On success it returns the control number the
        /// library writes back, and otherwise leaves it at 0.
        /// </summary>
        public int TransacaoPagamentoPrivateLabel(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle)
        {
            iNumeroControle = 0;

            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            dllTransacaoPagamentoPrivateLabel = (_TransacaoPagamentoPrivateLabel)GetDelegateFromDLL(
                "TransacaoPagamentoPrivateLabel", typeof(_TransacaoPagamentoPrivateLabel));

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(string.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            int iRetorno = dllTransacaoPagamentoPrivateLabel(sValorTransacao, sNumeroCupom, sNumeroControle);

            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
            }

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            return iRetorno;
        }

        /// <summary>
        /// Calls the private-label card export. It builds its buffers before resolving the delegate
        /// and parses the control number after unloading, matching TransacaoCartaoCrediario.
        /// </summary>
        public int TransacaoCartaoPrivateLabel(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle)
        {
            iNumeroControle = 0;

            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(string.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            dllTransacaoCartaoPrivateLabel = (_TransacaoCartaoPrivateLabel)GetDelegateFromDLL(
                "TransacaoCartaoPrivateLabel", typeof(_TransacaoCartaoPrivateLabel));

            int iRetorno = dllTransacaoCartaoPrivateLabel(sValorTransacao, sNumeroCupom, sNumeroControle);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
            }

            return iRetorno;
        }

        /// <summary>
        /// Calls the cash-withdrawal export named TransacaoSaqueRedecard. The value, receipt and
        /// control-buffer handling is identical to the other value-based transactions.
        /// </summary>
        public int TransacaoSaqueRedecard(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle)
        {
            iNumeroControle = 0;
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(string.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            dllTransacaoSaqueRedecard = (_TransacaoSaqueRedecard)GetDelegateFromDLL("TransacaoSaqueRedecard",
                typeof(_TransacaoSaqueRedecard));

            int iRetorno = dllTransacaoSaqueRedecard(sValorTransacao, sNumeroCupom, sNumeroControle);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
            }

            return iRetorno;
        }

        /// <summary>
        /// Calls the generic withdrawal export. The control number is returned only on SEM__ERROS;
        /// any other status leaves it at 0 and is passed back to the caller unchanged.
        /// </summary>
        public int TransacaoSaque(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle)
        {
            iNumeroControle = 0;
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(string.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            dllTransacaoSaque = (_TransacaoSaque)GetDelegateFromDLL("TransacaoSaque", typeof(_TransacaoSaque));

            int iRetorno = dllTransacaoSaque(sValorTransacao, sNumeroCupom, sNumeroControle);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
            }

            return iRetorno;
        }

        /// <summary>
        /// Balance query with no amount: only the receipt number and control buffer are sent. The
        /// native signature therefore takes two arguments instead of three.
        /// </summary>
        public int TransacaoConsultaSaldo(int iNumeroCupom, out int iNumeroControle)
        {
            iNumeroControle = 0;
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            // Zero-padded to six digits as in the value-based transactions, so receipt 7 becomes
            // "000007".
            StringBuilder sNumeroCupom = new StringBuilder(string.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            dllTransacaoConsultaSaldo = (_TransacaoConsultaSaldo)GetDelegateFromDLL("TransacaoConsultaSaldo",
                typeof(_TransacaoConsultaSaldo));

            // Argument order must match the delegate type _TransacaoConsultaSaldo, with the
            // receipt first and the control buffer second.
            int iRetorno = dllTransacaoConsultaSaldo(sNumeroCupom, sNumeroControle);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
            }

            return iRetorno;
        }

        /// <summary>
        /// Mobile balance query with the same two-argument shape as TransacaoConsultaSaldo. It
        /// reports the control number only when the library returns SEM__ERROS.
        /// </summary>
        public int TransacaoConsultaSaldoCelular(int iNumeroCupom, out int iNumeroControle)
        {
            iNumeroControle = 0;
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            StringBuilder sNumeroCupom = new StringBuilder(string.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            dllTransacaoConsultaSaldoCelular = (_TransacaoConsultaSaldoCelular)GetDelegateFromDLL(
                "TransacaoConsultaSaldoCelular", typeof(_TransacaoConsultaSaldoCelular));

            int iRetorno = dllTransacaoConsultaSaldoCelular(sNumeroCupom, sNumeroControle);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
            }

            return iRetorno;
        }

        /// <summary>
        /// Calls the withdrawal-with-balance export using the shared value, receipt and
        /// control-number pattern.
        /// </summary>
        public int TransacaoSaqueSaldo(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle)
        {
            iNumeroControle = 0;
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(string.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            dllTransacaoSaqueSaldo = (_TransacaoSaqueSaldo)GetDelegateFromDLL("TransacaoSaqueSaldo",
                typeof(_TransacaoSaqueSaldo));

            int iRetorno = dllTransacaoSaqueSaldo(sValorTransacao, sNumeroCupom, sNumeroControle);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
            }

            return iRetorno;
        }

        /// <summary>
        /// Calls the withdrawal-with-statement export. The status is returned as is, and the
        /// control number is parsed only on success.
        /// </summary>
        public int TransacaoSaqueExtrato(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle)
        {
            iNumeroControle = 0;
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(string.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            dllTransacaoSaqueExtrato = (_TransacaoSaqueExtrato)GetDelegateFromDLL("TransacaoSaqueExtrato",
                typeof(_TransacaoSaqueExtrato));

            int iRetorno = dllTransacaoSaqueExtrato(sValorTransacao, sNumeroCupom, sNumeroControle);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
            }

            return iRetorno;
        }

        /// <summary>
        /// Calls the TransacaoQuitacaoCartaFrete export with a value and receipt number. It returns
        /// the control number the library assigns.
        /// </summary>
        public int TransacaoQuitacaoCartaFrete(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle)
        {
            iNumeroControle = 0;
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(string.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            dllTransacaoQuitacaoCartaFrete = (_TransacaoQuitacaoCartaFrete)GetDelegateFromDLL(
                "TransacaoQuitacaoCartaFrete", typeof(_TransacaoQuitacaoCartaFrete));

            int iRetorno = dllTransacaoQuitacaoCartaFrete(sValorTransacao, sNumeroCupom, sNumeroControle);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
            }

            return iRetorno;
        }

        /// <summary>
        /// Sends a control number back to the library's ConfirmaCartaoFrota export. No out values
        /// are produced; the result is just the native status or the load-error code.
        /// </summary>
        public int ConfirmaCartaoFrota(int iNumeroControle)
        {
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            // The control number goes out as at least six zero-padded digits, so 1234 becomes
            // "001234". The transaction methods above start their control buffer with seven zeros,
            // but this path sends the d6 form of whatever integer the caller supplies.
            StringBuilder sNumeroControle = new StringBuilder(string.Format("{0:d6}", iNumeroControle));

            dllConfirmaCartaoFrota = (_ConfirmaCartaoFrota)GetDelegateFromDLL("ConfirmaCartaoFrota",
                typeof(_ConfirmaCartaoFrota));

            // The buffer is only read back by nothing here, so any text the library writes into it
            // is ignored.
            int iRetorno = dllConfirmaCartaoFrota(sNumeroControle);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            return iRetorno;
        }

        /// <summary>
        /// Same as ConfirmaCartaoFrota but bound to the ConfirmaCartaoCredito export, with the
        /// control number formatted with d6.
        /// </summary>
        public int ConfirmaCartaoCredito(int iNumeroControle)
        {
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            StringBuilder sNumeroControle = new StringBuilder(string.Format("{0:d6}", iNumeroControle));

            dllConfirmaCartaoCredito = (_ConfirmaCartaoCredito)GetDelegateFromDLL("ConfirmaCartaoCredito",
                typeof(_ConfirmaCartaoCredito));

            int iRetorno = dllConfirmaCartaoCredito(sNumeroControle);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            return iRetorno;
        }

        /// <summary>
        /// Bound to the ConfirmaCartaoDebito export. It sends the d6-formatted control number and
        /// returns the native status.
        /// </summary>
        public int ConfirmaCartaoDebito(int iNumeroControle)
        {
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            StringBuilder sNumeroControle = new StringBuilder(string.Format("{0:d6}", iNumeroControle));

            dllConfirmaCartaoDebito = (_ConfirmaCartaoDebito)GetDelegateFromDLL("ConfirmaCartaoDebito",
                typeof(_ConfirmaCartaoDebito));

            int iRetorno = dllConfirmaCartaoDebito(sNumeroControle);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
            return iRetorno;
        }

        /// <summary>
        /// Bound to the ConfirmaCartaoVoucher export. The control number 98765 would be sent as
        /// "098765".
        /// </summary>
        public int ConfirmaCartaoVoucher(int iNumeroControle)
        {
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            StringBuilder sNumeroControle = new StringBuilder(string.Format("{0:d6}", iNumeroControle));

            dllConfirmaCartaoVoucher = (_ConfirmaCartaoVoucher)GetDelegateFromDLL("ConfirmaCartaoVoucher",
                typeof(_ConfirmaCartaoVoucher));

            int iRetorno = dllConfirmaCartaoVoucher(sNumeroControle);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            return iRetorno;
        }

        /// <summary>
        /// Bound to the ConfirmaDebitoBeneficiario export, with the same single-argument shape as
        /// the other confirm methods.
        /// </summary>
        public int ConfirmaDebitoBeneficiario(int iNumeroControle)
        {
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            StringBuilder sNumeroControle = new StringBuilder(string.Format("{0:d6}", iNumeroControle));

            dllConfirmaDebitoBeneficiario = (_ConfirmaDebitoBeneficiario)GetDelegateFromDLL("ConfirmaDebitoBeneficiario",
                typeof(_ConfirmaDebitoBeneficiario));

            int iRetorno = dllConfirmaDebitoBeneficiario(sNumeroControle);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
            return iRetorno;
        }

        /// <summary>
        /// Bound to the general ConfirmaCartao export. It takes the control number and returns the
        /// native status.
        /// </summary>
        public int ConfirmaCartao(int iNumeroControle)
        {
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            StringBuilder sNumeroControle = new StringBuilder(string.Format("{0:d6}", iNumeroControle));

            dllConfirmaCartao = (_ConfirmaCartao)GetDelegateFromDLL("ConfirmaCartao",
                typeof(_ConfirmaCartao));

            int iRetorno = dllConfirmaCartao(sNumeroControle);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            return iRetorno;
        }

        /// <summary>
        /// Sends a control number to the DesfazCartao export with the same d6 formatting as the
        /// confirm methods, and returns the native status.
        /// </summary>
        public int DesfazCartao(int iNumeroControle)
        {
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            StringBuilder sNumeroControle = new StringBuilder(string.Format("{0:d6}", iNumeroControle));

            dllDesfazCartao = (_DesfazCartao)GetDelegateFromDLL("DesfazCartao", typeof(_DesfazCartao));

            int iRetorno = dllDesfazCartao(sNumeroControle);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
            return iRetorno;
        }

        /// <summary>
        /// Calls the parameterless FinalizaTransacao export and returns its status. Nothing is
        /// marshalled besides the return value.
        /// </summary>
        public int FinalizaTransacao()
        {
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            dllFinalizaTransacao = (_FinalizaTransacao)GetDelegateFromDLL("FinalizaTransacao", typeof(_FinalizaTransacao));

            int iRetorno = dllFinalizaTransacao();

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            return iRetorno;
        }

        /// <summary>
        /// Reads the last message the library reports into a fixed 21-byte buffer. The buffer is
        /// decoded only on SEM__ERROS; otherwise sMensagem stays empty.
        /// </summary>
        public int UltimaMensagemTEF(out string sMensagem)
        {
            sMensagem = "";

            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            // The library writes into this caller-allocated array, and its size is the whole space
            // available to the native side.
            byte[] bMensagem = new byte[21];

            dllUltimaMensagemTEF = (_UltimaMensagemTEF)GetDelegateFromDLL("UltimaMensagemTEF", typeof(_UltimaMensagemTEF));

            int iRetorno = dllUltimaMensagemTEF(bMensagem);

            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                // Encoding.ASCII decodes the whole array, so unused trailing zero bytes come
                // through as '\0' characters in the string. Bytes above 127 decode as '?'.
                sMensagem = System.Text.Encoding.ASCII.GetString(bMensagem);
            }

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
            return iRetorno;
        }

        /// <summary>
        /// Calls the parameterless TransacaoReimpressaoCupom export and returns its status.
        /// </summary>
        public int TransacaoReimpressaoCupom()
        {
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            dllTransacaoReimpressaoCupom = (_TransacaoReimpressaoCupom)GetDelegateFromDLL("TransacaoReimpressaoCupom",
                typeof(_TransacaoReimpressaoCupom));

            int iRetorno = dllTransacaoReimpressaoCupom();

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            return iRetorno;
        }

        /// <summary>
        /// Calls the parameterless ConfiguraDPOS export. It follows the same load, resolve, call
        /// and optional unload sequence.
        /// </summary>
        public int ConfiguraDPOS()
        {
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            dllConfiguraDPOS = (_ConfiguraDPOS)GetDelegateFromDLL("ConfiguraDPOS", typeof(_ConfiguraDPOS));

            int iRetorno = dllConfiguraDPOS();

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            return iRetorno;
        }

        /// <summary>
        /// Calls the parameterless InicializaDPOS export and returns its status.
        /// </summary>
        public int InicializaDPOS()
        {
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            dllInicializaDPOS = (_InicializaDPOS)GetDelegateFromDLL("InicializaDPOS", typeof(_InicializaDPOS));

            int iRetorno = dllInicializaDPOS();

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            return iRetorno;
        }

        /// <summary>
        /// Calls the parameterless FinalizaDPOS export. It unloads afterwards only when
        /// bManterDLLCarregada is false, as every other method does.
        /// </summary>
        public int FinalizaDPOS()
        {
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            dllFinalizaDPOS = (_FinalizaDPOS)GetDelegateFromDLL("FinalizaDPOS", typeof(_FinalizaDPOS));

            int iRetorno = dllFinalizaDPOS();

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }


            return iRetorno;
        }

        /// <summary>
        /// Fetches the library's last error text into a 256-byte buffer. The method returns void,
        /// so a load failure or a non-success native status both just leave sErro empty, with no
        /// code to tell them apart.
        /// </summary>
        public void ObtemUltimoErro(out string sErro)
        {
            sErro = "";

            if (!CarregaDLL())
            {
                return;
            }

            // All 256 bytes are decoded on success, so trailing zeros remain as '\0' characters in
            // sErro.
            byte[] bErro = new byte[256];

            dllObtemUltimoErro = (_ObtemUltimoErro)GetDelegateFromDLL("ObtemUltimoErro", typeof(_ObtemUltimoErro));

            int iRetorno = dllObtemUltimoErro(bErro);

            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                sErro = System.Text.Encoding.ASCII.GetString(bErro);
            }

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
        }

        /// <summary>
        /// Fills sDadosTransacaoNaoAprovada from a 512-byte buffer. Because the parameter is
        /// cleared on entry, whatever the caller passed in is discarded and never sent to the
        /// library.
        /// </summary>
        public void DadosUltimaTransacaoNaoAprovada(ref string sDadosTransacaoNaoAprovada)
        {
            // Clearing first means a load failure or non-success status returns an empty string
            // rather than the caller's old value.
            sDadosTransacaoNaoAprovada = "";

            if (!CarregaDLL())
            {
                return;
            }

            // The format specifier {0,-512} left-aligns the now-empty string in 512 characters, so
            // the buffer is 512 ASCII spaces (byte 32) when the library receives it.
            byte[] bDadosTransacaoNaoAprovada =
                Encoding.ASCII.GetBytes(string.Format("{0,-512}", sDadosTransacaoNaoAprovada).ToCharArray());

            dllDadosUltimaTransacaoNaoAprovada = (_DadosUltimaTransacaoNaoAprovada)GetDelegateFromDLL(
                "DadosUltimaTransacaoNaoAprovada", typeof(_DadosUltimaTransacaoNaoAprovada));

            // The library writes its data into the same array in place, and that array is what
            // gets decoded below.
            int iRetorno = dllDadosUltimaTransacaoNaoAprovada(bDadosTransacaoNaoAprovada);

            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                // On success the whole 512-byte array is decoded as ASCII, including any trailing
                // spaces the library did not overwrite.
                sDadosTransacaoNaoAprovada = System.Text.Encoding.ASCII.GetString(bDadosTransacaoNaoAprovada);
            }

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
        }

        /// <summary>
        /// Calls a numbered special transaction, passing sDados in and reading it back from the
        /// same 2048-byte buffer. iCodigoTransacao goes to the native side unchanged.
        /// </summary>
        public int TransacaoEspecial(int iCodigoTransacao, ref string sDados)
        {
            // A null input is replaced by an empty string, so the buffer below is then 2048
            // spaces.
            sDados = sDados ?? "";
            
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            // {0,-2048} pads on the right to at least 2048 characters. For example, "ABC" becomes
            // 'A','B','C' followed by 2045 spaces. Longer input is not cut, so the array grows
            // with it, and non-ASCII characters encode as '?'.
            byte[] bDados = Encoding.ASCII.GetBytes(string.Format("{0,-2048}", sDados).ToCharArray());
            
            dllTransacaoEspecial = (_TransacaoEspecial)GetDelegateFromDLL("TransacaoEspecial", typeof(_TransacaoEspecial));

            // The same array carries data in both directions; the library's output overwrites the
            // padded input in place.
            int iRetorno = dllTransacaoEspecial(iCodigoTransacao, bDados);

            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                // On any other status sDados keeps the null-normalised input value rather than the
                // buffer contents.
                sDados = System.Text.Encoding.ASCII.GetString(bDados);
            }

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
         
            return iRetorno;
        }

        /// <summary>
        /// Calls the parameterless ConfiguraFluxoExternoDTEF5 export for its side effect only. A
        /// load failure returns silently, and the native call's result is not read.
        /// </summary>
        public void ConfiguraFluxoExternoDTEF5()
        {
            if (!CarregaDLL())
            {
                return;
            }

            dllConfiguraFluxoExternoDTEF5 = (_ConfiguraFluxoExternoDTEF5)GetDelegateFromDLL(
                "ConfiguraFluxoExternoDTEF5", typeof(_ConfiguraFluxoExternoDTEF5));

            // No return value is captured, so callers cannot see whether the native call
            // succeeded.
            dllConfiguraFluxoExternoDTEF5();

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
        }

        /// <summary>
        /// Passes the integer iTratar straight to the TrataDesfazimento export and returns its
        /// status.
        /// </summary>
        public int TrataDesfazimento(int iTratar)
        {
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            dllTrataDesfazimento = (_TrataDesfazimento)GetDelegateFromDLL("TrataDesfazimento", typeof(_TrataDesfazimento));

            int iRetorno = dllTrataDesfazimento(iTratar);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            return iRetorno;
        }

        /// <summary>
        /// Queries a transaction using fixed-width company, store and terminal codes plus a request
        /// string. sResposta is filled only on success, while sMensagemErro is decoded whenever the
        /// library was loaded, whatever the status.
        /// </summary>
        public int ConsultaTransacao(int iNumeroEmpresa, int iNumeroLoja, int iNumeroPDV,
            string sSolicitacao, out string sResposta, out string sMensagemErro)
        {
            sResposta = "";
            sMensagemErro = "";

            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            // Company and store numbers are padded to four digits and the terminal to three. For
            // example, 12, 3 and 7 become "0012", "0003" and "007".
            StringBuilder sNumeroEmpresa = new StringBuilder(string.Format("{0:d4}", iNumeroEmpresa));
            StringBuilder sNumeroLoja = new StringBuilder(string.Format("{0:d4}", iNumeroLoja));
            StringBuilder sNumeroPDV = new StringBuilder(string.Format("{0:d3}", iNumeroPDV));
            // The request is right-padded to at least 102 characters. A null sSolicitacao is
            // treated by string.Format as empty, giving 102 spaces.
            StringBuilder sSolicitacao2 = new StringBuilder(string.Format("{0,-102}", sSolicitacao));
            // Both output arrays are caller-allocated: 102 bytes for the response and 64 for the
            // error text.
            byte[] bResposta = new byte[102];
            byte[] bMensagemErro = new byte[64];

            dllConsultaTransacao = (_ConsultaTransacao)GetDelegateFromDLL("ConsultaTransacao", typeof(_ConsultaTransacao));

            int iRetorno = dllConsultaTransacao(sNumeroEmpresa, sNumeroLoja, sNumeroPDV, sSolicitacao2,
                bResposta, bMensagemErro);

            // sResposta stays empty unless the library returns SEM__ERROS.
            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                sResposta = System.Text.Encoding.ASCII.GetString(bResposta);
            }
            // Decoded without checking iRetorno, so an error text is available on failure. On
            // success it may hold only zero bytes, which decode to '\0' characters.
            sMensagemErro = System.Text.Encoding.ASCII.GetString(bMensagemErro);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
            return iRetorno;
        }

        /// <summary>
        /// Registers the calling application's name and version with the library, plus a reserved
        /// field. It returns the native status.
        /// </summary>
        public int IdentificacaoAutomacaoComercial(string sNomeAutomacao, string sVersaoAutomacao, string sReservado)
        {
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            // Name and version are each right-padded to at least 20 characters. A null argument
            // becomes 20 spaces, and longer values pass through uncut.
            StringBuilder sNomeAutomacao2 = new StringBuilder(string.Format("{0,-20}", sNomeAutomacao));
            StringBuilder sVersaoAutomacao2 = new StringBuilder(string.Format("{0,-20}", sVersaoAutomacao));
            // The reserved field is padded to at least 256 characters.
            StringBuilder sReservado2 = new StringBuilder(string.Format("{0,-256}", sReservado));

            dllIdentificacaoAutomacaoComercial = (_IdentificacaoAutomacaoComercial)GetDelegateFromDLL(
                "IdentificacaoAutomacaoComercial", typeof(_IdentificacaoAutomacaoComercial));

            int iRetorno = dllIdentificacaoAutomacaoComercial(sNomeAutomacao2, sVersaoAutomacao2, sReservado2);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
            return iRetorno;
        }

        /// <summary>
        /// Passes a card-brand code to the DefineBandeiraTransacao export exactly as given, with no
        /// padding or validation. It returns the native status.
        /// </summary>
        public int DefineBandeiraTransacao(string sCodigoBandeira)
        {
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            // StringBuilder treats a null string as empty, so a null code is sent as an empty
            // buffer rather than throwing here.
            StringBuilder sCodigoBandeira2 = new StringBuilder(sCodigoBandeira);

            dllDefineBandeiraTransacao = (_DefineBandeiraTransacao)GetDelegateFromDLL(
                "DefineBandeiraTransacao", typeof(_DefineBandeiraTransacao));

            int iRetorno = dllDefineBandeiraTransacao(sCodigoBandeira2);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
            return iRetorno;
        }

        /// <summary>
        /// Passes a network code to the DefineRedeTransacao export unchanged, like
        /// DefineBandeiraTransacao, and returns the native status.
        /// </summary>
        public int DefineRedeTransacao(string sCodigoRede)
        {
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            StringBuilder sCodigoRede2 = new StringBuilder(sCodigoRede);

            dllDefineRedeTransacao = (_DefineRedeTransacao)GetDelegateFromDLL("DefineRedeTransacao",
                typeof(_DefineRedeTransacao));

            int iRetorno = dllDefineRedeTransacao(sCodigoRede2);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
            return iRetorno;
        }

        /// <summary>
        /// Sets the company, store and terminal identifiers with the same four, four and three
        /// digit zero padding used by ConsultaTransacao.
        /// </summary>
        public int ConfiguraEmpresaLojaPDV(int iNumeroEmpresa, int iNumeroLoja, int iNumeroPDV)
        {
            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            // Each value is zero-padded to a minimum width only. A company number of 12345 still
            // goes out as five digits.
            StringBuilder sNumeroEmpresa = new StringBuilder(string.Format("{0:d4}", iNumeroEmpresa));
            StringBuilder sNumeroLoja = new StringBuilder(string.Format("{0:d4}", iNumeroLoja));
            StringBuilder sNumeroPDV = new StringBuilder(string.Format("{0:d3}", iNumeroPDV));

            dllConfiguraEmpresaLojaPDV = (_ConfiguraEmpresaLojaPDV)GetDelegateFromDLL("ConfiguraEmpresaLojaPDV",
                typeof(_ConfiguraEmpresaLojaPDV));

            int iRetorno = dllConfiguraEmpresaLojaPDV(sNumeroEmpresa, sNumeroLoja, sNumeroPDV);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
            return iRetorno;
        }

        /// <summary>
        /// Requests a table of type iTipoTabela and returns the control number written into the
        /// seven-zero buffer. On any non-success status the out value stays 0.
        /// </summary>
        public int BuscaTabelaDTEF(int iTipoTabela, out int iNumeroControle)
        {
            iNumeroControle = 0;

            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            StringBuilder sNumeroControle = new StringBuilder("0000000");

            dllBuscaTabelaDTEF = (_BuscaTabelaDTEF)GetDelegateFromDLL("BuscaTabelaDTEF", typeof(_BuscaTabelaDTEF));

            // The table type goes in as a plain integer, while the control number comes back as
            // text in the StringBuilder.
            int iRetorno = dllBuscaTabelaDTEF(iTipoTabela, sNumeroControle);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
            }

            return iRetorno;
        }

        /// <summary>
        /// Asks the library to locate a PIN pad, and returns whatever it writes into a 590-byte
        /// buffer as an ASCII string on success.
        /// </summary>
        public int ProcuraPinPad(out string sDados)
        {
            sDados = "";

            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            // The library can write no more than these 590 bytes. Unused trailing bytes stay zero
            // and appear as '\0' in sDados.
            byte[] bDados = new byte[590];

            dllProcuraPinPad = (_ProcuraPinPad)GetDelegateFromDLL("ProcuraPinPad", typeof(_ProcuraPinPad));

            int iRetorno = dllProcuraPinPad(bDados);

            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                sDados = System.Text.Encoding.ASCII.GetString(bDados);
            }

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            return iRetorno;
        }

        /// <summary>
        /// Runs the administrative-functions transaction. It combines the shared value, receipt and
        /// control-number pattern with an extra reserved text argument.
        /// </summary>
        public int TransacaoFuncoesAdministrativas(decimal dValorTransacao, int iNumeroCupom,
            out int iNumeroControle, string sReservado)
        {
            iNumeroControle = 0;

            if (!CarregaDLL())
            {
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL;
            }

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(string.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");
            // The reserved argument is right-padded to at least 128 characters; a null value
            // becomes 128 spaces.
            StringBuilder sReservado2 = new StringBuilder(string.Format("{0,-128}", sReservado));

            dllTransacaoFuncoesAdministrativas = (_TransacaoFuncoesAdministrativas)GetDelegateFromDLL(
                "TransacaoFuncoesAdministrativas", typeof(_TransacaoFuncoesAdministrativas));

            int iRetorno = dllTransacaoFuncoesAdministrativas(sValorTransacao, sNumeroCupom, sNumeroControle,
                sReservado2);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
            // The control number is parsed after unloading, exactly as in
            // TransacaoCartaoCrediario. A non-success status leaves it at 0 and is returned to the
            // caller unchanged.
            if (iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
            }
            return iRetorno;
        }
    }
}
