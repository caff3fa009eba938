using System;

namespace Renvavex.TEF.SoftwareExpress
{
    /// <summary>Uma mensagem que o CliSiTef pede à automação que mostre (o código do comando e o texto).</summary>
    public class SitefAPIEventArgs : EventArgs
    {
        public SitefAPIEventArgs(int comando, string mensagem)
        {
            Comando = comando;
            Mensagem = mensagem;
        }

        public int Comando { get; }
        public string Mensagem { get; }
    }
}
