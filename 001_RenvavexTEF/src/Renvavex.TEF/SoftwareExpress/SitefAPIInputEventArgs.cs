using System;

namespace Renvavex.TEF.SoftwareExpress
{
    /// <summary>Um campo que o CliSiTef pede à automação que leia; quem trata o evento preenche Resultado, ou o deixa nulo para desistir.</summary>
    public class SitefAPIInputEventArgs : EventArgs
    {
        public SitefAPIInputEventArgs(string mensagem, int minimo, int maximo)
        {
            Mensagem = mensagem;
            Minimo = minimo;
            Maximo = maximo;
        }

        public string Mensagem { get; }
        public int Minimo { get; }
        public int Maximo { get; }
        public string Resultado { get; set; }
    }
}
