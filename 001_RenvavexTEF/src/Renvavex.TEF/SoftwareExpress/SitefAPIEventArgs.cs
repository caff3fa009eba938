using System;

namespace Renvavex.TEF.SoftwareExpress
{
    /// <summary>A message CliSiTef asks the automation to show (its command code and text).</summary>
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
