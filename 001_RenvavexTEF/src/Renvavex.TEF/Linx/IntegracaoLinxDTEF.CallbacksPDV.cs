/*
 * Connects a native library's callbacks, whose C signatures appear above each method, to the
 * IGerenciadorSemTelas implementation held in oGerenciadorSemTelas. Each callback works in four
 * steps. It turns the incoming label StringBuilders and native char buffers into .NET strings,
 * ints or decimals. It calls the matching manager method. When that method returns 0, it writes
 * the results back as NUL-terminated ASCII with Marshal.Copy; any other return leaves native
 * memory untouched. Money fields travel as digit strings in hundredths, or in a scale taken from
 * parametros for the special value, so reads divide and writes reformat. Every callback
 * dereferences the manager, so setGerenciadorSemTelas must run before the native side calls any of
 * them.
 */
using System;
using System.Text;
using static Renvavex.TEF.Linx.Conversor;
using System.Runtime.InteropServices;

namespace Renvavex.TEF.Linx
{
    public partial class IntegracaoLinxDTEF
    {
        
        public Boolean getSemTelas() { return bSemTelas; }
        public void setSemTelas(Boolean bSemTelas) { this.bSemTelas = bSemTelas; }

        public Boolean getManterDLLCarregada() { return bManterDLLCarregada; }
        public void setManterDLLCarregada(Boolean bManterDLLCarregada) { this.bManterDLLCarregada = bManterDLLCarregada; }

        public string getNomeDLL() { return sNomeDLL; }
        public void setNomeDLL(String sNomeDLL) { this.sNomeDLL = sNomeDLL; }

        #region Callbacks PDV
        //int CallBackPDVEntraCartao( const char *label, char *cartao );
        private int CallBackPDVEntraCartao(System.Text.StringBuilder label, IntPtr cartao)
        {
            int iRetorno = 0;

            string sLabel = label.ToString();
            string sCartao = "";

            // sCartao starts empty, so the card number comes only from the manager. On 0 it is
            // written with a trailing NUL, so the native buffer needs room for its length plus one
            // byte.
            iRetorno = oGerenciadorSemTelas.EntraCartao(sLabel, ref sCartao);

            if(iRetorno == 0)
            {
                byte[] arrByteCartao = Encoding.ASCII.GetBytes(sCartao + '\0');

                Marshal.Copy(arrByteCartao, 0, cartao, arrByteCartao.Length);
            }
            
            return iRetorno;
        }

        //int CallBackPDVEntraDataValidade( const char *label, char *dataValidade )
        private int CallBackEntraDataValidade(System.Text.StringBuilder label, IntPtr dataValidade)
        {
            int iRetorno = 0;

            string sLabel = label.ToString();

            // Exactly 5 bytes are read and all of them are decoded, including the terminator and
            // anything after it. The result is the starting value offered to the manager.
            byte[] arrByte = new byte[5];
            Marshal.Copy(dataValidade, arrByte, 0, arrByte.Length);

            string sDataValidade = Encoding.ASCII.GetString(arrByte);

            iRetorno = oGerenciadorSemTelas.EntraDataValidade(sLabel, ref sDataValidade);

            // On success the new text plus NUL is written back, so a 4-character result fills all
            // 5 bytes.
            if (iRetorno == 0)
            {
                arrByte = Encoding.ASCII.GetBytes(sDataValidade + '\0');
                Marshal.Copy(arrByte, 0, dataValidade, arrByte.Length);
            }

            return iRetorno;
        }

        //int CallBackPDVEntraData( const char *label, char *dataValidade )
        private int CallBackEntraData(System.Text.StringBuilder label, IntPtr dataValidade)
        {
            int iRetorno = 0;

            string sLabel = label.ToString();

            // Same flow as CallBackEntraDataValidade with a 9-byte read. It forwards to the
            // manager's EntraDataValidade as well.
            byte[] arrByte = new byte[9];
            Marshal.Copy(dataValidade, arrByte, 0, arrByte.Length);

            string sDataValidade = Encoding.ASCII.GetString(arrByte);

            iRetorno = oGerenciadorSemTelas.EntraDataValidade(sLabel, ref sDataValidade);

            if (iRetorno == 0)
            {
                arrByte = Encoding.ASCII.GetBytes(sDataValidade + '\0');
                Marshal.Copy(arrByte, 0, dataValidade, arrByte.Length);
            }

            return iRetorno;
        }

