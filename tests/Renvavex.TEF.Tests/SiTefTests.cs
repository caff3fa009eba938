using Renvavex.Domain.Constant;
using Renvavex.TEF.SoftwareExpress;
using System;
using System.Collections.Generic;
using Xunit;

namespace Renvavex.TEF.Tests
{
	/// <summary>IntegracaoSoftwareExpress as PaymentService drives it, over the CliSiTef stand-in (SiTef server on this machine).</summary>
	public class SiTefTests
	{
		readonly List<string> mensagens = new List<string>();
		readonly List<SitefAPIInputEventArgs> leituras = new List<SitefAPIInputEventArgs>();
		static readonly DateTime Data = new DateTime(2024, 5, 10, 14, 30, 0);

		// configured as PaymentService.ConfigIntegration does, with handlers taking (object, EventArgs) that type `resposta`
		IntegracaoSoftwareExpress Nova(string resposta)
		{
			var tef = new IntegracaoSoftwareExpress();
			// Configura must succeed. Configurado is static, so it stays set for every later
			// instance.
			Assert.True(tef.Configura("127.0.0.1", "RENVAVEX0001", "AB000123", "00000000000000"));
			Assert.True(IntegracaoSoftwareExpress.Configurado);
			tef.NotificationReceived += (object sender, EventArgs e) => mensagens.Add(((SitefAPIEventArgs)e).Mensagem);
			tef.InputReceived += (object sender, EventArgs e) =>
			{
				var leitura = (SitefAPIInputEventArgs)e;
				leituras.Add(leitura);
				// A null answer is how a test makes the customer give up at the prompt.
				leitura.Resultado = resposta;
			};
			return tef;
		}

		[Fact]
		public void Venda_aprovada_guarda_o_que_o_SiTef_devolveu_e_ConfirmarVenda_a_confirma()
		{
			var tef = Nova("1234");

			Assert.Equal(0, tef.Venda(TransactionTypeEnum.Credito, 12.34, "4711", Data, "AB000123"));

			Assert.Single(mensagens);
			var senha = Assert.Single(leituras);
			// The one read is the PIN, asked with 4 to 8 digits.
			Assert.Equal((4, 8), (senha.Minimo, senha.Maximo));
			// Masked card: twelve asterisks, then the last four digits, which FinalCartao holds.
			Assert.Matches(@"^\*{12}\d{4}$", tef.CartaoCompleto);
			Assert.Equal(tef.CartaoCompleto.Substring(12), tef.FinalCartao);
			Assert.Contains(tef.Bandeira, new[] { CardBrandEnum.Visa, CardBrandEnum.Mastercard, CardBrandEnum.AmericanExpress, CardBrandEnum.Jcb });
			Assert.Matches(@"^\d{6}$", tef.NSUFinanceira);
			Assert.Matches(@"^\d{6}$", tef.CodigoAutorizacao);
			Assert.Matches(@"^\d{15}$", tef.CodigoEstabelecimento);
			Assert.Contains("VALOR R$ 12,34", tef.ComprovanteCliente);
			Assert.Contains($"{tef.FinalCartao}\nNSU {tef.NSUFinanceira} AUT {tef.CodigoAutorizacao}", tef.ComprovanteCliente);
			Assert.Equal(TransactionTypeEnum.Credito, tef.TipoTransacao);

			// confirmed, the sale is not undone when the next one starts (as an unconfirmed one would be, with a message)
			tef.ConfirmarVenda("4711", Data);
			// Cleared so the count below covers only the second sale.
			mensagens.Clear();
			var seguinte = Nova("4321");
			Assert.Equal(0, seguinte.Venda(TransactionTypeEnum.Debito, 5, "4712", Data, "AB000123"));
			seguinte.ConfirmarVenda("4712", Data);
			// One message only: the first sale, confirmed, was not undone when the second began.
			Assert.Single(mensagens);
			Assert.Contains(seguinte.Bandeira, new[] { CardBrandEnum.Maestro, CardBrandEnum.VisaElectron });
		}

		[Fact]
		public void CancelarVenda_responde_valor_e_data_sem_perguntar_ao_handler()
		{
			var tef = Nova("1234");
			tef.ValorACancelar = 1.11;
			// CancelarVenda takes the value and date from these properties instead of asking
			// through InputReceived.
			tef.DataTransacao = DateTime.Parse("2024-05-10 14:30:00");

			Assert.Equal(0, tef.CancelarVenda(TransactionTypeEnum.Credito, 1.11, "4711", tef.DataTransacao, "AB000123"));
			Assert.Empty(leituras);
		}

		[Fact]
		public void Cliente_que_desiste_da_senha_faz_a_venda_falhar_sem_resultado()
		{
			var tef = Nova(null);

			var retorno = tef.Venda(TransactionTypeEnum.Debito, 10, "4713", Data, "AB000123");

			Assert.True(retorno < 0 && retorno != -5, retorno.ToString());
			Assert.Single(leituras);
			// A failed sale leaves the card, NSU and receipt unset.
			Assert.Null(tef.CartaoCompleto);
			Assert.Null(tef.NSUFinanceira);
			Assert.Null(tef.ComprovanteCliente);
		}
	}
}
