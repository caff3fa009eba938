using System.Runtime.InteropServices;
using System.Text;

namespace Renvavex.TEF.Linx
{
    public partial class IntegracaoLinxDTEF
    {
        #region Delegates das funções da DLL

        /// <summary>
        /// Every delegate here is marked StdCall, so the called function clears its own arguments
        /// from the stack. This has to match how the DLL exports each function, or every call
        /// through the delegate leaves the stack unbalanced. Arguments are matched purely by
        /// position and type, never by name.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _InicializaDPOS();
        /// <summary>
        /// Both byte arrays are passed as a bare pointer to their first element, with no length and
        /// no text conversion. Each must already be large enough for whatever the DLL writes, and
        /// the caller decodes the bytes. numeroControle is a StringBuilder, so its text is
        /// marshaled in both directions.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _ObtemComprovanteTransacao(StringBuilder numeroControle, byte[] comprovante, byte[] comprovanteReduzido);
        /// <summary>
        /// Returns nothing. The log arrives only through the byte buffer passed in.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _ObtemLogUltimaTransacao(byte[] log);
        /// <summary>
        /// numeroPDV is passed by value as a 32-bit int here, but as text in the MultiLoja variant
        /// below. The two calls cannot share the same argument.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _ObtemLogUltimaTransacaoTeleMarketing(int numeroPDV, byte[] log);
        /// <summary>
        /// Company, store and PDV numbers are all text buffers in this variant. The log is returned
        /// as raw bytes in a buffer sized by the caller.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _ObtemLogUltimaTransacaoTeleMarketingMultiLoja(StringBuilder numeroEmpresa, StringBuilder numeroLoja, StringBuilder numeroPDV, byte[] log);
        /// <summary>
        /// The int result and the bytes written into erro are separate outputs. The buffer has to
        /// be allocated large enough before the call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ObtemUltimoErro(byte[] erro);
        /// <summary>
        /// dados is filled as raw bytes. The caller owns the sizing and decoding.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ProcuraPinPad(byte[] dados);
        /// <summary>
        /// Each registration turns the callback delegate into a native function pointer and hands
        /// it to the DLL. The runtime does not keep that delegate alive for the native side.
        /// Whoever registers it must hold a reference for as long as the DLL may call it, or the
        /// next callback jumps into collected memory.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVBeep(_CallBackPDVBeep callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVConsultaAVS(_CallBackPDVConsultaAVS callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVDadosHistorico(_CallBackPDVDadosHistorico callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVDisplayErro(_CallBackPDVDisplayErro callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVDisplayTerminal(_CallBackPDVDisplayTerminal callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVEntraCartao(_CallBackEntraCartao callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVEntraCodigoBarras(_CallBackPDVEntraCodigoBarras callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVEntraCodigoBarrasLido(_CallBackPDVEtraCodigoBarrasLido callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVEntraCodigoSeguranca(_CallBackPDVEntraCodigoSeguranca callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVEntraData(_CallBackEntraData callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVEntraDataValidade(_CallBackPDVEntraDataValidade callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVEntraNumero(_CallBackPDVEntraNumero callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVEntraString(_CallBackPDVEntraString callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVEntraValor(_CallBackPDVEntraValor callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVEntraValorEspecial(_CallBackPDVEntraValorEspecial callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVImagemAdicional(_CallBackPDVImagemAdicional callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVMensagem(_CallBackPDVMensagem callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVMensagemAdicional(_CallBackPDVMensagemAdicional callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVMensagemAlerta(_CallBackPDVMensagemAlerta callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVOperacaoCancelada(_CallBackOperacaoCancelada callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVPreviewComprovante(_CallBackPDVPreviewComprovante callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVProcessaMensagens(_CallBackPDVProcessaMensagem callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVSelecionaOpcao(_CallBackPDVSelecionaOpcao callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVSelecionaPlanos(_CallBackPDVSelecionaPlanos callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVSelecionaPlanosEx(_CallBackPDVSelecionaPlanosEx callback);
        /// <summary>
        /// This registers a different callback type from _RegPDVOperacaoCancelada above. Each
        /// registration needs its own delegate kept alive.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVSetaOperacaoCancelada(_CallBackPDVSetaOperacaoCancelada callback);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _RegPDVSolicitaConfirmacao(_CallBackPDVSolicitaConfirmacao callback);
        /// <summary>
        /// A StringBuilder argument is copied into a native buffer sized from its Capacity, then
        /// copied back up to the first null after the call. Any field the DLL may fill needs enough
        /// capacity beforehand. Fields used only as input still go through this round trip.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoBloqueioCartao(StringBuilder numeroCupom, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCancelamentoCelular(StringBuilder numeroControle);
        /// <summary>
        /// Takes a value and numeroControle, but no numeroCupom, unlike most value-bearing
        /// transactions.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCancelamentoGarantiaCheque(StringBuilder valorTransacao, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCancelamentoPadrao(StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCancelamentoPagamento(StringBuilder numeroControle);
        /// <summary>
        /// permiteAlteracao is the last text field. reservado follows as a raw byte buffer, so it
        /// gets no character conversion.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCancelamentoPagamentoCompleta(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle, StringBuilder permiteAlteracao, byte[] reservado);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCargaCartao(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoCrediario(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoCredito(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle);
        /// <summary>
        /// The nine arguments are positional: three identifying fields, then installment type,
        /// count, installment value and valorTS, then permiteAlteracao and the raw reservado
        /// buffer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoCreditoCompleta(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle, StringBuilder tipoParcelado, StringBuilder quantidadeParcelas, StringBuilder valorParcela, StringBuilder valorTS, StringBuilder permiteAlteracao, byte[] reservado);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoDebito(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle);
        /// <summary>
        /// Compared with _TransacaoCartaoCreditoCompleta, this adds sequenciaParcela and dataDebito
        /// between quantidadeParcelas and valorParcela. The credit argument list cannot be reused
        /// here without shifting every later value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoDebitoCompleta(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle, StringBuilder tipoParcelado, StringBuilder quantidadeParcelas, StringBuilder sequenciaParcela, StringBuilder dataDebito, StringBuilder valorParcela, StringBuilder valorTS, StringBuilder permiteAlteracao, byte[] reservado);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoFrota(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoParceleMais(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle, StringBuilder codigoTabela);
        /// <summary>
        /// This Completa variant ends at permiteAlteracao and has no reservado buffer, unlike the
        /// other Completa signatures.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoParceleMaisCompleta(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle, StringBuilder codigoTabela, StringBuilder numeroParcelas, StringBuilder valorParcela, StringBuilder vencimentoPrimeiraParcela, StringBuilder permiteAlteracao);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoPrivateLabel(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoVoucher(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoVoucherCompleta(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle, byte[] reservado);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCelular(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle);
        /// <summary>
        /// After the three usual fields come the cheque count, periodicity, first-cheque date and
        /// first-cheque grace period, all as text.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCheque(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle, StringBuilder quantidadeCheque, StringBuilder periodicidadeCheque, StringBuilder dataPrimeiroCheque, StringBuilder carenciaPrimeiroCheque);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoConfirmacaoPreAutorizacao(StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoConsultaAVS(StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoConsultaParcelas(StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoConsultaParcelasCelular(StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoConsultaParcelasCredito(StringBuilder numeroControle);
        /// <summary>
        /// Here reservado is a StringBuilder, not the byte[] used by the other reservado
        /// parameters, so it goes through text conversion and capacity sizing. planos comes last
        /// and needs capacity for what is written into it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoConsultaPlanos(StringBuilder valorTransacao, StringBuilder numeroControle, StringBuilder reservado, StringBuilder planos);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoConsultaPrivateLabel(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoConsultaSaldo(StringBuilder numeroCupom, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoConsultaSaldoCelular(StringBuilder numeroCupom, StringBuilder numeroControle);
        /// <summary>
        /// valeGas is text, while dividaVale is a raw byte buffer after it. dividaVale must be
        /// sized by the caller before the call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoConsultaeValeGas(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle, StringBuilder valeGas, byte[] dividaVale);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoDesbloqueioCartao(StringBuilder numeroCupom, StringBuilder numeroControle);
        /// <summary>
        /// codigoTransacao is passed by value as a 32-bit int. dados is a raw byte buffer with no
        /// length passed alongside it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoEspecial(int codigoTransacao, byte[] dados);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoEstatistica(StringBuilder numeroControle);
        /// <summary>
        /// Nine positional StringBuilders ending in numeroControle, the same layout risk as
        /// _TransacaoVendaPOS. dataEstorno, numeroNSU and autorizacao sit between cpfCnpj and
        /// saldoPontos.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoEstornoVendaPOS(StringBuilder cnpjMerchant, StringBuilder numeroSerieTerminal, StringBuilder codigoFrentista, StringBuilder cpfCnpj, StringBuilder dataEstorno, StringBuilder numeroNSU, StringBuilder autorizacao, StringBuilder saldoPontos, StringBuilder numeroControle);
        /// <summary>
        /// No arguments at all. Any input for this call is gathered through the registered
        /// callbacks.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoFuncaoEspecial();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoFuncoesAdministrativas(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle, StringBuilder reservado);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoPagamentoPrivateLabel(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoPreAutorizacao(StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoPreAutorizacaoCartaoCredito(StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoPreAutorizacaoCartaoFrota(StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoQuitacaoCartaFrete(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoRecargaCartao(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle);
        /// <summary>
        /// The area code and phone number come first. There is no value or cupom argument, only
        /// numeroControle after them.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoRecargaCelular(StringBuilder codigoArea, StringBuilder numeroTelefone, StringBuilder numeroControle);
        /// <summary>
        /// No arguments. Like _TransacaoFuncaoEspecial, it relies on the registered callbacks for
        /// any interaction.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoReimpressaoCupom();
        /// <summary>
        /// Unlike every other transaction here, numeroControle comes before numeroCupom. Both are
        /// StringBuilders, so passing them in the usual order still compiles but swaps the two
        /// values.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoResgatePremio(StringBuilder numeroControle, StringBuilder numeroCupom);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoResumoVendas(StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoSaque(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoSaqueExtrato(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoSaqueRedecard(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoSaqueSaldo(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoSimulacaoCrediario(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoSimulacaoPrivateLabel(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoSimulacaoSaque(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle);
        /// <summary>
        /// Thirteen StringBuilders in a row, with numeroControle last. Reordering or dropping one
        /// still compiles, and every later value silently lands in the wrong native parameter.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoVendaPOS(StringBuilder cnpjMerchant, StringBuilder numeroSerieTerminal, StringBuilder codigoFrentista, StringBuilder cpfCnpj, StringBuilder tipoPagamento, StringBuilder cartaoProprio, StringBuilder valorTransacao, StringBuilder telefoneCliente, StringBuilder codigoOrigem, StringBuilder saldoPontos, StringBuilder codigoPesquisa, StringBuilder reservado, StringBuilder numeroControle);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoeValeGas(StringBuilder valorTransacao, StringBuilder numeroCupom, StringBuilder numeroControle, StringBuilder valeGas);
        /// <summary>
        /// tratar is passed by value. Nothing is written back through this call except the int
        /// result.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TrataDesfazimento(int tratar);
        /// <summary>
        /// mensagem is a raw byte buffer, sized by the caller and decoded by the caller.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _UltimaMensagemTEF(byte[] mensagem);
        /// <summary>
        /// No return value. The version text comes back only through versao, and its Capacity
        /// bounds how much can be copied back.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void _VersaoDPOS(StringBuilder versao);