        //int CallBackPDVEntraCodigoSeguranca( const char *label, char *entraCodigoSeguranca, int tamanhoMax);
        private int CallBackPDVEntraCodigoSeguranca(System.Text.StringBuilder label, IntPtr entraCodigoSeguranca, int tamanhoMax)
        {
            int iRetorno = 0;

            string sLabel = label.ToString();
            // The native buffer is not read here. The manager gets a starting string of tamanhoMax
            // + 1 NUL characters, and tamanhoMax is passed on as the limit.
            byte[] arrByte = new byte[tamanhoMax + 1];
            string sEntraCodigoSeguranca = Encoding.ASCII.GetString(arrByte);

            iRetorno = oGerenciadorSemTelas.EntraCodigoSeguranca(sLabel, ref sEntraCodigoSeguranca, tamanhoMax);

            if (iRetorno == 0)
            {
                // The native buffer must hold the returned code plus its terminator.
                arrByte = Encoding.ASCII.GetBytes(sEntraCodigoSeguranca + '\0');
                Marshal.Copy(arrByte, 0, entraCodigoSeguranca, arrByte.Length);
            }

            return iRetorno;
        }

        //int CallBackPDVSelecionaOpcao( const char *label, const char *opcoes, int *opcaoSelecionada );
        private int CallBackPDVSelecionaOpcao(System.Text.StringBuilder label, System.Text.StringBuilder opcoes, ref int opcaoSelecionada)
        {
            int iRetorno = 0;

            string sLabel = label.ToString();
            string sOpcoes = opcoes.ToString();
            // The manager works on a copy, so the caller's int changes only when the manager
            // returns 0.
            int iOpcaoSelecionada = opcaoSelecionada;

            iRetorno = oGerenciadorSemTelas.SelecionaOpcao(sLabel, sOpcoes, ref iOpcaoSelecionada);

            if (iRetorno == 0)
            {
                opcaoSelecionada = iOpcaoSelecionada;
            }
            return iRetorno;
        }

        //int CallBackPDVEntraValor( const char *label, char *valor, const char* valorMinimo, const char* valorMaximo )
        private int CallBackPDVEntraValor(System.Text.StringBuilder label, IntPtr valor, System.Text.StringBuilder valorMinimo, System.Text.StringBuilder valorMaximo)
        {
            const int TAM_MAX = 12;
            byte[] arrByte = new byte[TAM_MAX];

            string sLabel = label.ToString();

            // Limits arrive as digit strings in hundredths: a limit the converter reads as 1050
            // becomes 10.50.
            decimal dValorMinimo = ToDecimalDef(valorMinimo.ToString()) / 100;
            decimal dValorMaximo = ToDecimalDef(valorMaximo.ToString()) / 100;

            // All 12 bytes are read and decoded as the current value, in hundredths like the
            // limits.
            Marshal.Copy(valor, arrByte, 0, arrByte.Length);
            string sValor = Encoding.ASCII.GetString(arrByte);

            decimal dValor = ToDecimalDef(sValor) / 100;

            int iRetorno = oGerenciadorSemTelas.EntraValor(sLabel, ref dValor, dValorMinimo, dValorMaximo);

            if (iRetorno == 0)
            {
                // The decimal is formatted back through FormataValorDPOS with width 12 and a NUL
                // appended. The native buffer must take that output plus one byte.
                arrByte = Encoding.ASCII.GetBytes(FormataValorDPOS(TAM_MAX, dValor) + '\0');
                Marshal.Copy(arrByte, 0, valor, arrByte.Length);
            }

            return iRetorno;
        }

