namespace Renvavex.TEF.Linx
{
    /// <summary>Retornos de IntegracaoLinxDTEF: os da DLL, e 11 quando ela não carrega.</summary>
    public enum eErros
    {
        SEM__ERROS = 0,
        ERRO__AO__CARREGAR__A__DLL = 11
    }

    /// <summary>
    /// Holds only the success value; other results have no name here.
    /// </summary>
    public enum ERetornoTEF
    {
        ERETORNOTEF_OK = 0
    }
}
