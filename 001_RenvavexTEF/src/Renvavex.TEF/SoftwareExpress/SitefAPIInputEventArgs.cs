using System;

namespace Renvavex.TEF.SoftwareExpress
{
    /// <summary>A field CliSiTef asks the automation to read; the handler sets Resultado, or leaves it null to give up.</summary>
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