        //int CallBackPDVEntraValorEspecial( const char *label, char *valor, const char* parametros )
        private int CallBackPDVEntraValorEspecial(System.Text.StringBuilder label, IntPtr valor, System.Text.StringBuilder parametros)
        {
            const int TAM_MAX = 12;
            byte[] arrByte = new byte[TAM_MAX];

            string sLabel = label.ToString();
            string sParametros = parametros.ToString();

            Marshal.Copy(valor, arrByte, 0, arrByte.Length);
            string sValor = Encoding.ASCII.GetString(arrByte);

            // parametros is positional: characters 0–11 hold the minimum, 12–23 the maximum and
            // character 24 the number of decimals. A string shorter than 25 characters makes
            // Substring throw ArgumentOutOfRangeException.
            int iQuantidadeDecimais = ToIntDef(sParametros.Substring(24, 1));
            // With 3 decimals dEscala is 1000, so a raw value read as 12345 becomes 12.345. The
            // value and both limits share this scale.
            decimal dEscala = (decimal)Math.Pow(10, iQuantidadeDecimais);

            decimal dValorMinimo = ToDecimalDef(sParametros.Substring(0, 12)) / dEscala;

            decimal dValorMaximo = ToDecimalDef(sParametros.Substring(12, 12)) / dEscala;

            decimal dValor = ToDecimalDef(sValor) / dEscala;

            int iRetorno = oGerenciadorSemTelas.EntraValorEspecial(sLabel, ref dValor, dValorMinimo, dValorMaximo, iQuantidadeDecimais);

            if (iRetorno == 0)
            {
                // This reverses the scaling and zero-pads to 12 digits: 12.345 × 1000 = 12345
                // becomes "000000012345", 13 bytes with the NUL. The cast to long drops any
                // fraction left beyond the scale.
                arrByte = Encoding.ASCII.GetBytes(string.Format("{0:d" + TAM_MAX + "}", (long)(dValor * dEscala)) + '\0');
                Marshal.Copy(arrByte, 0, valor, arrByte.Length);
            }

            return iRetorno;
        }

        //int CallBackPDVEntraNumero( const char *label, char *numero, const char *numeroMinimo, const char *numeroMaximo, int minimoDigitos, int maximoDigitos, int digitosExatos );
        private int CallBackPDVEntraNumero(System.Text.StringBuilder label, IntPtr numero, System.Text.StringBuilder numeroMinimo, System.Text.StringBuilder numeroMaximo, int minimoDigitos, int maximoDigitos, int digitosExatos)
        {
            const int TAM_MAX = 12;
            // The buffer is TAM_MAX plus one, so 13 bytes of the native number are read and
            // decoded in full.
            byte[] arrByte = new byte[TAM_MAX + 1];

            string sLabel = label.ToString();
            int iNumeroMinimo = ToIntDef(numeroMinimo.ToString());
            int iNumeroMaximo = ToIntDef(numeroMaximo.ToString());

            Marshal.Copy(numero, arrByte, 0, arrByte.Length);
            string sNumero = Encoding.ASCII.GetString(arrByte);

            // Minimum and maximum are parsed to int. The three digit-count rules pass through
            // unchanged for the manager to apply.
            int iRetorno = oGerenciadorSemTelas.EntraNumero(sLabel, ref sNumero, iNumeroMinimo, iNumeroMaximo, minimoDigitos, maximoDigitos, digitosExatos);

            if (iRetorno == 0)
            {
                arrByte = Encoding.ASCII.GetBytes(sNumero + '\0');
                Marshal.Copy(arrByte, 0, numero, arrByte.Length);
            }

            return iRetorno;
        }

        //int CallBackPDVOperacaoCancelada();
        private int CallBackPDVOperacaoCancelada()
        {
            // The manager's answer goes straight back as the cancellation status polled by the
            // native side.
            return oGerenciadorSemTelas.OperacaoCancelada();
        }

        //void CallBackPDVSetaOperacaoCancelada( BOOL bCancelada );
        private void CallBackPDVSetaOperacaoCancelada(bool cancelada)
        {
            // The native flag is handed over unchanged; the manager holds the cancellation state
            // that CallBackPDVOperacaoCancelada later reports.
            oGerenciadorSemTelas.SetaOperacaoCancelada(cancelada);
        }

        //void CallBackPDVProcessaMensagens();
        private void CallBackPDVProcessaMensagens()
        {
            oGerenciadorSemTelas.ProcessaMensagens();
        }

        //int CallBackPDVEntraString( const char *label, char *pString, const char *tamanhoMaximo );
        private int CallBackPDVEntraString(System.Text.StringBuilder label, IntPtr pString, System.Text.StringBuilder tamanhoMaximo)
        {
            int iRetorno = 0;

            string sLabel = label.ToString();
            // The maximum length arrives as text. It sizes a starting string of that many NUL
            // characters, and a negative parse result would make the array allocation throw.
            int iTamanhoMaximo = ToIntDef(tamanhoMaximo.ToString());
            byte[] arrByte = new byte[iTamanhoMaximo];

            string sString = Encoding.ASCII.GetString(arrByte);

            // The limit goes to the manager as a string again, after the round trip through int.
            iRetorno = oGerenciadorSemTelas.EntraString(sLabel, ref sString, iTamanhoMaximo.ToString());

            if (iRetorno == 0)
            {
                arrByte = Encoding.ASCII.GetBytes(sString + '\0');
                // The native buffer is never read here and must hold the returned text plus its
                // terminator.
                Marshal.Copy(arrByte, 0, pString, arrByte.Length);
            }

            return iRetorno;
        }

