using System;
using System.Collections.Generic;
using Renvavex.TEF.Linx;
using Xunit;

namespace Renvavex.TEF.Tests
{
	/// <summary>IntegracaoLinxDTEF against the DPOSDRV stand-in, which it loads through the kernel32 stand-in.</summary>
	public class LinxDTEFTests
	{
		// The stand-in's log of the last transaction: what it was given and what it answered, as the DLL sees it.
		static string LogUltimaTransacao(IntegracaoLinxDTEF tef)
		{
			string log = "";
			tef.ObtemLogUltimaTransacao(ref log);
			// The log comes back padded with NUL characters. Only the text before the first one is
			// kept.
			return log.Split('\0')[0];
		}

		[Fact]
		public void CreditSaleReturnsTheControlNumberTheDllGave()
		{
			var tef = new IntegracaoLinxDTEF();

			Assert.Equal(0, tef.TransacaoCartaoCredito(12.34m, 42, out int controle));

			// In these tests the control number is the coupon's last three digits followed by the
			// last three digits of the value in cents. Coupon 42 and 1234 cents give 042234.
			Assert.Equal(42234, controle);
			// The value goes in cents padded to 12 digits (12.34 → 000000001234) and the coupon
			// padded to 6.
			Assert.Equal("TransacaoCartaoCredito valor=000000001234 cupom=000042 controle=042234", LogUltimaTransacao(tef));
		}

		[Fact]
		public void ConfirmUndoAndFinaliseReachTheDllWithTheControlNumber()
		{
			var tef = new IntegracaoLinxDTEF();
			tef.TransacaoCartaoCredito(12.34m, 42, out int controle);

			Assert.Equal(0, tef.ConfirmaCartaoCredito(controle));
			Assert.Equal(0, tef.FinalizaTransacao());
			// Later calls are appended to the same log, so only its end is checked.
			Assert.EndsWith(" ConfirmaCartaoCredito controle=042234 FinalizaTransacao", LogUltimaTransacao(tef));

			tef.TransacaoCartaoDebito(5m, 7, out controle);
			Assert.Equal(0, tef.DesfazCartao(controle));
			// Coupon 7 and 5.00 (500 cents) give 007500.
			Assert.EndsWith(" DesfazCartao controle=007500", LogUltimaTransacao(tef));
		}

		[Fact]
		public void InstalmentSaleHandsBackTheControlNumberThatConfirmsIt()
		{
			var tef = new IntegracaoLinxDTEF();

			// Coupon 8 and 99.90 (9990 cents) give 008990. The same number must then confirm the
			// sale.
			Assert.Equal(0, tef.TransacaoCartaoParceleMaisCompleta(99.9m, 8, out int controle, 1, 3, 33.3m, 10, false));
			Assert.Equal(8990, controle);
			Assert.Equal(0, tef.ConfirmaCartao(controle));

			Assert.Equal("TransacaoCartaoParceleMaisCompleta valor=000000009990 cupom=000008 controle=008990 ConfirmaCartao controle=008990", LogUltimaTransacao(tef));
		}

		[Fact]
		public void SpecialTransactionHandsTheCallersDataAndAnswersTheDllsDataForItsCode()
		{
			var tef = new IntegracaoLinxDTEF();
			string dados = "CPF=12345678909";

			Assert.Equal(0, tef.TransacaoEspecial(27, ref dados));

			// dados comes back as the DLL's answer, padded, so it is trimmed.
			Assert.Equal("TRANSACAO ESPECIAL 27", dados.Trim());
			Assert.Equal("TransacaoEspecial codigo=27 dados=CPF=12345678909", LogUltimaTransacao(tef));
		}

		[Fact]
		public void TextFieldsReachTheDllAtTheirFixedWidths()
		{
			var tef = new IntegracaoLinxDTEF();

			tef.IdentificacaoAutomacaoComercial("Totem", "1.0", "");
			// Each text field is passed at a fixed width whatever its length: "Totem" still takes
			// 20.
			Assert.Equal("IdentificacaoAutomacaoComercial larguras=20,20,256", LogUltimaTransacao(tef));
			tef.ConsultaTransacao(1, 2, 3, "NSU", out _, out _);
			Assert.Equal("ConsultaTransacao larguras=102", LogUltimaTransacao(tef));
			tef.TransacaoFuncoesAdministrativas(0m, 1, out _, "");
			Assert.EndsWith(" larguras=128", LogUltimaTransacao(tef));
			tef.TransacaoRecargaCelular(11, "9999", out _);
			Assert.EndsWith(" larguras=9", LogUltimaTransacao(tef));
			// Twelve text fields, each at its own width.
			tef.TransacaoVendaPOS("123", "S1", "F", "", true, "", 1m, "", "", 0m, "", "", out _);
			Assert.EndsWith(" larguras=14,11,5,14,1,6,12,10,5,12,4,250", LogUltimaTransacao(tef));
			tef.TransacaoEstornoVendaPOS("123", "S1", "F", "", DateTime.Today, 1, "A1", 0m, out _);
			Assert.EndsWith(" larguras=14,11,5,14,8,6,8,12", LogUltimaTransacao(tef));
			tef.TransacaoRecargaCartao(12.34m, "42", out _);
			// The coupon given as the string "42" is padded like the numeric one.
			Assert.Equal("TransacaoRecargaCartao valor=000000001234 cupom=000042 controle=042234", LogUltimaTransacao(tef));
		}

