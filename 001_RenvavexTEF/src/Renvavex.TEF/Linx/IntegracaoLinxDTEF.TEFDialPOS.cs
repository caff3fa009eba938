/*
 * Wraps exports of a native TEF library that the class loads at run time. Each public method
 * follows the same path: CarregaDLL loads the library, GetDelegateFromDLL resolves one export by
 * name into a delegate field, and the arguments are packed into fixed-width text in StringBuilder
 * objects or ASCII byte arrays. The method then calls the export and copies the control number and
 * any returned text back to the caller only when the result equals ERetornoTEF.ERETORNOTEF_OK. The
 * library is unloaded after the call unless the shared flag bManterDLLCarregada is set. CarregaDLL
 * must succeed before any delegate is resolved, because the export is looked up in the loaded
 * library.
 */
using System;
using System.Text;
using System.Security.Principal;

namespace Renvavex.TEF.Linx
{
    public partial class IntegracaoLinxDTEF
    {
        // Transações TEF Dial
        public int TransacaoCancelamentoPagamento(out int iNumeroControle)
        {

            // Runs the payment-cancellation export. It takes no input and yields only the control
            // number the native side writes into the buffer. The out value is cleared first, so
            // the caller sees 0 if loading fails or the call does not return OK.
            iNumeroControle = 0;

            // On a load failure the method returns the class's own error code, not a value from
            // the library, and nothing else runs. Neither the delegate field nor the unload step
            // is touched.
            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            // The string is the export name looked up in the loaded library. The cast fixes the
            // parameter list the call below must match.
            dllTransacaoCancelamentoPagamento = (_TransacaoCancelamentoPagamento)GetDelegateFromDLL("TransacaoCancelamentoPagamento", typeof(_TransacaoCancelamentoPagamento));

            // A seven-character zero-filled buffer gives the native side a string to overwrite
            // with the control number.
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            // The StringBuilder is marshalled as a writable text buffer, so its content after the
            // call is whatever the export wrote there.
            int iRetorno = dllTransacaoCancelamentoPagamento(sNumeroControle);

            // The buffer is parsed only on success, through Conversor.ToIntDef with 0 as its
            // second argument. On any other return the out value stays 0.
            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            // The library stays loaded between calls only when bManterDLLCarregada is true.
            // Otherwise every call pays for a fresh load and resolve.
            if (!bManterDLLCarregada)
                DescarregaDLL();

            return iRetorno;
        }


        public int EstornoPreAutorizacaoRedecard(out int iNumeroControle)
        {

            // Same sequence as the payment cancellation, but calls the pre-authorization reversal
            // export. Only a seven-character control number comes back.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            dllEstornoPreAutorizacaoRedecard = (_EstornoPreAutorizacaoRedecard)GetDelegateFromDLL("EstornoPreAutorizacaoRedecard", typeof(_EstornoPreAutorizacaoRedecard));

            StringBuilder sNumeroControle = new StringBuilder("0000000");

            int iRetorno = dllEstornoPreAutorizacaoRedecard(sNumeroControle);

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            return iRetorno;
        }

        public int TransacaoConfirmacaoPreAutorizacao(out int iNumeroControle)
        {

            // Confirms a pre-authorization through its own export. It returns the control number
            // on OK and leaves 0 otherwise.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            dllTransacaoConfirmacaoPreAutorizacao = (_TransacaoConfirmacaoPreAutorizacao)GetDelegateFromDLL("TransacaoConfirmacaoPreAutorizacao", typeof(_TransacaoConfirmacaoPreAutorizacao));

            StringBuilder sNumeroControle = new StringBuilder("0000000");

            int iRetorno = dllTransacaoConfirmacaoPreAutorizacao(sNumeroControle);

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            return iRetorno;
        }

