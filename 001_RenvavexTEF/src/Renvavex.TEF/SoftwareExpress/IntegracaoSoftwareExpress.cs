/*
 * Runs card sales and cancellations through CliSiTef's interactive API and keeps what it reports
 * about the last transaction. Venda and CancelarVenda both go through Executa. Executa starts the
 * function, then answers each ContinuaFuncaoSiTefInterativo call through one shared buffer. Fields
 * CliSiTef delivers land in the public properties through GuardaCampo, fields it asks for come
 * from Le and InputReceived, and anything else goes out on NotificationReceived. Venda leaves
 * finalizing to the caller through ConfirmarVenda, while CancelarVenda calls it itself.
 */
using Renvavex.Domain.Constant;
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace Renvavex.TEF.SoftwareExpress
{
    /// <summary>
    /// Pagamentos com cartão pelo CliSiTef da Software Express, pela sua API interativa: ConfiguraIntSiTefInterativoEx uma vez,
    /// depois, para cada função, IniciaFuncaoSiTefInterativo e ContinuaFuncaoSiTefInterativo enquanto esta responder 10000,
    /// e FinalizaFuncaoSiTefInterativo para confirmar.
    /// </summary>
    public class IntegracaoSoftwareExpress
    {
        private const string CliSiTef = "CliSiTef32I.dll";
        /// <summary>
        /// Return code that keeps the exchange going; any other value ends Executa's loop and
        /// becomes its result.
        /// </summary>
        private const int Continuar = 10000;
        private const int FuncaoCancelamento = 200;

        // Códigos TipoCampo dos campos entregues (comando 0) ou lidos
        private const int ComprovanteViaCliente = 121;
        private const int TipoCartao = 132;
        private const int NsuHost = 134;
        private const int Autorizacao = 135;
        private const int Estabelecimento = 157;
        private const int NumeroCartao = 2021;
        private const int ValorCancelamento = 146;
        private const int DataCancelamento = 515;

        /// <summary>
        /// Messages are read from the buffer, and replies written into it, byte for byte in
        /// ISO-8859-1.
        /// </summary>
        private static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");
        /// <summary>
        /// Amounts use the pt-BR decimal comma, so 12.5 is sent as "12,50".
        /// </summary>
        private static readonly CultureInfo Brasil = new CultureInfo("pt-BR");

        [DllImport(CliSiTef)]
        private static extern int ConfiguraIntSiTefInterativoEx(string ipSiTef, string idLoja, string idTerminal, string reservado, string parametrosAdicionais);

        [DllImport(CliSiTef)]
        private static extern int IniciaFuncaoSiTefInterativo(int funcao, string valor, string cupomFiscal, string dataFiscal, string horaFiscal, string operador, string paramAdic);

        // TipoCampo é um long * de 32 bits (Windows)
        [DllImport(CliSiTef)]
        private static extern int ContinuaFuncaoSiTefInterativo(ref int comando, ref int tipoCampo, ref short tamMinimo, ref short tamMaximo, byte[] buffer, int tamBuffer, int continua);

        [DllImport(CliSiTef)]
        private static extern void FinalizaFuncaoSiTefInterativo(short confirma, string cupomFiscal, string dataFiscal, string horaFiscal, string paramAdic);

        public event EventHandler NotificationReceived;
        public event EventHandler InputReceived;

        /// <summary>
        /// Static, so it is shared by every instance and reflects the last Configura call made by
        /// any of them.
        /// </summary>
        public static bool Configurado { get; private set; }

        /// <summary>
        /// These answer CliSiTef's questions about the amount and date of the sale being cancelled,
        /// without asking the user; set them before calling CancelarVenda.
        /// </summary>
        public double ValorACancelar { get; set; }
        public DateTime DataTransacao { get; set; }

        /// <summary>
        /// Each of these is set only when CliSiTef delivers its field, and nothing clears them, so
        /// a field missing from one transaction keeps an earlier value.
        /// </summary>
        public string CartaoCompleto { get; private set; }
        public string FinalCartao { get; private set; }
        public string NSUFinanceira { get; private set; }
        public string CodigoAutorizacao { get; private set; }
        public string CodigoEstabelecimento { get; private set; }
        public string ComprovanteCliente { get; private set; }
        public CardBrandEnum Bandeira { get; private set; }
        public TransactionTypeEnum TipoTransacao { get; private set; }

        public bool Configura(string endereco, string codigoLoja, string userAgent, string cnpj)
        {
            // The CNPJ goes inside "[ParmsClient=1=...]"; only a return of 0 counts as configured.
            Configurado = ConfiguraIntSiTefInterativoEx(endereco, codigoLoja, userAgent, "0", "[ParmsClient=1=" + cnpj + "]") == 0;
            return Configurado;
        }

        public int Venda(TransactionTypeEnum tipo, double valor, string cupom, DateTime data, string operador)
        {
            TipoTransacao = tipo;
            return Executa((int)tipo, valor, cupom, data, operador);
        }

        public void ConfirmarVenda(string cupom, DateTime data)
        {
            // Passes 1 for confirma, with the cupom and the same yyyyMMdd and HHmmss formats that
            // Executa used.
            FinalizaFuncaoSiTefInterativo(1, cupom, data.ToString("yyyyMMdd"), data.ToString("HHmmss"), "");
        }

        /// <summary>Cancela uma venda, respondendo o valor e a data que o CliSiTef pede com ValorACancelar e DataTransacao, e confirma o cancelamento.</summary>
        public int CancelarVenda(TransactionTypeEnum tipo, double valor, string cupom, DateTime data, string operador)
        {
            TipoTransacao = tipo;
            var retorno = Executa(FuncaoCancelamento, valor, cupom, data, operador);
            // Only a cancellation that ends with 0 is confirmed; any other code is returned
            // unconfirmed.
            if (retorno == 0)
                ConfirmarVenda(cupom, data);
            return retorno;
        }

        private int Executa(int funcao, double valor, string cupom, DateTime data, string operador)
        {
            var retorno = IniciaFuncaoSiTefInterativo(funcao, valor.ToString("F2", Brasil), cupom, data.ToString("yyyyMMdd"), data.ToString("HHmmss"), operador, "");

            // One 20000-byte buffer carries each message in and carries the reply out on the next
            // ContinuaFuncao call; the first call sends it empty.
            var buffer = new byte[20000];
            int comando = 0, tipoCampo = 0, continua = 0;
            short minimo = 0, maximo = 0;

            while (retorno == Continuar)
            {
                retorno = ContinuaFuncaoSiTefInterativo(ref comando, ref tipoCampo, ref minimo, ref maximo, buffer, buffer.Length, continua);
                if (retorno != Continuar)
                    break;

                // The message ends at the first zero byte; if there is none, the whole buffer is
                // read.
                var fim = Array.IndexOf(buffer, (byte)0);
                var mensagem = Latin1.GetString(buffer, 0, fim < 0 ? buffer.Length : fim);
                string resposta = "";
                // Each pass starts from an empty reply and continua 0, so a give-up answer is sent
                // on one call only.
                continua = 0;

                switch (comando)
                {
                    // Command 0 delivers a result field, which GuardaCampo stores according to
                    // tipoCampo; nothing is answered.
                    case 0:
                        GuardaCampo(tipoCampo, mensagem);
                        break;
                    case 23: // pergunta se deve interromper: não
                        break;
                    case 20: // as leituras: sim/não, menu, campo, cheque, valor, código de barras, campo mascarado, menu
                    case 21:
                    case 29:
                    case 30:
                    case 31:
                    case 34:
                    case 35:
                    case 41:
                    case 42:
                        // A null from Le means the read was abandoned; the next call then sends
                        // continua -1 with an empty reply.
                        resposta = Le(tipoCampo, mensagem, minimo, maximo);
                        if (resposta == null)
                            continua = -1;
                        break;
                    // Every other command, including codes not listed here, is only shown;
                    // handlers must cast the args to SitefAPIEventArgs.
                    default: // mensagens a mostrar ou apagar
                        NotificationReceived?.Invoke(this, new SitefAPIEventArgs(comando, mensagem));
                        break;
                }

                // The buffer is cleared first and at most its length minus one byte is copied, so
                // the reply always ends in a zero byte: "12,50" is five bytes and a zero.
                var bytes = Latin1.GetBytes(resposta ?? "");
                Array.Clear(buffer, 0, buffer.Length);
                Array.Copy(bytes, buffer, Math.Min(bytes.Length, buffer.Length - 1));
            }

            return retorno;
        }

        private string Le(int tipoCampo, string mensagem, int minimo, int maximo)
        {
            // The cancelled sale's amount and date are answered from the properties without
            // raising InputReceived; the date is ddMMyyyy, unlike the fiscal date.
            if (tipoCampo == ValorCancelamento)
                return ValorACancelar.ToString("F2", Brasil);
            if (tipoCampo == DataCancelamento)
                return DataTransacao.ToString("ddMMyyyy");

            // Handlers fill Resultado synchronously; if there is no handler, or Resultado stays
            // null, the read gives up.
            var leitura = new SitefAPIInputEventArgs(mensagem, minimo, maximo);
            InputReceived?.Invoke(this, leitura);
            return leitura.Resultado;
        }

        private void GuardaCampo(int tipoCampo, string valor)
        {
            switch (tipoCampo)
            {
                case ComprovanteViaCliente:
                    ComprovanteCliente = valor;
                    break;
                case TipoCartao:
                    // A non-numeric code becomes Outros; a number is cast as it stands, even one
                    // the enum does not name.
                    Bandeira = int.TryParse(valor, out var codigo) ? (CardBrandEnum)codigo : CardBrandEnum.Outros;
                    break;
                case NsuHost:
                    NSUFinanceira = valor;
                    break;
                case Autorizacao:
                    CodigoAutorizacao = valor;
                    break;
                case Estabelecimento:
                    CodigoEstabelecimento = valor;
                    break;
                case NumeroCartao:
                    CartaoCompleto = valor;
                    // "4111111111111111" gives "1111"; a value of four characters or fewer is kept
                    // whole.
                    FinalCartao = valor.Length > 4 ? valor.Substring(valor.Length - 4) : valor;
                    break;
            }
        }
    }
}