		[Fact]
		public void VersionAndPlanListComeBackWhole()
		{
			var tef = new IntegracaoLinxDTEF();

			tef.VersaoDPOS(out string versao);
			Assert.Equal("DPOSDRV stand-in 1.0.0.0", versao);
			Assert.Equal(0, tef.TransacaoConsultaPlanos(12.34m, out _, "", out string planos));
			// Each plan is its number and an instalment in cents: 1234 / 2 = 617, and 1234 / 3 =
			// 411.33, which becomes 411.
			Assert.Equal("01:000000001234 02:000000000617 03:000000000411", planos);
		}

		[Fact]
		public void WithoutScreensTheDllMessageReachesDisplayTerminal()
		{
			var telas = new Telas();
			var tef = new IntegracaoLinxDTEF();
			// With a screen manager set, the DLL's messages go to it. Telas keeps only what
			// reaches the terminal display.
			tef.setGerenciadorSemTelas(telas);

			Assert.Equal(0, tef.TransacaoCartaoCredito(12.34m, 42, out int controle));

			Assert.Equal(42234, controle);
			// The amount reaches the display with a decimal comma.
			Assert.Equal(new[] { "VALOR 12,34" }, telas.Terminal);
		}

		[Fact]
		public void MissingDllReturnsLoadError()
		{
			var tef = new IntegracaoLinxDTEF();
			tef.setNomeDLL("NAOEXISTE.DLL");

			// When the DLL cannot be loaded, the load error comes back and the control number
			// stays 0.
			Assert.Equal((int)eErros.ERRO__AO__CARREGAR__A__DLL, tef.TransacaoCartaoCredito(12.34m, 42, out int controle));
			Assert.Equal(0, controle);
		}

		// What a caller hands in to show the DLL's screens; here it only keeps what reaches the terminal display.
		class Telas : IGerenciadorSemTelas
		{
			public readonly List<string> Terminal = new List<string>();

			public void DisplayTerminal(string mensagem) => Terminal.Add(mensagem);
			public void DisplayErro(string mensagem) { }
			public void Mensagem(string mensagem) { }
			public void Beep() { }
			public int SolicitaConfirmacao(string mensagem) => 0;
			public int EntraCartao(string label, ref string cartao) => 0;
			public int EntraDataValidade(string label, ref string dataValidade) => 0;
			public int EntraCodigoSeguranca(string label, ref string codigoSeguranca, int tamanhoMax) => 0;
			public int SelecionaOpcao(string label, string opcoes, ref int opcaoSelecionada) => 0;
			public int EntraValor(string label, ref decimal valor, decimal valorMinimo, decimal valorMaximo) => 0;
			public int EntraValorEspecial(string label, ref decimal valor, decimal valorMinimo, decimal valorMaximo, int quantidadeDecimais) => 0;
			public int EntraNumero(string label, ref string numero, int numeroMinimo, int numeroMaximo, int minimoDigitos, int maximoDigitos, int digitosExatos) => 0;
			public int OperacaoCancelada() => 0;
			public void SetaOperacaoCancelada(bool cancelada) { }
			public void ProcessaMensagens() { }
			public int EntraString(string label, ref string valor, string tamanhoMaximo) => 0;
			public int ConsultaAVS(ref string endereco, ref string numero, ref string apto, ref string bloco, ref string cep, ref string bairro, ref string cpf) => 0;
			public int MensagemAdicional(string mensagemAdicional) => 0;
			public int ImagemAdicional(int indiceImagem) => 0;
			public int EntraCodigoBarras(string label, ref string campo) => 0;
			public void MensagemAlerta(string mensagem) { }
			public void PreviewComprovante(string comprovante) { }
			public int SelecionaPlanos(int codigoRede, int codigoTransacao, int tipoFinanciamento, int maximoParcelas, decimal valorMinimoParcela, int maxDiasPreDatado,
				ref int numeroParcelas, ref decimal valorTransacao, ref decimal valorParcela, ref decimal valorEntrada, ref string data) => 0;
			public int SelecionaPlanosEx(string solicitacao, ref string retorno) => 0;
			public void DadosHistorico(string parte1, int tamParte1, string parte2, int tamParte2) { }
		}
	}
}