        public int TransacaoCancelamentoPagamentoCompleta(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle, bool bPermiteAlteracao, string sReservado)
        {

            // Cancels a payment with full data supplied by the caller. The amount, the coupon
            // number, the yes/no flag and the reserved text are packed into fixed-width fields.
            // The reserved text is sent as a byte array but is not copied back here, unlike the
            // credit, debit and voucher calls.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            dllTransacaoCancelamentoPagamentoCompleta = (_TransacaoCancelamentoPagamentoCompleta)GetDelegateFromDLL("TransacaoCancelamentoPagamentoCompleta", typeof(_TransacaoCancelamentoPagamentoCompleta));

            // The amount is formatted by FormataValorDPOS with a width argument of 12. Its exact
            // layout is defined there.
            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            // The format d6 left-pads the coupon with zeros, so 42 becomes "000042". A number with
            // more than six digits is not cut, so 1234567 gives seven characters.
            StringBuilder sNumeroCupom = new StringBuilder(String.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");
            // The boolean is turned into the library's yes/no text by FormataSimNaoDPOS.
            StringBuilder sPermiteAlteracao = new StringBuilder(FormataSimNaoDPOS(bPermiteAlteracao));
            // The format {0,-158} left-aligns the text and pads it with spaces to 158 characters.
            // A null becomes 158 spaces, and longer text is passed whole. ASCII encoding turns
            // characters outside ASCII into '?'.
            byte[] bReservado = System.Text.Encoding.ASCII.GetBytes(String.Format("{0,-158}", sReservado).ToCharArray());

            int iRetorno = dllTransacaoCancelamentoPagamentoCompleta(sValorTransacao, sNumeroCupom, sNumeroControle, sPermiteAlteracao, bReservado);

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            return iRetorno;
        }

        public int TransacaoConsultaParcelas(out int iNumeroControle)
        {

            // Queries installments through the debit-style export. Here the library is unloaded
            // before the buffer is read, which still works because the buffer is managed memory
            // already filled when the call returned.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            dllTransacaoConsultaParcelas = (_TransacaoConsultaParcelas)GetDelegateFromDLL("TransacaoConsultaParcelas", typeof(_TransacaoConsultaParcelas));

            StringBuilder sNumeroControle = new StringBuilder("0000000");

            int iRetorno = dllTransacaoConsultaParcelas(sNumeroControle);

            // Unloading happens before the success check in this method. Either order gives the
            // same values.
            if (!bManterDLLCarregada)
                DescarregaDLL();

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            return iRetorno;
        }

        public int TransacaoConsultaParcelasCredito(out int iNumeroControle)
        {

            // Credit variant of the installment query. It has the same single control-number
            // buffer and the same success-only copy.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            dllTransacaoConsultaParcelasCredito = (_TransacaoConsultaParcelasCredito)GetDelegateFromDLL("TransacaoConsultaParcelasCredito", typeof(_TransacaoConsultaParcelasCredito));

            StringBuilder sNumeroControle = new StringBuilder("0000000");

            int iRetorno = dllTransacaoConsultaParcelasCredito(sNumeroControle);

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            return iRetorno;
        }

        public int TransacaoConsultaParcelasCelular(out int iNumeroControle)
        {

            // Installment query for the mobile channel. It follows the same load, call, copy and
            // unload sequence as the other single-buffer calls.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            dllTransacaoConsultaParcelasCelular = (_TransacaoConsultaParcelasCelular)GetDelegateFromDLL("TransacaoConsultaParcelasCelular", typeof(_TransacaoConsultaParcelasCelular));

            StringBuilder sNumeroControle = new StringBuilder("0000000");

            int iRetorno = dllTransacaoConsultaParcelasCelular(sNumeroControle);

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            return iRetorno;
        }

        public int TransacaoPreAutorizacao(out int iNumeroControle)
        {

            // Starts a pre-authorization and returns its control number on OK.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            dllTransacaoPreAutorizacao = (_TransacaoPreAutorizacao)GetDelegateFromDLL("TransacaoPreAutorizacao", typeof(_TransacaoPreAutorizacao));

            // This buffer is seeded with eight zeros, one more than the seven used by the other
            // control-number buffers in this file.
            StringBuilder sNumeroControle = new StringBuilder("00000000");

            int iRetorno = dllTransacaoPreAutorizacao(sNumeroControle);

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            return iRetorno;
        }

        public int TransacaoPreAutorizacaoCartaoCredito(out int iNumeroControle)
        {

            // Pre-authorization restricted to a credit card, through its own export. It has the
            // same single-buffer signature.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            dllTransacaoPreAutorizacaoCartaoCredito = (_TransacaoPreAutorizacaoCartaoCredito)GetDelegateFromDLL("TransacaoPreAutorizacaoCartaoCredito", typeof(_TransacaoPreAutorizacaoCartaoCredito));

            StringBuilder sNumeroControle = new StringBuilder("0000000");

            int iRetorno = dllTransacaoPreAutorizacaoCartaoCredito(sNumeroControle);

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            return iRetorno;
        }

        public int TransacaoPreAutorizacaoCartaoFrota(out int iNumeroControle)
        {

            // Pre-authorization for a fleet card. The control number is copied back only on OK.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            dllTransacaoPreAutorizacaoCartaoFrota = (_TransacaoPreAutorizacaoCartaoFrota)GetDelegateFromDLL("TransacaoPreAutorizacaoCartaoFrota", typeof(_TransacaoPreAutorizacaoCartaoFrota));

            StringBuilder sNumeroControle = new StringBuilder("0000000");

            int iRetorno = dllTransacaoPreAutorizacaoCartaoFrota(sNumeroControle);

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            return iRetorno;
        }

        public int TransacaoFuncaoEspecial()
        {

            // The special-function export takes no arguments, so this method returns only the
            // library's code. There is no out value to reset.
            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            dllTransacaoFuncaoEspecial = (_TransacaoFuncaoEspecial)GetDelegateFromDLL("TransacaoFuncaoEspecial", typeof(_TransacaoFuncaoEspecial));

            // The call's result is returned unchanged after the optional unload.
            int iRetorno = dllTransacaoFuncaoEspecial();

            if (!bManterDLLCarregada)
                DescarregaDLL();

            return iRetorno;
        }

        public int TransacaoResumoVendas(out int iNumeroControle)
        {

            // Requests the sales summary and returns the control number written by the library.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            dllTransacaoResumoVendas = (_TransacaoResumoVendas)GetDelegateFromDLL("TransacaoResumoVendas", typeof(_TransacaoResumoVendas));

            StringBuilder sNumeroControle = new StringBuilder("0000000");

            int iRetorno = dllTransacaoResumoVendas(sNumeroControle);

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            return iRetorno;
        }

        // Transações TEF POS

        public int TransacaoCartaoCreditoCompleta(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle, string sTipoOperacao, int iNumeroParcelas, decimal dValorParcela, decimal dValorTaxaServico, bool bPermiteAlteracao, ref string sReservado)
        {

            // Runs a credit sale with all fields supplied. The reserved buffer is two-way: on OK
            // the caller's sReservado is replaced with the full text of the byte array after the
            // call.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            // The export name passed here ends in "Completo", while the delegate type and this
            // method end in "Completa". GetDelegateFromDLL looks up exactly this string.
            dllTransacaoCartaoCreditoCompleta = (_TransacaoCartaoCreditoCompleta)GetDelegateFromDLL("TransacaoCartaoCreditoCompleto", typeof(_TransacaoCartaoCreditoCompleta));

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(String.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");
            // The operation type is passed as given, with no padding or width check, unlike most
            // other text fields.
            StringBuilder sTipoParcelado = new StringBuilder(sTipoOperacao);
            // The format d2 gives the installment count two digits, so 3 becomes "03". Counts of
            // 100 or more give three characters.
            StringBuilder sQuantidadeParcelas = new StringBuilder(String.Format("{0:d2}", iNumeroParcelas));
            StringBuilder sValorParcela = new StringBuilder(FormataValorDPOS(12, dValorParcela));
            StringBuilder sValorTS = new StringBuilder(FormataValorDPOS(12, dValorTaxaServico));
            StringBuilder sPermiteAlteracao = new StringBuilder(FormataSimNaoDPOS(bPermiteAlteracao));
            // The 158-character padded text is the buffer the export can write into. Its byte
            // length is the padded length of the input.
            byte[] bReservado = System.Text.Encoding.ASCII.GetBytes(String.Format("{0,-158}", sReservado).ToCharArray());

            int iRetorno = dllTransacaoCartaoCreditoCompleta(sValorTransacao, sNumeroCupom, sNumeroControle, sTipoParcelado,
                sQuantidadeParcelas, sValorParcela, sValorTS, sPermiteAlteracao, bReservado);

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
                // GetString decodes the whole array, so trailing pad spaces stay in the returned
                // string. The caller must trim them if needed.
                sReservado = Encoding.ASCII.GetString(bReservado);
            }

            if (!bManterDLLCarregada)
                DescarregaDLL();

            return iRetorno;
        }

        public int TransacaoCartaoDebitoCompleta(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle, string sTipoOperacao, int iNumeroParcelas, int iSequenciaParcela, DateTime dtDataDebito, decimal dValorParcela, decimal dValorTaxaServico, bool bPermiteAlteracao, ref string sReservado)
        {

            // Debit sale with installments. It adds a two-digit installment sequence and a debit
            // date formatted by FormataDataDPOS. As in the credit call, sReservado is rewritten on
            // OK.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            dllTransacaoCartaoDebitoCompleta = (_TransacaoCartaoDebitoCompleta)GetDelegateFromDLL("TransacaoCartaoDebitoCompleta", typeof(_TransacaoCartaoDebitoCompleta));

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(String.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");
            StringBuilder sTipoParcelado = new StringBuilder(sTipoOperacao);
            StringBuilder sQuantidadeParcelas = new StringBuilder(String.Format("{0:d2}", iNumeroParcelas));
            StringBuilder sValorParcela = new StringBuilder(FormataValorDPOS(12, dValorParcela));
            StringBuilder sValorTS = new StringBuilder(FormataValorDPOS(12, dValorTaxaServico));
            StringBuilder sPermiteAlteracao = new StringBuilder(FormataSimNaoDPOS(bPermiteAlteracao));
            // The reserved field here is padded to 148 characters, not 158 as in the credit call.
            byte[] bReservado = System.Text.Encoding.ASCII.GetBytes(String.Format("{0,-148}", sReservado).ToCharArray());
            // The sequence number is formatted with d2, so 1 becomes "01".
            StringBuilder sSequenciaParcela = new StringBuilder(String.Format("{0:d2}", iSequenciaParcela));
            StringBuilder sdtDebito = new StringBuilder(FormataDataDPOS(dtDataDebito));

            // The sequence and date buffers are passed after the installment count and before the
            // installment value. This is the order the delegate declares, not the order the
            // buffers were built in.
            int iRetorno = dllTransacaoCartaoDebitoCompleta(sValorTransacao, sNumeroCupom, sNumeroControle, sTipoParcelado,
                sQuantidadeParcelas, sSequenciaParcela, sdtDebito, sValorParcela, sValorTS, sPermiteAlteracao, bReservado);

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
                sReservado = Encoding.ASCII.GetString(bReservado);
            }

            if (!bManterDLLCarregada)
                DescarregaDLL();

            return iRetorno;
        }

        public int TransacaoCartaoVoucherCompleta(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle, ref string sReservado)
        {

            // Voucher sale with only an amount, a coupon and the reserved buffer. The reserved
            // text is copied back on OK.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            dllTransacaoCartaoVoucherCompleta = (_TransacaoCartaoVoucherCompleta)GetDelegateFromDLL("TransacaoCartaoVoucherCompleta", typeof(_TransacaoCartaoVoucherCompleta));

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(String.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");
            // The voucher reserved field is padded to 187 characters.
            byte[] bReservado = System.Text.Encoding.ASCII.GetBytes(String.Format("{0,-187}", sReservado).ToCharArray());

            int iRetorno = dllTransacaoCartaoVoucherCompleta(sValorTransacao, sNumeroCupom, sNumeroControle, bReservado);

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
                sReservado = Encoding.ASCII.GetString(bReservado);
            }

            if (!bManterDLLCarregada)
                DescarregaDLL();

            return iRetorno;
        }

        public int TransacaoeValeGas(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle, int iNumeroValeGas)
        {

            // Gas-voucher sale. The voucher number is sent but not read back. The control number
            // is read after the optional unload, from the managed buffer.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(String.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");
            // The format d7 zero-pads the voucher number, so 123 becomes "0000123".
            StringBuilder sValeGás = new StringBuilder(String.Format("{0:d7}", iNumeroValeGas));

            dllTransacaoeValeGas = (_TransacaoeValeGas)GetDelegateFromDLL("TransacaoeValeGas", typeof(_TransacaoeValeGas));

            int iRetorno = dllTransacaoeValeGas(sValorTransacao, sNumeroCupom, sNumeroControle, sValeGás);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            return iRetorno;
        }

        public int TransacaoConsultaeValeGas(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle, ref int iNumeroValeGas, out string sDadosRetorno)
        {

            // Queries a gas voucher. On OK it updates the caller's voucher number from the buffer,
            // returns the control number and returns the data the export wrote.
            iNumeroControle = 0;
            sDadosRetorno = "";

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(String.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");
            // The caller's voucher number is sent as seven zero-padded digits and may be rewritten
            // by the export.
            StringBuilder sValeGás = new StringBuilder(String.Format("{0:d7}", iNumeroValeGas));
            // This is a 256-byte output area that starts as all zero bytes.
            byte[] DividaVale = new byte[256];

            dllTransacaoConsultaeValeGas = (_TransacaoConsultaeValeGas)GetDelegateFromDLL("TransacaoConsultaeValeGas", typeof(_TransacaoConsultaeValeGas));

            int iRetorno = dllTransacaoConsultaeValeGas(sValorTransacao, sNumeroCupom, sNumeroControle, sValeGás, DividaVale);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
            {
                // The voucher number is re-parsed from the buffer, so the ref argument reflects
                // what the export left there.
                iNumeroValeGas = Conversor.ToIntDef(sValeGás.ToString(), 0);
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
                // The full 256 bytes are decoded, so any bytes the export did not fill appear as
                // '\0' characters at the end of the string.
                sDadosRetorno = Encoding.ASCII.GetString(DividaVale);
            }

            return iRetorno;
        }

        public int TransacaoCancelamentoPadrao(out int iNumeroControle)
        {

            // Standard cancellation. It sends and receives only the control-number buffer.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            StringBuilder sNumeroControle = new StringBuilder("0000000");

            dllTransacaoCancelamentoPadrao = (_TransacaoCancelamentoPadrao)GetDelegateFromDLL("TransacaoCancelamentoPadrao", typeof(_TransacaoCancelamentoPadrao));

            int iRetorno = dllTransacaoCancelamentoPadrao(sNumeroControle);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            return iRetorno;
        }

        public int ConsultaValoresPrePago(out int iNumeroControle, out string sMensagemOperador)
        {

            // Queries prepaid values. It returns the control number and an operator message, and
            // both are set only on OK.
            iNumeroControle = 0;
            sMensagemOperador = "";

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            StringBuilder sNumeroControle = new StringBuilder("0000000");
            // A 64-byte message area, zero-filled, that the export writes into.
            byte[] bMsgOperador = new byte[64];

            dllConsultaValoresPrePago = (_ConsultaValoresPrePago)GetDelegateFromDLL("ConsultaValoresPrePago", typeof(_ConsultaValoresPrePago));

            int iRetorno = dllConsultaValoresPrePago(sNumeroControle, bMsgOperador);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
                // All 64 bytes are decoded, so unused bytes become trailing '\0' characters in the
                // message.
                sMensagemOperador = Encoding.ASCII.GetString(bMsgOperador);
            }

            return iRetorno;
        }

        public int TransacaoRecargaCelular(int iCodigoArea, string sNumeroTelefone, out int iNumeroControle)
        {

            // Mobile top-up. It packs the area code and phone number and returns the control
            // number on OK. The library is unloaded after the values are copied.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            // The format d2 makes area code 11 "11" and area code 5 "05".
            StringBuilder sCodigoArea = new StringBuilder(String.Format("{0:d2}", iCodigoArea));
            // The phone number is left-aligned and padded with spaces to nine characters, so
            // "12345" becomes "12345    ". Longer numbers are passed whole.
            StringBuilder sNumeroTelefone1 = new StringBuilder(String.Format("{0,-9}", sNumeroTelefone));
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            dllTransacaoRecargaCelular = (_TransacaoRecargaCelular)GetDelegateFromDLL("TransacaoRecargaCelular", typeof(_TransacaoRecargaCelular));

            int iRetorno = dllTransacaoRecargaCelular(sCodigoArea, sNumeroTelefone1, sNumeroControle);

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            return iRetorno;
        }

        public int TransacaoResgatePremio(int iNumeroCupom, ref int iNumeroControle)
        {

            // The ref argument is cleared before use, so the value the caller passes in is never
            // sent. The caller receives 0 unless the call returns OK.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            // This control-number buffer has six zeros rather than seven.
            StringBuilder sNumeroControle = new StringBuilder("000000");
            StringBuilder sNumeroCupom = new StringBuilder(String.Format("{0:d6}", iNumeroCupom));

            dllTransacaoResgatePremio = (_TransacaoResgatePremio)GetDelegateFromDLL("TransacaoResgatePremio", typeof(_TransacaoResgatePremio));

            // This export takes the control-number buffer first and the coupon second, the reverse
            // of the other coupon-based calls.
            int iRetorno = dllTransacaoResgatePremio(sNumeroControle, sNumeroCupom);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            return iRetorno;
        }

        public int TransacaoVendaPOS(string sCNPJ, string sNumeroSerie, string sCodigoFrentista, string sCPFCNPJ, bool bPagamentoTEF, string sCartaoProprio,
            decimal dValor, string sTelefoneCliente, string sCodigoOrigem, decimal dSaldoPontos, string sCodigoPesquisa, string sReservado, out int iNumeroControle)
        {

            // POS sale with merchant, terminal, attendant and customer data. Each text field is
            // left-aligned and space-padded to the width that field uses. Only the control number
            // is read back, on OK.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            // The merchant and customer tax-id fields are padded to 14 characters. The terminal
            // serial is padded to 11 and the attendant code to 5.
            StringBuilder sCNPJMerchant = new StringBuilder(String.Format("{0,-14}", sCNPJ));
            StringBuilder sNumeroSerieTerminal = new StringBuilder(String.Format("{0,-11}", sNumeroSerie));
            StringBuilder sCodigoFrentista1 = new StringBuilder(String.Format("{0,-5}", sCodigoFrentista));
            StringBuilder sCPFCNPJ1 = new StringBuilder(String.Format("{0,-14}", sCPFCNPJ));
            // The TEF-payment flag is sent as yes/no text through FormataSimNaoDPOS.
            StringBuilder sTipoPagamento = new StringBuilder(FormataSimNaoDPOS(bPagamentoTEF));
            StringBuilder sCartaoProprio1 = new StringBuilder(String.Format("{0,-6}", sCartaoProprio));
            StringBuilder sValor1 = new StringBuilder(FormataValorDPOS(12, dValor));
            StringBuilder sTelefoneCliente1 = new StringBuilder(String.Format("{0,-10}", sTelefoneCliente));
            StringBuilder sCodigoOrigem1 = new StringBuilder(String.Format("{0,-5}", sCodigoOrigem));
            StringBuilder sSaldoPontos = new StringBuilder(FormataValorDPOS(12, dSaldoPontos));
            StringBuilder sCodigoPesquisa1 = new StringBuilder(String.Format("{0,-4}", sCodigoPesquisa));
            // In this method the reserved text is a 250-character StringBuilder, not a byte array,
            // and it is not copied back to the caller.
            StringBuilder sReservado1 = new StringBuilder(String.Format("{0,-250}", sReservado));
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            dllTransacaoVendaPOS = (_TransacaoVendaPOS)GetDelegateFromDLL("TransacaoVendaPOS", typeof(_TransacaoVendaPOS));

            int iRetorno = dllTransacaoVendaPOS(sCNPJMerchant, sNumeroSerieTerminal, sCodigoFrentista1, sCPFCNPJ1, sTipoPagamento, sCartaoProprio1,
                    sValor1, sTelefoneCliente1, sCodigoOrigem1, sSaldoPontos, sCodigoPesquisa1, sReservado1, sNumeroControle);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            return iRetorno;
        }

        public int TransacaoEstornoVendaPOS(string sCNPJ, string sNumeroSerie, string sCodigoFrentista, string sCPFCNPJ, DateTime dtEstorno, int iNSUEstorno, string sAutorizacaoEstorno, decimal dSaldoPontos, out int iNumeroControle)
        {

            // Reverses a POS sale identified by date, NSU and authorization code. It returns the
            // control number on OK.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            StringBuilder sCNPJMerchant = new StringBuilder(String.Format("{0,-14}", sCNPJ));
            StringBuilder sNumeroSerieTerminal = new StringBuilder(String.Format("{0,-11}", sNumeroSerie));
            StringBuilder sCodigoFrentista1 = new StringBuilder(String.Format("{0,-5}", sCodigoFrentista));
            StringBuilder sCPFCNPJ1 = new StringBuilder(String.Format("{0,-14}", sCPFCNPJ));
            StringBuilder sDataEstorno = new StringBuilder(FormataDataDPOS(dtEstorno));
            // The NSU is zero-padded to six digits, so 789 becomes "000789".
            StringBuilder sNumeroNSU = new StringBuilder(String.Format("{0:d6}", iNSUEstorno));
            // The authorization code is left-aligned and space-padded to eight characters.
            StringBuilder sAutorizacao = new StringBuilder(String.Format("{0,-8}", sAutorizacaoEstorno));
            StringBuilder sSaldoPontos = new StringBuilder(FormataValorDPOS(12, dSaldoPontos));
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            dllTransacaoEstornoVendaPOS = (_TransacaoEstornoVendaPOS)GetDelegateFromDLL("TransacaoEstornoVendaPOS", typeof(_TransacaoEstornoVendaPOS));

            int iRetorno = dllTransacaoEstornoVendaPOS(sCNPJMerchant, sNumeroSerieTerminal, sCodigoFrentista1, sCPFCNPJ1, sDataEstorno,
                sNumeroNSU, sAutorizacao, sSaldoPontos, sNumeroControle);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            return iRetorno;
        }

        public int TransacaoCargaCartao(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle)
        {

            // Loads value onto a card. The amount and coupon use the same 12-width formatter and
            // six-digit coupon as the sale calls.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(String.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            dllTransacaoCargaCartao = (_TransacaoCargaCartao)GetDelegateFromDLL("TransacaoCargaCartao", typeof(_TransacaoCargaCartao));

            int iRetorno = dllTransacaoCargaCartao(sValorTransacao, sNumeroCupom, sNumeroControle);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            return iRetorno;
        }

        public int TransacaoRecargaCartao(decimal valorTransacao, string numeroCupom, out int iNumeroControle)
        {

            // Recharges a card. It formats the amount in cents itself and takes the coupon as a
            // string instead of an int.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            StringBuilder sValorTransacao = new StringBuilder();
            // The amount is multiplied by 100 and truncated to int, then zero-padded to 12 digits.
            // For example, 12.345 becomes 1234.5, then 1234, then "000000001234". Amounts of
            // 21,474,836.48 or more throw OverflowException in the conversion.
            sValorTransacao.AppendFormat("{0:d12}", (int)(valorTransacao * 100));
            StringBuilder sNumeroCupom = new StringBuilder();
            // PadLeft zero-fills to six characters, so "42" becomes "000042". Longer strings are
            // unchanged, and a null coupon throws.
            sNumeroCupom.Append(numeroCupom.PadLeft(6, '0'));
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            dllTransacaoRecargaCartao = (_TransacaoRecargaCartao)GetDelegateFromDLL("TransacaoRecargaCartao", typeof(_TransacaoRecargaCartao));

            int retorno = dllTransacaoRecargaCartao(sValorTransacao, sNumeroCupom, sNumeroControle);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            if (retorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            return retorno;
        }

        public int TransacaoConsultaPlanos(decimal valorTransacao, out int iNumeroControle, string reservado, out string planos)
        {
            

            // Queries the payment plans available for an amount. On OK it returns the control
            // number and the text the export wrote into the plans buffer.
            iNumeroControle = 0;
            planos = "";

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            StringBuilder sValorTransacao = new StringBuilder();
            // The amount uses the same cents formatting as the card recharge, with the same
            // truncation and overflow limits.
            sValorTransacao.AppendFormat("{0:d12}", (int)(valorTransacao * 100));
            StringBuilder sNumeroControle = new StringBuilder("0000000");
            // The reserved text is passed unpadded, so its length is whatever the caller supplies.
            StringBuilder sReservado = new StringBuilder(reservado);
            // The plans buffer starts empty with a capacity of 2048. The capacity sets how much
            // room the native side gets to write the plan list.
            StringBuilder sPlanos = new StringBuilder(planos, 2048);

            dllTransacaoConsultaPlanos = (_TransacaoConsultaPlanos)GetDelegateFromDLL("TransacaoConsultaPlanos", typeof(_TransacaoConsultaPlanos));

            int retorno = dllTransacaoConsultaPlanos(sValorTransacao, sNumeroControle, sReservado, sPlanos);

            if (retorno == (int)ERetornoTEF.ERETORNOTEF_OK)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
                // The plans are read before the optional unload. They come back as the text the
                // export placed in the buffer.
                planos = sPlanos.ToString();
            }

            if (!bManterDLLCarregada)
                DescarregaDLL();

            return retorno;
        }

        public int TransacaoCartaoFrota(decimal dValorTransacao, int iNumeroCupom, out int iNumeroControle)
        {

            // Fleet-card sale with amount and coupon. The control number is copied on OK, before
            // the library is unloaded.
            iNumeroControle = 0;

            if (!CarregaDLL())
                return (int)eErros.ERRO__AO__CARREGAR__A__DLL; //Erro TEF - Arquivo DLL PGWeb nao encontrado ou erro

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12, dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(String.Format("{0:d6}", iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            dllTransacaoCartaoFrota = (_TransacaoCartaoFrota)GetDelegateFromDLL("TransacaoCartaoFrota", typeof(_TransacaoCartaoFrota));

            int iRetorno = dllTransacaoCartaoFrota(sValorTransacao, sNumeroCupom, sNumeroControle);

            if (iRetorno == (int)ERetornoTEF.ERETORNOTEF_OK)
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);

            if (!bManterDLLCarregada)
                DescarregaDLL();

            return iRetorno;
        }
    }

}
