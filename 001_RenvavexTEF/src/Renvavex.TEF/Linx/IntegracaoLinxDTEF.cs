using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Renvavex.TEF.Linx
{
	public partial class IntegracaoLinxDTEF
	{

		// Delegate para a funcao [VersaoDPOS]
		private _VersaoDPOS dllVersaoDPOS;

		// Delegate para a funcao [TransacaoCartaoFrota]
		private _TransacaoCartaoFrota dllTransacaoCartaoFrota;

		// Delegate para a funcao [ConfirmaCartaoFrota]
		private _ConfirmaCartaoFrota dllConfirmaCartaoFrota;

		// Delegate para a funcao [TransacaoCartaoFrotaCompleta]
		private _TransacaoCartaoFrotaCompleta dllTransacaoCartaoFrotaCompleta;

		// Delegate para a funcao [TransacaoCartaoCredito]
		private _TransacaoCartaoCredito dllTransacaoCartaoCredito;

		// Delegate para a funcao [TransacaoCartaoDebito]
		private _TransacaoCartaoDebito dllTransacaoCartaoDebito;

		// Delegate para a funcao [TransacaoCartaoParceleMais]
		private _TransacaoCartaoParceleMais dllTransacaoCartaoParceleMais;

		// Delegate para a funcao [TransacaoCartaoParceleMaisCompleta]
		private _TransacaoCartaoParceleMaisCompleta dllTransacaoCartaoParceleMaisCompleta;

		// Delegate para a funcao [TransacaoCartaoVoucher]
		private _TransacaoCartaoVoucher dllTransacaoCartaoVoucher;

		// Delegate para a funcao [TransacaoCheque]
		private _TransacaoCheque dllTransacaoCheque;

		// Delegate para a funcao [TransacaoCelular]
		private _TransacaoCelular dllTransacaoCelular;

		// Delegate para a funcao [TransacaoCancelamentoCelular]
		private _TransacaoCancelamentoCelular dllTransacaoCancelamentoCelular;

		// Delegate para a funcao [TransacaoCancelamentoGarantiaCheque]
		private _TransacaoCancelamentoGarantiaCheque dllTransacaoCancelamentoGarantiaCheque;

		// Delegate para a funcao [TransacaoCancelamentoPagamento]
		private _TransacaoCancelamentoPagamento dllTransacaoCancelamentoPagamento;

		// Delegate para a funcao [EstornoPreAutorizacaoRedecard]
		private _EstornoPreAutorizacaoRedecard dllEstornoPreAutorizacaoRedecard;

		// Delegate para a funcao [TransacaoConfirmacaoPreAutorizacao]
		private _TransacaoConfirmacaoPreAutorizacao dllTransacaoConfirmacaoPreAutorizacao;

		// Delegate para a funcao [TransacaoCancelamentoPagamentoCompleta]
		private _TransacaoCancelamentoPagamentoCompleta dllTransacaoCancelamentoPagamentoCompleta;

		// Delegate para a funcao [ConfirmaCartaoCredito]
		private _ConfirmaCartaoCredito dllConfirmaCartaoCredito;

		// Delegate para a funcao [ConfirmaCartaoDebito]
		private _ConfirmaCartaoDebito dllConfirmaCartaoDebito;

		// Delegate para a funcao [ConfirmaCartaoVoucher]
		private _ConfirmaCartaoVoucher dllConfirmaCartaoVoucher;

		// Delegate para a funcao [ConfirmaDebitoBeneficiario]
		private _ConfirmaDebitoBeneficiario dllConfirmaDebitoBeneficiario;

		// Delegate para a funcao [ConfirmaCartao]
		private _ConfirmaCartao dllConfirmaCartao;

		// Delegate para a funcao [DesfazCartao]
		private _DesfazCartao dllDesfazCartao;

		// Delegate para a funcao [FinalizaTransacao]
		private _FinalizaTransacao dllFinalizaTransacao;

		// Delegate para a funcao [TransacaoConsultaParcelas]
		private _TransacaoConsultaParcelas dllTransacaoConsultaParcelas;

		// Delegate para a funcao [TransacaoConsultaParcelasCredito]
		private _TransacaoConsultaParcelasCredito dllTransacaoConsultaParcelasCredito;

		// Delegate para a funcao [TransacaoConsultaParcelasCelular]
		private _TransacaoConsultaParcelasCelular dllTransacaoConsultaParcelasCelular;

		// Delegate para a funcao [TransacaoPreAutorizacao]
		private _TransacaoPreAutorizacao dllTransacaoPreAutorizacao;

		// Delegate para a funcao [TransacaoPreAutorizacaoCartaoCredito]
		private _TransacaoPreAutorizacaoCartaoCredito dllTransacaoPreAutorizacaoCartaoCredito;

		// Delegate para a funcao [TransacaoPreAutorizacaoCartaoFrota]
		private _TransacaoPreAutorizacaoCartaoFrota dllTransacaoPreAutorizacaoCartaoFrota;

		// Delegate para a funcao [TransacaoFuncaoEspecial]
		private _TransacaoFuncaoEspecial dllTransacaoFuncaoEspecial;

		// Delegate para a funcao [TransacaoResumoVendas]
		private _TransacaoResumoVendas dllTransacaoResumoVendas;

		// Delegate para a funcao [ObtemCodigoRetorno]
		private _ObtemCodigoRetorno dllObtemCodigoRetorno;

		// Delegate para a funcao [ObtemLogUltimaTransacao]
		private _ObtemLogUltimaTransacao dllObtemLogUltimaTransacao;

		// Delegate para a funcao [ObtemLogUltimaTransacaoTeleMarketing]
		private _ObtemLogUltimaTransacaoTeleMarketing dllObtemLogUltimaTransacaoTeleMarketing;

		// Delegate para a funcao [ObtemLogUltimaTransacaoTeleMarketingMultiLoja]
		private _ObtemLogUltimaTransacaoTeleMarketingMultiLoja dllObtemLogUltimaTransacaoTeleMarketingMultiLoja;

		// Delegate para a funcao [ObtemComprovanteTransacao]
		private _ObtemComprovanteTransacao dllObtemComprovanteTransacao;

		// Delegate para a funcao [DadosUltimaTransacaoDiscada]
		private _DadosUltimaTransacaoDiscada dllDadosUltimaTransacaoDiscada;

		// Delegate para a funcao [DadosUltimaTransacaoCB]
		private _DadosUltimaTransacaoCB dllDadosUltimaTransacaoCB;

		// Delegate para a funcao [TransacaoCartaoCreditoCompleta]
		private _TransacaoCartaoCreditoCompleta dllTransacaoCartaoCreditoCompleta;

		// Delegate para a funcao [TransacaoCartaoDebitoCompleta]
		private _TransacaoCartaoDebitoCompleta dllTransacaoCartaoDebitoCompleta;

		// Delegate para a funcao [TransacaoCartaoVoucherCompleta]
		private _TransacaoCartaoVoucherCompleta dllTransacaoCartaoVoucherCompleta;

		// Delegate para a funcao [TransacaoChequeCompleta]
		private _TransacaoChequeCompleta dllTransacaoChequeCompleta;

		// Delegate para a funcao [TransacaoCartaoPrivateLabelCompleta]
		private _TransacaoCartaoPrivateLabelCompleta dllTransacaoCartaoPrivateLabelCompleta;

		// Delegate para a funcao [TransacaoSimulacaoPrivateLabel]
		private _TransacaoSimulacaoPrivateLabel dllTransacaoSimulacaoPrivateLabel;

		// Delegate para a funcao [TransacaoConsultaPrivateLabel]
		private _TransacaoConsultaPrivateLabel dllTransacaoConsultaPrivateLabel;

		// Delegate para a funcao [TransacaoPagamentoPrivateLabel]
		private _TransacaoPagamentoPrivateLabel dllTransacaoPagamentoPrivateLabel;

		// Delegate para a funcao [TransacaoDebitoBeneficiario]
		private _TransacaoDebitoBeneficiario dllTransacaoDebitoBeneficiario;

		// Delegate para a funcao [ObtemInfTransacaoDebitoParcelado]
		private _ObtemInfTransacaoDebitoParcelado dllObtemInfTransacaoDebitoParcelado;

		// Delegate para a funcao [ConsultaParametrosCB]
		private _ConsultaParametrosCB dllConsultaParametrosCB;

		// Delegate para a funcao [ConsultaPagamentoCB]
		private _ConsultaPagamentoCB dllConsultaPagamentoCB;

		// Delegate para a funcao [TransacaoPagamentoCB]
		private _TransacaoPagamentoCB dllTransacaoPagamentoCB;

		// Delegate para a funcao [TransacaoCancelamentoCB]
		private _TransacaoCancelamentoCB dllTransacaoCancelamentoCB;

		// Delegate para a funcao [InicializaSessaoCB]
		private _InicializaSessaoCB dllInicializaSessaoCB;

		// Delegate para a funcao [FinalizaSessaoCB]
		private _FinalizaSessaoCB dllFinalizaSessaoCB;

		// Delegate para a funcao [TransacaoResumoRecebimentosCB]
		private _TransacaoResumoRecebimentosCB dllTransacaoResumoRecebimentosCB;

		// Delegate para a funcao [UltimaMensagemTEF]
		private _UltimaMensagemTEF dllUltimaMensagemTEF;

		// Delegate para a funcao [TransacaoReimpressaoCupom]
		private _TransacaoReimpressaoCupom dllTransacaoReimpressaoCupom;

		// Delegate para a funcao [ConfiguraDPOS]
		private _ConfiguraDPOS dllConfiguraDPOS;

		// Delegate para a funcao [InicializaDPOS]
		private _InicializaDPOS dllInicializaDPOS;

		// Delegate para a funcao [FinalizaDPOS]
		private _FinalizaDPOS dllFinalizaDPOS;

		// Delegate para a funcao [TransacaoFechamento]
		private _TransacaoFechamento dllTransacaoFechamento;

		// Delegate para a funcao [ObtemUltimoErro]
		private _ObtemUltimoErro dllObtemUltimoErro;

		// Delegate para a funcao [DadosUltimaTransacaoNaoAprovada]
		private _DadosUltimaTransacaoNaoAprovada dllDadosUltimaTransacaoNaoAprovada;

		// Delegate para a funcao [TransacaoColeta]
		private _TransacaoColeta dllTransacaoColeta;

		// Delegate para a funcao [TransacaoColetaCartao]
		private _TransacaoColetaCartao dllTransacaoColetaCartao;

		// Delegate para a funcao [TransacaoColetaSenha]
		private _TransacaoColetaSenha dllTransacaoColetaSenha;

		// Delegate para a funcao [TransacaoColetaSenhaCartao]
		private _TransacaoColetaSenhaCartao dllTransacaoColetaSenhaCartao;

		// Delegate para a funcao [ColetaPlanoPagamento]
		private _ColetaPlanoPagamento dllColetaPlanoPagamento;

		// Delegate para a funcao [TransacaoAdministrativaTEFDiscado]
		private _TransacaoAdministrativaTEFDiscado dllTransacaoAdministrativaTEFDiscado;

		// Delegate para a funcao [ExportaPlanos]
		private _ExportaPlanos dllExportaPlanos;

		// Delegate para a funcao [ColetaChequesPre]
		private _ColetaChequesPre dllColetaChequesPre;

		// Delegate para a funcao [TransacaoQuantidade]
		private _TransacaoQuantidade dllTransacaoQuantidade;

		// Delegate para a funcao [TransacaoValor]
		private _TransacaoValor dllTransacaoValor;

		// Delegate para a funcao [TransacaoCartaoCreditoConfirmada]
		private _TransacaoCartaoCreditoConfirmada dllTransacaoCartaoCreditoConfirmada;

		// Handle de instancia das funcoes da biblioteca
		private IntPtr dllHandle;

		// Delegate para a funcao [TransacaoCancelamentoConfirmada]
		private _TransacaoCancelamentoConfirmada dllTransacaoCancelamentoConfirmada;

		// Delegate para a funcao [PreAutorizacaoCreditoConfirmada]
		private _PreAutorizacaoCreditoConfirmada dllPreAutorizacaoCreditoConfirmada;

		// Delegate para a funcao [ConfPreAutorizacaoCreditoConfirmada]
		private _ConfPreAutorizacaoCreditoConfirmada dllConfPreAutorizacaoCreditoConfirmada;

		// Delegate para a funcao [TransacaoManualPOSCompleta]
		private _TransacaoManualPOSCompleta dllTransacaoManualPOSCompleta;

		// Delegate para a funcao [TransacaoCartaoFidelidade]
		private _TransacaoCartaoFidelidade dllTransacaoCartaoFidelidade;

		// Delegate para a funcao [TransacaoDebitoFidelidade]
		private _TransacaoDebitoFidelidade dllTransacaoDebitoFidelidade;

		// Delegate para a funcao [ExtratoCartaoAutorizadorDirecao]
		private _ExtratoCartaoAutorizadorDirecao dllExtratoCartaoAutorizadorDirecao;

		// Delegate para a funcao [ConfirmaCartaoFidelidade]
		private _ConfirmaCartaoFidelidade dllConfirmaCartaoFidelidade;

		// Delegate para a funcao [RecebimentoAutorizadorDirecao]
		private _RecebimentoAutorizadorDirecao dllRecebimentoAutorizadorDirecao;

		// Delegate para a funcao [EstornoRecebimentoAutorizadorDirecao]
		private _EstornoRecebimentoAutorizadorDirecao dllEstornoRecebimentoAutorizadorDirecao;

		// Delegate para a funcao [RecebimentoCarneAutorizadorDirecao]
		private _RecebimentoCarneAutorizadorDirecao dllRecebimentoCarneAutorizadorDirecao;

		// Delegate para a funcao [TransacaoPagamentoConvenio]
		private _TransacaoPagamentoConvenio dllTransacaoPagamentoConvenio;

		// Delegate para a funcao [ConfirmaConvenio]
		private _ConfirmaConvenio dllConfirmaConvenio;

		// Delegate para a funcao [TransacaoSaqueRedecard]
		private _TransacaoSaqueRedecard dllTransacaoSaqueRedecard;

		// Delegate para a funcao [TransacaoSaque]
		private _TransacaoSaque dllTransacaoSaque;

		// Delegate para a funcao [TransacaoCDC1MIN]
		private _TransacaoCDC1MIN dllTransacaoCDC1MIN;

		// Delegate para a funcao [TransacaoSIMparcelado]
		private _TransacaoSIMparcelado dllTransacaoSIMparcelado;

		// Delegate para a funcao [TransacaoCartaoCreditoIATA]
		private _TransacaoCartaoCreditoIATA dllTransacaoCartaoCreditoIATA;

		// Delegate para a funcao [TransacaoCartaoCreditoIATAConfirmada]
		private _TransacaoCartaoCreditoIATAConfirmada dllTransacaoCartaoCreditoIATAConfirmada;

		// Delegate para a funcao [TransacaoCartaoPrivateLabel]
		private _TransacaoCartaoPrivateLabel dllTransacaoCartaoPrivateLabel;

		// Delegate para a funcao [TransacaoConsultaSaldo]
		private _TransacaoConsultaSaldo dllTransacaoConsultaSaldo;

		// Delegate para a funcao [TransacaoConsultaSaldoCelular]
		private _TransacaoConsultaSaldoCelular dllTransacaoConsultaSaldoCelular;

		// Delegate para a funcao [TransacaoConsultaSaldoCompleta]
		private _TransacaoConsultaSaldoCompleta dllTransacaoConsultaSaldoCompleta;

		// Delegate para a funcao [ColetaCartaoDebito]
		private _ColetaCartaoDebito dllColetaCartaoDebito;

		// Delegate para a funcao [ConsisteDadosCartaoDebito]
		private _ConsisteDadosCartaoDebito dllConsisteDadosCartaoDebito;

		// Delegate para a funcao [ColetaSenhaCartaoDebito]
		private _ColetaSenhaCartaoDebito dllColetaSenhaCartaoDebito;

		// Delegate para a funcao [ConsultaParametrosPBM]
		private _ConsultaParametrosPBM dllConsultaParametrosPBM;

		// Delegate para a funcao [ConsultaProdutosPBM]
		private _ConsultaProdutosPBM dllConsultaProdutosPBM;

		// Delegate para a funcao [TransacaoVendaPBM]
		private _TransacaoVendaPBM dllTransacaoVendaPBM;

		// Delegate para a funcao [ConfirmaVendaPBM]
		private _ConfirmaVendaPBM dllConfirmaVendaPBM;

		// Delegate para a funcao [TransacaoReimpressaoVendaPBM]
		private _TransacaoReimpressaoVendaPBM dllTransacaoReimpressaoVendaPBM;

		// Delegate para a funcao [TransacaoCancelamentoVendaPBM]
		private _TransacaoCancelamentoVendaPBM dllTransacaoCancelamentoVendaPBM;

		// Delegate para a funcao [TransacaoCancelamentoPreAutorizacaoPBM]
		private _TransacaoCancelamentoPreAutorizacaoPBM dllTransacaoCancelamentoPreAutorizacaoPBM;

		// Delegate para a funcao [TransacaoElegibilidadePBM]
		private _TransacaoElegibilidadePBM dllTransacaoElegibilidadePBM;

		// Delegate para a funcao [TransacaoPreAutorizacaoPBM]
		private _TransacaoPreAutorizacaoPBM dllTransacaoPreAutorizacaoPBM;

		// Delegate para a funcao [TransacaoCancelamentoPreAutorizacaoPBM_TeleMarketing]
		private _TransacaoCancelamentoPreAutorizacaoPBM_TeleMarketing dllTransacaoCancelamentoPreAutorizacaoPBM_TeleMarketing;

		// Delegate para a funcao [TransacaoElegibilidadePBM_TeleMarketing]
		private _TransacaoElegibilidadePBM_TeleMarketing dllTransacaoElegibilidadePBM_TeleMarketing;

		// Delegate para a funcao [TransacaoPreAutorizacaoPBM_TeleMarketing]
		private _TransacaoPreAutorizacaoPBM_TeleMarketing dllTransacaoPreAutorizacaoPBM_TeleMarketing;

		// Delegate para a funcao [ConsultaParametrosPBM_TeleMarketing]
		private _ConsultaParametrosPBM_TeleMarketing dllConsultaParametrosPBM_TeleMarketing;

		// Delegate para a funcao [ConsultaProdutosPBM_TeleMarketing]
		private _ConsultaProdutosPBM_TeleMarketing dllConsultaProdutosPBM_TeleMarketing;

		// Delegate para a funcao [TransacaoVendaPBM_TeleMarketing]
		private _TransacaoVendaPBM_TeleMarketing dllTransacaoVendaPBM_TeleMarketing;

		// Delegate para a funcao [TransacaoCancelamentoVendaPBM_TeleMarketing]
		private _TransacaoCancelamentoVendaPBM_TeleMarketing dllTransacaoCancelamentoVendaPBM_TeleMarketing;

		// Delegate para a funcao [TransacaoAberturaVendaPBM_TeleMarketing]
		private _TransacaoAberturaVendaPBM_TeleMarketing dllTransacaoAberturaVendaPBM_TeleMarketing;

		// Delegate para a funcao [TransacaoVendaProdutoPBM_TeleMarketing]
		private _TransacaoVendaProdutoPBM_TeleMarketing dllTransacaoVendaProdutoPBM_TeleMarketing;

		// Delegate para a funcao [TransacaoFechamentoVendaPBM_TeleMarketing]
		private _TransacaoFechamentoVendaPBM_TeleMarketing dllTransacaoFechamentoVendaPBM_TeleMarketing;

		// Delegate para a funcao [InformaDadosMedicamentos]
		private _InformaDadosMedicamentos dllInformaDadosMedicamentos;

		// Delegate para a funcao [TransacaoSaqueSaldo]
		private _TransacaoSaqueSaldo dllTransacaoSaqueSaldo;

		// Delegate para a funcao [TransacaoSaqueExtrato]
		private _TransacaoSaqueExtrato dllTransacaoSaqueExtrato;

		// Delegate para a funcao [TransacaoConsultaAVS]
		private _TransacaoConsultaAVS dllTransacaoConsultaAVS;

		// Delegate para a funcao [TransacaoConsultaAVSConfirmada]
		private _TransacaoConsultaAVSConfirmada dllTransacaoConsultaAVSConfirmada;

		// Delegate para a funcao [TransacaoPagamentoContasVisanet]
		private _TransacaoPagamentoContasVisanet dllTransacaoPagamentoContasVisanet;

		// Delegate para a funcao [TransacaoEspecial]
		private _TransacaoEspecial dllTransacaoEspecial;

		// Delegate para a funcao [ConsultaValoresPrePago]
		private _ConsultaValoresPrePago dllConsultaValoresPrePago;

		// Delegate para a funcao [TransacaoRecargaCelular]
		private _TransacaoRecargaCelular dllTransacaoRecargaCelular;

		// Delegate para a funcao [ConsultaParametrosTeledata]
		private _ConsultaParametrosTeledata dllConsultaParametrosTeledata;

		// Delegate para a funcao [ConsultaChequesGarantidos]
		private _ConsultaChequesGarantidos dllConsultaChequesGarantidos;

		// Delegate para a funcao [TransacaoSaqueCompleta]
		private _TransacaoSaqueCompleta dllTransacaoSaqueCompleta;

		// Delegate para a funcao [TransacaoCartaoCompraSaque]
		private _TransacaoCartaoCompraSaque dllTransacaoCartaoCompraSaque;

		// Delegate para a funcao [TransacaoCartaoCompraSaqueCompleta]
		private _TransacaoCartaoCompraSaqueCompleta dllTransacaoCartaoCompraSaqueCompleta;

		// Delegate para a funcao [TesteRedeAtiva]
		private _TesteRedeAtiva dllTesteRedeAtiva;

		// Delegate para a funcao [TransacaoCadastraSenha]
		private _TransacaoCadastraSenha dllTransacaoCadastraSenha;

		// Delegate para a funcao [ConfiguraFluxoExternoDTEF5]
		private _ConfiguraFluxoExternoDTEF5 dllConfiguraFluxoExternoDTEF5;

		// Delegate para a funcao [TrataDesfazimento]
		private _TrataDesfazimento dllTrataDesfazimento;

		// Delegate para a funcao [ConsultaTransacao]
		private _ConsultaTransacao dllConsultaTransacao;

		// Delegate para a funcao [TransacaoeValeGas]
		private _TransacaoeValeGas dllTransacaoeValeGas;

		// Delegate para a funcao [TransacaoConsultaeValeGas]
		private _TransacaoConsultaeValeGas dllTransacaoConsultaeValeGas;

		// Delegate para a funcao [TransacaoCancelamentoPadrao]
		private _TransacaoCancelamentoPadrao dllTransacaoCancelamentoPadrao;

		// Delegate para a funcao [ConfiguraModoTeleMarketing]
		private _ConfiguraModoTeleMarketing dllConfiguraModoTeleMarketing;

		// Delegate para a funcao [ConfirmaCartaoTeleMarketing]
		private _ConfirmaCartaoTeleMarketing dllConfirmaCartaoTeleMarketing;

		// Delegate para a funcao [DesfazCartaoTeleMarketing]
		private _DesfazCartaoTeleMarketing dllDesfazCartaoTeleMarketing;

		// Delegate para a funcao [TransacaoEstatistica]
		private _TransacaoEstatistica dllTransacaoEstatistica;

		// Delegate para a funcao [TransacaoInjecaoChaves]
		private _TransacaoInjecaoChaves dllTransacaoInjecaoChaves;

		// Delegate para a funcao [TransacaoTrocoSurpresa]
		private _TransacaoTrocoSurpresa dllTransacaoTrocoSurpresa;

		// Delegate para a funcao [IdentificacaoAutomacaoComercial]
		private _IdentificacaoAutomacaoComercial dllIdentificacaoAutomacaoComercial;

		// Delegate para a funcao [ConsultaTabelasValeGas]
		private _ConsultaTabelasValeGas dllConsultaTabelasValeGas;

		// Delegate para a funcao [DefineBandeiraTransacao]
		private _DefineBandeiraTransacao dllDefineBandeiraTransacao;

		// Delegate para a funcao [DefineRedeTransacao]
		private _DefineRedeTransacao dllDefineRedeTransacao;

		// Delegate para a funcao [TransacaoAbreLote]
		private _TransacaoAbreLote dllTransacaoAbreLote;

		// Delegate para a funcao [TransacaoFechaLote]
		private _TransacaoFechaLote dllTransacaoFechaLote;

		// Delegate para a funcao [ConfiguraEmpresaLojaPDV]
		private _ConfiguraEmpresaLojaPDV dllConfiguraEmpresaLojaPDV;

		// Delegate para a funcao [TransacaoResgatePremio]
		private _TransacaoResgatePremio dllTransacaoResgatePremio;

		// Delegate para a funcao [TransacaoVendaPOS]
		private _TransacaoVendaPOS dllTransacaoVendaPOS;

		// Delegate para a funcao [TransacaoEstornoVendaPOS]
		private _TransacaoEstornoVendaPOS dllTransacaoEstornoVendaPOS;

		// Delegate para a funcao [BuscaTabelaDTEF]
		private _BuscaTabelaDTEF dllBuscaTabelaDTEF;

		// Delegate para a funcao [TransacaoContratacao]
		private _TransacaoContratacao dllTransacaoContratacao;

		// Delegate para a funcao [TransacaoPrimeiraCompra]
		private _TransacaoPrimeiraCompra dllTransacaoPrimeiraCompra;

		// Delegate para a funcao [TransacaoCadastro]
		private _TransacaoCadastro dllTransacaoCadastro;

		// Delegate para a funcao [ProcuraPinPad]
		private _ProcuraPinPad dllProcuraPinPad;

		// Delegate para a funcao [TransacaoFuncoesAdministrativas]
		private _TransacaoFuncoesAdministrativas dllTransacaoFuncoesAdministrativas;

		// Delegate para a funcao [TransacaoQuitacaoCartaFrete]
		private _TransacaoQuitacaoCartaFrete dllTransacaoQuitacaoCartaFrete;

		// Delegate para a funcao [TransacaoQuitacaoCartaFreteCompleta]
		private _TransacaoQuitacaoCartaFreteCompleta dllTransacaoQuitacaoCartaFreteCompleta;

		// Delegate para a funcao [TransacaoCartaoCrediario]
		private _TransacaoCartaoCrediario dllTransacaoCartaoCrediario;

		// Delegate para a funcao [TransacaoSimulacaoCrediario]
		private _TransacaoSimulacaoCrediario dllTransacaoSimulacaoCrediario;

		// Delegate para a funcao [TransacaoPagamentoPrivateLabelCompleta]
		private _TransacaoPagamentoPrivateLabelCompleta dllTransacaoPagamentoPrivateLabelCompleta;

		// Delegate para a funcao [TransacaoCargaCartao]
		private _TransacaoCargaCartao dllTransacaoCargaCartao;

		// Delegate para a funcao [TransacaoRecargaCartao]
		private _TransacaoRecargaCartao dllTransacaoRecargaCartao;

		// Delegate para a funcao [CadastraPDVTelemarketing]
		private _CadastraPDVTelemarketing dllCadastraPDVTelemarketing;

		// Delegate para a funcao [TransacaoCartaoCrediarioCompleta]
		private _TransacaoCartaoCrediarioCompleta dllTransacaoCartaoCrediarioCompleta;

		// Delegate para a funcao [TransacaoConsultaPlanos]
		private _TransacaoConsultaPlanos dllTransacaoConsultaPlanos;

		// Delegate para a funcao [ConsultaCadastroPDV]
		private _ConsultaCadastroPDV dllConsultaCadastroPDV;

		// Delegate para a funcao [ConsultaCadastroPDVTelemarketing]
		private _ConsultaCadastroPDVTelemarketing dllConsultaCadastroPDVTelemarketing;

		// Delegate para a funcao [TransacaoSimulacaoSaque]
		private _TransacaoSimulacaoSaque dllTransacaoSimulacaoSaque;

		// Delegate para a funcao [TransacaoBloqueioCartao]
		private _TransacaoBloqueioCartao dllTransacaoBloqueioCartao;

		// Delegate para a funcao [TransacaoDesbloqueioCartao]
		private _TransacaoDesbloqueioCartao dllTransacaoDesbloqueioCartao;

		// Delegate para a funcao [TransacaoConsultaCadastroCPFCompleta]
		private _TransacaoConsultaCadastroCPFCompleta dllTransacaoConsultaCadastroCPFCompleta;

		// Delegate para a funcao [TransacaoDepositoCompleta]
		private _TransacaoDepositoCompleta dllTransacaoDepositoCompleta;

		// Delegate para a funcao [TransacaoSaqueDomesticoCompleta]
		private _TransacaoSaqueDomesticoCompleta dllTransacaoSaqueDomesticoCompleta;

		// Delegate para a funcao [TransacaoAlteraSenhaUsuarioDTEF]
		private _TransacaoAlteraSenhaUsuarioDTEF dllTransacaoAlteraSenhaUsuarioDTEF;

		// Delegate para a funcao [DefineParametroTransacao]
		private _DefineParametroTransacao dllDefineParametroTransacao;

		// Delegate para a funcao [RegPDVDisplayTerminal]
		private _RegPDVDisplayTerminal dllRegPDVDisplayTerminal;

		// Handle para a funcao [RegPDVDisplayTerminal]
		GCHandle gcHandleDisplayTerminal;

		// Delegate para a funcao [RegPDVDisplayErro]
		private _RegPDVDisplayErro dllRegPDVDisplayErro;

		// Handle para a funcao [RegPDVDisplayErro]
		GCHandle gcHandleDisplayErro;

		// Delegate para a funcao [RegPDVMensagem]
		private _RegPDVMensagem dllRegPDVMensagem;

		// Handle para a funcao [RegPDVMensagem]
		GCHandle gcHandleMensagem;

		// Delegate para a funcao [RegPDVBeep]
		private _RegPDVBeep dllRegPDVBeep;

		// Handle para a funcao [RegPDVBeep]
		GCHandle gcHandleBeep;

		// Delegate para a funcao [RegPDVSolicitaConfirmacao]
		private _RegPDVSolicitaConfirmacao dllRegPDVSolicitaConfirmacao;

		// Handle para a funcao [RegPDVSolicitaConfirmacao]
		GCHandle gcHandleSolicitaConfirmacao;

		// Delegate para a funcao [RegPDVEntraCartao]
		private _RegPDVEntraCartao dllRegPDVEntraCartao;

		// Handle para a funcao [RegPDVEntraCartao]
		GCHandle gcHandleEntraCartao;

		// Delegate para a funcao [RegPDVEntraDataValidade]
		private _RegPDVEntraDataValidade dllRegPDVEntraDataValidade;

		// Handle para a funcao [RegPDVEntraDataValidade]
		GCHandle gcHandleEntraDataValidade;

		// Delegate para a funcao [RegPDVEntraData]
		private _RegPDVEntraData dllRegPDVEntraData;

		// Handle para a funcao [RegPDVEntraData]
		GCHandle gcHandleEntraData;

		// Delegate para a funcao [RegPDVEntraCodigoSeguranca]
		private _RegPDVEntraCodigoSeguranca dllRegPDVEntraCodigoSeguranca;

		// Handle para a funcao [RegPDVEntraCodigoSeguranca]
		GCHandle gcHandleEntraCodigoSeguranca;

		// Delegate para a funcao [RegPDVSelecionaOpcao]
		private _RegPDVSelecionaOpcao dllRegPDVSelecionaOpcao;

		// Handle para a funcao [RegPDVSelecionaOpcao]
		GCHandle gcHandleSelecionaOpcao;

		// Delegate para a funcao [RegPDVEntraValor]
		private _RegPDVEntraValor dllRegPDVEntraValor;

		// Handle para a funcao [RegPDVEntraValor]
		GCHandle gcHandleEntraValor;

		// Delegate para a funcao [RegPDVEntraValorEspecial]
		private _RegPDVEntraValorEspecial dllRegPDVEntraValorEspecial;

		// Handle para a funcao [RegPDVEntraValorEspecial]
		GCHandle gcHandleEntraValorEspecial;

		// Delegate para a funcao [RegPDVEntraNumero]
		private _RegPDVEntraNumero dllRegPDVEntraNumero;

		// Handle para a funcao [RegPDVEntraNumero]
		GCHandle gcHandleEntraNumero;

		// Delegate para a funcao [RegPDVOperacaoCancelada]
		private _RegPDVOperacaoCancelada dllRegPDVOperacaoCancelada;

		// Handle para a funcao [RegPDVOperacaoCancelada]
		GCHandle gcHandleOperacaoCancelada;

		// Delegate para a funcao [RegPDVSetaOperacaoCancelada]
		private _RegPDVSetaOperacaoCancelada dllRegPDVSetaOperacaoCancelada;

		// Handle para a funcao [RegPDVSetaOperacaoCancelada]
		GCHandle gcHandleSetaOperacaoCancelada;

		// Delegate para a funcao [RegPDVProcessaMensagens]
		private _RegPDVProcessaMensagens dllRegPDVProcessaMensagens;

		// Handle para a funcao [RegPDVProcessaMensagens]
		GCHandle gcHandleProcessaMensagem;

		// Delegate para a funcao [RegPDVEntraString]
		private _RegPDVEntraString dllRegPDVEntraString;

		// Handle para a funcao [RegPDVEntraString]
		GCHandle gcHandleEntraString;

		// Delegate para a funcao [RegPDVConsultaAVS]
		private _RegPDVConsultaAVS dllRegPDVConsultaAVS;

		// Handle para a funcao [RegPDVConsultaAVS]
		GCHandle gcHandleConsultaAVS;

		// Delegate para a funcao [RegPDVMensagemAdicional]
		private _RegPDVMensagemAdicional dllRegPDVMensagemAdicional;

		// Handle para a funcao [RegPDVMensagemAdicional]
		GCHandle gcHandleMensagemAdicional;

		// Delegate para a funcao [RegPDVImagemAdicional]
		private _RegPDVImagemAdicional dllRegPDVImagemAdicional;

		// Handle para a funcao [RegPDVImagemAdicional]
		GCHandle gcHandleImagemAdicional;

		// Delegate para a funcao [RegPDVEntraCodigoBarras]
		private _RegPDVEntraCodigoBarras dllRegPDVEntraCodigoBarras;

		// Handle para a funcao [RegPDVEntraCodigoBarras]
		GCHandle gcHandleEntraCodigoBarras;

		// Delegate para a funcao [RegPDVEntraCodigoBarrasLido]
		private _RegPDVEntraCodigoBarrasLido dllRegPDVEntraCodigoBarrasLido;

		// Handle para a funcao [RegPDVEntraCodigoBarrasLido]
		GCHandle gcHandleEntraCodigoBarrasLido;

		// Delegate para a funcao [RegPDVMensagemAlerta]
		private _RegPDVMensagemAlerta dllRegPDVMensagemAlerta;

		// Handle para a funcao [RegPDVMensagemAlerta]
		GCHandle gcHandleMensagemAlerta;

		// Delegate para a funcao [RegPDVPreviewComprovante]
		private _RegPDVPreviewComprovante dllRegPDVPreviewComprovante;

		// Handle para a funcao [RegPDVPreviewComprovante]
		GCHandle gcHandlePreviewComprovante;

		// Delegate para a funcao [RegPDVSelecionaPlanos]
		private _RegPDVSelecionaPlanos dllRegPDVSelecionaPlanos;

		// Handle para a funcao [RegPDVSelecionaPlanos]
		GCHandle gcHandleSelecionaPlanos;

		// Delegate para a funcao [RegPDVSelecionaPlanosEx]
		private _RegPDVSelecionaPlanosEx dllRegPDVSelecionaPlanosEx;

		// Handle para a funcao [RegPDVSelecionaPlanosEx]
		GCHandle gcHandleSelecionaPlanosEx;

		// Delegate para a funcao [RegPDVDadosHistorico]
		private _RegPDVDadosHistorico dllRegPDVDadosHistorico;

		// Handle para a funcao [RegPDVDadosHistorico]
		GCHandle gcHandleDadosHistorico;

		// Caso true, nao carregara as telas da DLL, fazendo a customizacao pelo gerenciador sem telas
		private bool bSemTelas;

		// Caso true, nao carregara a DLL a cada funcao acessada
		private bool bManterDLLCarregada;

		// Nome da DLL interface
		private string sNomeDLL;

		// Objeto gerenciador sem telas
		private IGerenciadorSemTelas oGerenciadorSemTelas;

		/// <summary>
		/// Carrega o DLL em memoria.
		/// Essa função é disponibilizada pelo Windows para uso quando se chama funções
		/// num DLL já compilado
		/// </summary>
		[DllImport("kernel32", EntryPoint = "LoadLibrary")]
		public static extern IntPtr LoadLibrary(string pFilename);

		/// <summary>
		/// Libera o dll da memoria.
		/// Essa função é disponibilizada pelo Windows para uso quando se chama funções
		/// num DLL já compilado
		/// </summary>
		[DllImport("kernel32", EntryPoint = "FreeLibrary")]
		public static extern IntPtr FreeLibrary(IntPtr pDll);

		/// <summary>
		/// Busca o ponteiro da função que irá ser chamada no DLL
		/// Essa função é disponibilizada pelo Windows para uso quando se chama funções
		/// num DLL já compilado
		/// </summary>
		[DllImport("kernel32", EntryPoint = "GetProcAddress")]
		public static extern IntPtr GetProcAddress(IntPtr pDll, string pFunction);

		/// <summary>
		/// Construtor da classe IntegracaoLinxDTEF
		/// Essa classe acessa as funções da DLL em C DPOSDRV.DLL
		/// </summary>
		public IntegracaoLinxDTEF()
		{
			// Zero means no library instance is held. LoadLibrary also returns zero when loading
			// fails, so a zero handle looks the same as a failed load.
			this.dllHandle = IntPtr.Zero;
			// With the default of false, the library shows its own screens, as the field's comment
			// describes, so no screenless manager has to be assigned for that mode.
			bSemTelas = false;
			// With the default of false, the library is not kept resident, as the field's comment
			// describes, so each accessed function pays the cost of loading it again.
			bManterDLLCarregada = false;
			// This is a bare file name with no path. When it is passed to LoadLibrary, Windows
			// resolves it through its normal DLL search order (application folder, system folders,
			// PATH), so whichever copy is found first is the one loaded.
			sNomeDLL = "DPOSDRV.DLL";
		}

		/// <summary>
		/// Libera os handles dos CallBack* alocados para uso nativo pelo C.
		/// </summary>
		~IntegracaoLinxDTEF()
		{
			// Each GCHandle field is a struct that stays in its default, unallocated state until
			// its callback is registered, so IsAllocated is checked before every Free. Calling
			// Free on a handle that was never allocated throws InvalidOperationException, and an
			// unhandled exception on the finalizer thread ends the process. This means none of
			// these checks can be dropped, and the finalizer works no matter which subset of
			// callbacks was registered.
			if (gcHandleDisplayTerminal.IsAllocated)
			{
				// Freeing releases only the handle-table entry that kept the callback delegate
				// reachable. After this, the delegate may be collected, so any function pointer to
				// it still held by the native library is no longer valid.
				gcHandleDisplayTerminal.Free();
			}
			// The blocks are independent of each other and their order does not matter. A new
			// callback handle added to the class needs its own guarded Free here, or its
			// handle-table entry stays allocated for the life of the process.
			if (gcHandleDisplayErro.IsAllocated)
			{
				gcHandleDisplayErro.Free();
			}
			if (gcHandleMensagem.IsAllocated)
			{
				gcHandleMensagem.Free();
			}
			if (gcHandleBeep.IsAllocated)
			{
				gcHandleBeep.Free();
			}
			if (gcHandleSolicitaConfirmacao.IsAllocated)
			{
				gcHandleSolicitaConfirmacao.Free();
			}
			if (gcHandleEntraCartao.IsAllocated)
			{
				gcHandleEntraCartao.Free();
			}
			if (gcHandleEntraDataValidade.IsAllocated)
			{
				gcHandleEntraDataValidade.Free();
			}
			if (gcHandleEntraData.IsAllocated)
			{
				gcHandleEntraData.Free();
			}
			if (gcHandleEntraCodigoSeguranca.IsAllocated)
			{
				gcHandleEntraCodigoSeguranca.Free();
			}
			if (gcHandleSelecionaOpcao.IsAllocated)
			{
				gcHandleSelecionaOpcao.Free();
			}
			if (gcHandleEntraValor.IsAllocated)
			{
				gcHandleEntraValor.Free();
			}
			if (gcHandleEntraValorEspecial.IsAllocated)
			{
				gcHandleEntraValorEspecial.Free();
			}
			if (gcHandleEntraNumero.IsAllocated)
			{
				gcHandleEntraNumero.Free();
			}
			if (gcHandleOperacaoCancelada.IsAllocated)
			{
				gcHandleOperacaoCancelada.Free();
			}
			if (gcHandleSetaOperacaoCancelada.IsAllocated)
			{
				gcHandleSetaOperacaoCancelada.Free();
			}
			if (gcHandleProcessaMensagem.IsAllocated)
			{
				gcHandleProcessaMensagem.Free();
			}
			if (gcHandleEntraString.IsAllocated)
			{
				gcHandleEntraString.Free();
			}
			if (gcHandleConsultaAVS.IsAllocated)
			{
				gcHandleConsultaAVS.Free();
			}
			if (gcHandleMensagemAdicional.IsAllocated)
			{
				gcHandleMensagemAdicional.Free();
			}
			if (gcHandleImagemAdicional.IsAllocated)
			{
				gcHandleImagemAdicional.Free();
			}
			if (gcHandleEntraCodigoBarras.IsAllocated)
			{
				gcHandleEntraCodigoBarras.Free();
			}
			if (gcHandleEntraCodigoBarrasLido.IsAllocated)
			{
				gcHandleEntraCodigoBarrasLido.Free();
			}
			if (gcHandleMensagemAlerta.IsAllocated)
			{
				gcHandleMensagemAlerta.Free();
			}
			if (gcHandlePreviewComprovante.IsAllocated)
			{
				gcHandlePreviewComprovante.Free();
			}
			if (gcHandleSelecionaPlanos.IsAllocated)
			{
				gcHandleSelecionaPlanos.Free();
			}
			if (gcHandleSelecionaPlanosEx.IsAllocated)
			{
				gcHandleSelecionaPlanosEx.Free();
			}
			if (gcHandleDadosHistorico.IsAllocated)
			{
				gcHandleDadosHistorico.Free();
			}
		}

		/// <summary>
		/// The text arrives in a StringBuilder that the marshaler fills from the native buffer only
		/// for the duration of this call. Nothing written to it here is read back by this method.
		/// </summary>
		private void CallBackPDVDisplayTerminal(StringBuilder mensagem)
		{
			// This runs when the native library calls back, so oGerenciadorSemTelas must already
			// be assigned; there is no null check here. Any exception raised by the manager has to
			// unwind through the native caller. ToString copies the marshaled buffer into a new
			// string, so the manager can keep the text after the callback returns.
			oGerenciadorSemTelas.DisplayTerminal(mensagem.ToString());
		}

		public void CallBackPDVDisplayErro(StringBuilder mensagem)
		{
			// This callback has the same preconditions as the terminal display: the manager must
			// be set before the library reports an error, and it receives a copy of the message
			// text.
			oGerenciadorSemTelas.DisplayErro(mensagem.ToString());
		}

		private void CallBackPDVMensagem(StringBuilder mensagem)
		{
			// The manager receives a copy of the message, not the marshaled buffer, so later
			// changes to the buffer by the library do not affect what was passed on.
			oGerenciadorSemTelas.Mensagem(mensagem.ToString());
		}

		private void CallBackPDVBeep()
		{
			// This callback carries no data and forwards the request directly. It still needs the
			// manager to be assigned, like every other callback here.
			oGerenciadorSemTelas.Beep();
		}

		/// <summary>
		/// The native call that raised this prompt waits until the manager returns. A manager that
		/// shows a modal question holds up the library until the operator answers.
		/// </summary>
		private Int32 CallBackPDVSolicitaConfirmacao(StringBuilder mensagem)
		{
			// The manager's Int32 result goes back to the native caller unchanged, with no mapping
			// or validation. The manager must therefore return only values the library accepts for
			// this confirmation.
			return oGerenciadorSemTelas.SolicitaConfirmacao(mensagem.ToString());
		}
	}
}