        //int CallBackPDVConsultaAVS(const char *endereco, const char *numero, const char *apto, const char *bloco, const char *CEP, const char *bairro, const char *CPF);
        private int CallBackPDVConsultaAVS(IntPtr endereco, IntPtr numero, IntPtr apto, IntPtr bloco, IntPtr CEP, IntPtr bairro, IntPtr CPF)
        {
            // Capacities include the terminator: 96 characters of address, 16 of number, 8 of
            // apartment, 32 of block, 8 of CEP, 32 of district and 11 of CPF. The native buffers
            // are not read; each field starts as that many NUL characters.
            byte[] arrEndereco = new byte[97];
            byte[] arrNumero = new byte[17];
            byte[] arrApto = new byte[9];
            byte[] arrBloco = new byte[33];
            byte[] arrCEP = new byte[9];
            byte[] arrBairro = new byte[33];
            byte[] arrCPF = new byte[12];

            string sEndereco = Encoding.ASCII.GetString(arrEndereco);
            string sNum = Encoding.ASCII.GetString(arrNumero);
            string sApto = Encoding.ASCII.GetString(arrApto);
            string sBloco = Encoding.ASCII.GetString(arrBloco);
            string sCEP = Encoding.ASCII.GetString(arrCEP);
            string sBairro = Encoding.ASCII.GetString(arrBairro);
            string sCPF = Encoding.ASCII.GetString(arrCPF);

            int iRetorno = oGerenciadorSemTelas.ConsultaAVS(ref sEndereco, ref sNum, ref sApto, ref sBloco, ref sCEP, ref sBairro, ref sCPF);

            // All seven fields are written back together, and only on 0. Each native buffer needs
            // room for the text the manager returned plus a NUL.
            if (iRetorno == 0)
            {
                arrEndereco = Encoding.ASCII.GetBytes(sEndereco + '\0');
                arrNumero = Encoding.ASCII.GetBytes(sNum + '\0');
                arrApto = Encoding.ASCII.GetBytes(sApto + '\0');
                arrBloco = Encoding.ASCII.GetBytes(sBloco + '\0');
                arrCEP = Encoding.ASCII.GetBytes(sCEP + '\0');
                arrBairro = Encoding.ASCII.GetBytes(sBairro + '\0');
                arrCPF = Encoding.ASCII.GetBytes(sCPF + '\0');

                Marshal.Copy(arrEndereco, 0, endereco, arrEndereco.Length);
                Marshal.Copy(arrNumero, 0, numero, arrNumero.Length);
                Marshal.Copy(arrApto, 0, apto, arrApto.Length);
                Marshal.Copy(arrBloco, 0, bloco, arrBloco.Length);
                Marshal.Copy(arrCEP, 0, CEP, arrCEP.Length);
                Marshal.Copy(arrBairro, 0, bairro, arrBairro.Length);
                Marshal.Copy(arrCPF, 0, CPF, arrCPF.Length);
            }

            return iRetorno;
        }

        //int CallBackPDVMensagemAdicional( const char *mensagemAdicional );
        private int CallBackPDVMensagemAdicional(System.Text.StringBuilder mensagemAdicional)
        {
            // The manager's return value is passed straight back to the native side.
            return oGerenciadorSemTelas.MensagemAdicional(mensagemAdicional.ToString());
        }

        //int CallBackPDVImagemAdicional( int indiceImagem);
        private int CallBackPDVImagemAdicional(int indiceImagem)
        {
            // Only the image index is forwarded. The manager decides what it means, and its return
            // code goes back unchanged.
            return oGerenciadorSemTelas.ImagemAdicional(indiceImagem);
        }

        //int CallBackPDVEntraCodigoBarras( const char *label, char *campo );
        private int CallBackPDVEntraCodigoBarras(System.Text.StringBuilder label, IntPtr campo)
        {
            int iRetorno = 0;

            string sLabel = label.ToString();
            // The native field is not read. The manager starts from 49 NUL characters and the
            // result goes back NUL-terminated.
            byte[] arrByte = new byte[49];
            string sCampo = Encoding.ASCII.GetString(arrByte);

            iRetorno = oGerenciadorSemTelas.EntraCodigoBarras(sLabel, ref sCampo);

            if (iRetorno == 0)
            {
                arrByte = Encoding.ASCII.GetBytes(sCampo + '\0');
                Marshal.Copy(arrByte, 0, campo, arrByte.Length);
            }

            return iRetorno;
        }

