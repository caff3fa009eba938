namespace Renvavex.TEF.Linx
{
    /// <summary>
    /// Telas do PDV no modo "sem telas": a DLL chama os CallBackPDV* registrados e eles repassam a este gerenciador.
    /// </summary>
    public interface IGerenciadorSemTelas
    {
        void DisplayTerminal(string mensagem);
        void DisplayErro(string mensagem);
        void Mensagem(string mensagem);
        void Beep();
        /// <summary>
        /// For the methods returning int, 0 means the operator confirmed; the ref values are
        /// written back to the DLL only when 0 is returned.
        /// </summary>
        int SolicitaConfirmacao(string mensagem);
        int EntraCartao(string label, ref string cartao);
        /// <summary>
        /// Also serves the generic date prompt, which hands over a 9-byte field instead of 5.
        /// </summary>
        int EntraDataValidade(string label, ref string dataValidade);
        int EntraCodigoSeguranca(string label, ref string codigoSeguranca, int tamanhoMax);
        int SelecionaOpcao(string label, string opcoes, ref int opcaoSelecionada);
        /// <summary>
        /// Amounts arrive already divided by 100 and go back as 12 cents digits, so fractions below
        /// a cent are cut off.
        /// </summary>
        int EntraValor(string label, ref decimal valor, decimal valorMinimo, decimal valorMaximo);
        int EntraValorEspecial(string label, ref decimal valor, decimal valorMinimo, decimal valorMaximo, int quantidadeDecimais);
        int EntraNumero(string label, ref string numero, int numeroMinimo, int numeroMaximo, int minimoDigitos, int maximoDigitos, int digitosExatos);
        int OperacaoCancelada();
        void SetaOperacaoCancelada(bool cancelada);
        void ProcessaMensagens();
        /// <summary>
        /// The maximum size arrives as text, already normalized, e.g. "20".
        /// </summary>
        int EntraString(string label, ref string valor, string tamanhoMaximo);
        int ConsultaAVS(ref string endereco, ref string numero, ref string apto, ref string bloco, ref string cep, ref string bairro, ref string cpf);
        int MensagemAdicional(string mensagemAdicional);
        int ImagemAdicional(int indiceImagem);
        /// <summary>
        /// Serves both the typed and the read barcode prompts, which cannot be told apart here.
        /// </summary>
        int EntraCodigoBarras(string label, ref string campo);
        void MensagemAlerta(string mensagem);
        void PreviewComprovante(string comprovante);
        /// <summary>
        /// Amounts are in currency units, already divided by 100; numeroParcelas goes back as two
        /// digits.
        /// </summary>
        int SelecionaPlanos(int codigoRede, int codigoTransacao, int tipoFinanciamento, int maximoParcelas, decimal valorMinimoParcela, int maxDiasPreDatado,
                            ref int numeroParcelas, ref decimal valorTransacao, ref decimal valorParcela, ref decimal valorEntrada, ref string data);
        int SelecionaPlanosEx(string solicitacao, ref string retorno);
        void DadosHistorico(string parte1, int tamParte1, string parte2, int tamParte2);
    }
}