        #endregion

        #region Delegates sem chamada nesta classe (só declarados como campos)

        /// <summary>
        /// These types serve only as field types and are never invoked in this class. Each takes no
        /// arguments and returns int, so a call through one passes nothing to the DLL.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _InicializaSessaoCB();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ObtemCodigoRetorno();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ObtemInfTransacaoDebitoParcelado();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _PreAutorizacaoCreditoConfirmada();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _RecebimentoAutorizadorDirecao();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _RecebimentoCarneAutorizadorDirecao();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TesteRedeAtiva();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoAberturaVendaPBM_TeleMarketing();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoAbreLote();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoAdministrativaTEFDiscado();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoAlteraSenhaUsuarioDTEF();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCDC1MIN();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCadastraSenha();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCadastro();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCancelamentoCB();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCancelamentoConfirmada();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCancelamentoPreAutorizacaoPBM();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCancelamentoPreAutorizacaoPBM_TeleMarketing();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCancelamentoVendaPBM();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCancelamentoVendaPBM_TeleMarketing();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoCompraSaque();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoCompraSaqueCompleta();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoCrediarioCompleta();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoCreditoConfirmada();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoCreditoIATA();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoCreditoIATAConfirmada();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoFidelidade();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoFrotaCompleta();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoCartaoPrivateLabelCompleta();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoChequeCompleta();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoColeta();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoColetaCartao();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoColetaSenha();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoColetaSenhaCartao();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoConsultaAVSConfirmada();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoConsultaCadastroCPFCompleta();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoConsultaSaldoCompleta();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoContratacao();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoDebitoBeneficiario();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoDebitoFidelidade();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoDepositoCompleta();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoElegibilidadePBM();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoElegibilidadePBM_TeleMarketing();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoFechaLote();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoFechamento();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoFechamentoVendaPBM_TeleMarketing();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoInjecaoChaves();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoManualPOSCompleta();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoPagamentoCB();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoPagamentoContasVisanet();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoPagamentoConvenio();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoPagamentoPrivateLabelCompleta();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoPreAutorizacaoPBM();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoPreAutorizacaoPBM_TeleMarketing();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoPrimeiraCompra();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoQuantidade();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoQuitacaoCartaFreteCompleta();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoReimpressaoVendaPBM();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoResumoRecebimentosCB();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoSIMparcelado();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoSaqueCompleta();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoSaqueDomesticoCompleta();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoTrocoSurpresa();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoValor();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoVendaPBM();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoVendaPBM_TeleMarketing();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoVendaProdutoPBM_TeleMarketing();

        #endregion
    }
}