        //int CallBackPDVEntraCodigoBarrasLido( const char *label, char *campo );
        private int CallBackPDVEntraCodigoBarrasLido(System.Text.StringBuilder label, IntPtr campo)
        {
            int iRetorno = 0;

            string sLabel = label.ToString();
            byte[] arrByte = new byte[49];
            string sCampo = Encoding.ASCII.GetString(arrByte);

            // This also calls the manager's EntraCodigoBarras, so it behaves exactly like
            // CallBackPDVEntraCodigoBarras.
            iRetorno = oGerenciadorSemTelas.EntraCodigoBarras(sLabel, ref sCampo);

            if (iRetorno == 0)
            {
                arrByte = Encoding.ASCII.GetBytes(sCampo + '\0');
                Marshal.Copy(arrByte, 0, campo, arrByte.Length);
            }

            return iRetorno;
        }

        //void CallBackPDVMensagemAlerta( const char *mensagem );
        private void CallBackPDVMensagemAlerta(StringBuilder mensagem)
        {
            // The message is passed as a string with no status returned, since the native
            // signature is void.
            oGerenciadorSemTelas.MensagemAlerta(mensagem.ToString());
        }

        //int CallBackPDVPreviewComprovante( const char *comprovante );
        private int CallBackPDVPreviewComprovante(StringBuilder comprovante)
        {
            // Returns 0 whatever the preview does, so the native side always sees success.
            oGerenciadorSemTelas.PreviewComprovante(comprovante.ToString());

            return 0;
        }

        //int CallBackPDVSelecionaPlanos ( int codigoRede, int codigoTransacao, int tipoFinanciamento, int maximoParcelas, char *valorMinimoParcela, int maxDiasPreDatado, char *numeroParcelas, char *valorTransacao, char *valorParcela, char *valorEntrada, char *data );

        private int CallBackPDVSelecionaPlanos(int codigoRede, int codigoTransacao, int tipoFinanciamento, int maximoParcelas, IntPtr valorMinimoParcela, int maxDiasPreDatado, IntPtr numeroParcelas, IntPtr valorTransacao, IntPtr valorParcela, IntPtr valorEntrada, IntPtr data)
        {
            // These are fixed widths copied from native memory and decoded in full: 13 bytes for
            // each money field, 3 for the installment count and 11 for the date.
            byte[] arrValorMinimoParcela = new byte[13];
            byte[] arrNumeroParcelas = new byte[3];
            byte[] arrValorTransacao = new byte[13];
            byte[] arrValorParcela = new byte[13];
            byte[] arrValorEntrada = new byte[13];
            byte[] arrData = new byte[11];
            Marshal.Copy(valorMinimoParcela, arrValorMinimoParcela, 0, arrValorMinimoParcela.Length);
            Marshal.Copy(numeroParcelas, arrNumeroParcelas, 0, arrNumeroParcelas.Length);
            Marshal.Copy(valorTransacao, arrValorTransacao, 0, arrValorTransacao.Length);
            Marshal.Copy(valorParcela, arrValorParcela, 0, arrValorParcela.Length);
            Marshal.Copy(valorEntrada, arrValorEntrada, 0, arrValorEntrada.Length);
            Marshal.Copy(data, arrData, 0, arrData.Length);
            string sValorMinimoParcela = Encoding.ASCII.GetString(arrValorMinimoParcela);
            decimal dValorMinimoParcela = ToDecimalDef(sValorMinimoParcela, 0m);
            // All four money fields are in hundredths: a field the converter reads as 25000
            // becomes 250.00.
            dValorMinimoParcela /= 100;
            string sNumeroParcelas = Encoding.ASCII.GetString(arrNumeroParcelas);
            int iNumeroParcelas = ToIntDef(sNumeroParcelas, 0);
            string sValorTransacao = Encoding.ASCII.GetString(arrValorTransacao);
            decimal dValorTransacao = ToDecimalDef(sValorTransacao, 0m);
            dValorTransacao /= 100;
            string sValorParcela = Encoding.ASCII.GetString(arrValorParcela);
            decimal dValorParcela = ToDecimalDef(sValorParcela, 0m);
            dValorParcela /= 100;
            string sValorEntrada = Encoding.ASCII.GetString(arrValorEntrada);
            decimal dValorEntrada = ToDecimalDef(sValorEntrada, 0m);
            dValorEntrada /= 100;
            string sData = Encoding.ASCII.GetString(arrData);
            // The minimum installment value is passed by value, so the manager cannot change it.
            // On success it is still reformatted and written back with the other fields.
            int iRetorno = oGerenciadorSemTelas.SelecionaPlanos(codigoRede, codigoTransacao, tipoFinanciamento, maximoParcelas, dValorMinimoParcela, maxDiasPreDatado, ref iNumeroParcelas, ref dValorTransacao, ref dValorParcela, ref dValorEntrada, ref sData);
            if (iRetorno == 0)
            {
                arrValorMinimoParcela = Encoding.ASCII.GetBytes(FormataValorDPOS(12, dValorMinimoParcela) + '\0');
                // The installment count is written as two zero-padded digits: 6 becomes "06", 3
                // bytes with the NUL. Counts above 99 produce more digits than the 3-byte width
                // read earlier.
                arrNumeroParcelas = Encoding.ASCII.GetBytes(string.Format("{0:d2}", iNumeroParcelas) + '\0');
                arrValorTransacao = Encoding.ASCII.GetBytes(FormataValorDPOS(12, dValorTransacao) + '\0');
                arrValorParcela = Encoding.ASCII.GetBytes(FormataValorDPOS(12, dValorParcela) + '\0');
                arrValorEntrada = Encoding.ASCII.GetBytes(FormataValorDPOS(12, dValorEntrada) + '\0');
                // The date goes back as whatever text the manager left in sData, plus a
                // terminator.
                arrData = Encoding.ASCII.GetBytes(sData + '\0');
                Marshal.Copy(arrValorMinimoParcela, 0, valorMinimoParcela, arrValorMinimoParcela.Length);
                Marshal.Copy(arrNumeroParcelas, 0, numeroParcelas, arrNumeroParcelas.Length);
                Marshal.Copy(arrValorTransacao, 0, valorTransacao, arrValorTransacao.Length);
                Marshal.Copy(arrValorParcela, 0, valorParcela, arrValorParcela.Length);
                Marshal.Copy(arrValorEntrada, 0, valorEntrada, arrValorEntrada.Length);
                Marshal.Copy(arrData, 0, data, arrData.Length);
            }
            return iRetorno;
        }

        //int CallBackPDVSelecionaPlanosEx( const char *solicitacao, char *retorno );
        private int CallBackPDVSelecionaPlanosEx(System.Text.StringBuilder solicitacao, IntPtr retorno)
        {
            int iRetorno = 0;

            string pSolicitaca = solicitacao.ToString();

            // The native retorno buffer is not read. The starting reply is one NUL character
            // longer than the request.
            byte[] arrByte = new byte[pSolicitaca.Length+1];

            string sRetorno = System.Text.Encoding.ASCII.GetString(arrByte);

            iRetorno = oGerenciadorSemTelas.SelecionaPlanosEx(pSolicitaca, ref sRetorno);

            if (iRetorno == 0)
            {
                arrByte = System.Text.Encoding.ASCII.GetBytes(sRetorno + '\0');
                // The reply may differ in length from the request; the native buffer must hold it
                // plus the NUL.
                Marshal.Copy(arrByte, 0, retorno, arrByte.Length);
            }

            return iRetorno;
        }

        //int CallBackPDVDadosHistorico( const char *parte1, int tamParte1, const char *parte2, int tamParte2);
        private int CallBackPDVDadosHistorico(System.Text.StringBuilder parte1, int tamParte1, System.Text.StringBuilder parte2, int tamParte2)
        {
            int iRetorno = 0;
            String sParte1 = parte1.ToString();
            String sParte2 = parte2.ToString();

            // Both parts and their sizes are forwarded as given. Any result from the manager is
            // ignored, so the callback always returns 0.
            oGerenciadorSemTelas.DadosHistorico(sParte1, tamParte1, sParte2, tamParte2);
            return iRetorno;
        }

        #endregion
        
        #region Implementação de metodos da interface passada como parametros
        /// <summary>
        /// Stores the manager that every callback above forwards to and switches the sem-telas flag
        /// on through setSemTelas. It must run before the native side invokes any callback, or the
        /// forwarding calls hit a null reference.
        /// </summary>
        public void setGerenciadorSemTelas (IGerenciadorSemTelas oGerenciadorSemTelas)
        {
            this.oGerenciadorSemTelas = oGerenciadorSemTelas;
            this.setSemTelas(true);
        }

        #endregion
    }
}
