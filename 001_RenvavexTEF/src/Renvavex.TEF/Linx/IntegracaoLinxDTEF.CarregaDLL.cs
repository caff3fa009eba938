/*
 * Wraps a native payment library that is loaded at run time by file name. CarregaDLL loads it
 * through LoadLibrary and, when getSemTelas() returns true, hands the library a managed callback
 * for each of its Reg* registration exports. Each Transacao* wrapper follows the same sequence:
 * load, resolve its export into a delegate field with GetDelegateFromDLL, format the arguments
 * into fixed-width text buffers, call, read the control number back on success, and unload unless
 * bManterDLLCarregada is set. dllHandle is the state all of these share, and GetDelegateFromDLL
 * needs a successful CarregaDLL first because it looks exports up through that handle.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;

namespace Renvavex.TEF.Linx
{
    public partial class IntegracaoLinxDTEF
    {
        /// <summary>
        /// Calls LoadLibrary only while dllHandle is zero, so repeated calls reuse an already
        /// loaded module. It returns false only when loading fails. In the mode where getSemTelas()
        /// is true, the callback registrations below run on every call that gets this far, not just
        /// on the first load, and each pass allocates new GCHandles into the same fields.
        /// </summary>
        public Boolean CarregaDLL()
        {
            // dllHandle is zero after construction and after DescarregaDLL, so this branch also
            // reloads the library after an unload.
            if(dllHandle == IntPtr.Zero)
            {
                dllHandle = LoadLibrary(sNomeDLL);
            }
            if( dllHandle == IntPtr.Zero)
            {
                return false;
            }

            // Each block below follows the same steps: resolve a Reg* export, wrap the matching
            // CallBack* method in a delegate, keep it alive with a GCHandle, and pass it to the
            // export. An export that is missing makes GetProcAddress return zero, and
            // Marshal.GetDelegateForFunctionPointer then throws ArgumentNullException, so that
            // failure comes out of CarregaDLL as an exception rather than a false return.
            if (getSemTelas())
            {
                dllRegPDVDisplayTerminal = (_RegPDVDisplayTerminal)GetDelegateFromDLL("RegPDVDisplayTerminal",typeof(_RegPDVDisplayTerminal));
                _CallBackPDVDisplayTerminal cbDisplayTerminal = new _CallBackPDVDisplayTerminal(CallBackPDVDisplayTerminal);
                // Native code keeps only a function pointer to this delegate and holds no managed
                // reference to it. The GCHandle keeps the delegate reachable so the garbage
                // collector cannot reclaim it while the library may still call back. The class
                // finalizer frees every handle whose IsAllocated is true.
                gcHandleDisplayTerminal = GCHandle.Alloc( cbDisplayTerminal );
                // Target is the same delegate object that was just allocated, so the function
                // pointer given to native code belongs to the object the handle keeps alive.
                dllRegPDVDisplayTerminal((_CallBackPDVDisplayTerminal)gcHandleDisplayTerminal.Target);
                
                
                dllRegPDVDisplayErro = (_RegPDVDisplayErro)GetDelegateFromDLL("RegPDVDisplayErro",typeof(_RegPDVDisplayErro));
                _CallBackPDVDisplayErro cbDisplayErro = new _CallBackPDVDisplayErro(CallBackPDVDisplayErro);
                gcHandleDisplayErro = GCHandle.Alloc( cbDisplayErro );
                dllRegPDVDisplayErro((_CallBackPDVDisplayErro)gcHandleDisplayErro.Target);
                
                
                dllRegPDVMensagem = (_RegPDVMensagem)GetDelegateFromDLL("RegPDVMensagem",typeof(_RegPDVMensagem));
                _CallBackPDVMensagem cbMensagem = new _CallBackPDVMensagem(CallBackPDVMensagem);
                gcHandleMensagem = GCHandle.Alloc( cbMensagem );
                dllRegPDVMensagem((_CallBackPDVMensagem)gcHandleMensagem.Target);
                
                
                dllRegPDVBeep = (_RegPDVBeep)GetDelegateFromDLL("RegPDVBeep",typeof(_RegPDVBeep));
                _CallBackPDVBeep cbBeep = new _CallBackPDVBeep(CallBackPDVBeep);
                gcHandleBeep = GCHandle.Alloc( cbBeep );
                dllRegPDVBeep((_CallBackPDVBeep)gcHandleBeep.Target);
                
                
                dllRegPDVSolicitaConfirmacao = (_RegPDVSolicitaConfirmacao)GetDelegateFromDLL("RegPDVSolicitaConfirmacao",typeof(_RegPDVSolicitaConfirmacao));
                _CallBackPDVSolicitaConfirmacao cbSolicitaConfirmacao = new _CallBackPDVSolicitaConfirmacao(CallBackPDVSolicitaConfirmacao);
                gcHandleSolicitaConfirmacao = GCHandle.Alloc( cbSolicitaConfirmacao );
                dllRegPDVSolicitaConfirmacao((_CallBackPDVSolicitaConfirmacao)gcHandleSolicitaConfirmacao.Target);
                
                
                dllRegPDVEntraCartao = (_RegPDVEntraCartao)GetDelegateFromDLL("RegPDVEntraCartao",typeof(_RegPDVEntraCartao));
                _CallBackEntraCartao cbEntraCartao = new _CallBackEntraCartao(CallBackPDVEntraCartao);
                gcHandleEntraCartao = GCHandle.Alloc( cbEntraCartao );
                dllRegPDVEntraCartao((_CallBackEntraCartao)gcHandleEntraCartao.Target);
                
                
                dllRegPDVEntraDataValidade = (_RegPDVEntraDataValidade)GetDelegateFromDLL("RegPDVEntraDataValidade",typeof(_RegPDVEntraDataValidade));
                _CallBackPDVEntraDataValidade cbEntraDataValidade = new _CallBackPDVEntraDataValidade(CallBackEntraDataValidade);
                gcHandleEntraDataValidade = GCHandle.Alloc( cbEntraDataValidade );
                dllRegPDVEntraDataValidade((_CallBackPDVEntraDataValidade)gcHandleEntraDataValidade.Target);
                
                
                dllRegPDVEntraData = (_RegPDVEntraData)GetDelegateFromDLL("RegPDVEntraData",typeof(_RegPDVEntraData));
                _CallBackEntraData cbEntraData = new _CallBackEntraData(CallBackEntraData);
                gcHandleEntraData = GCHandle.Alloc( cbEntraData );
                dllRegPDVEntraData((_CallBackEntraData)gcHandleEntraData.Target);
                
                
                dllRegPDVEntraCodigoSeguranca=(_RegPDVEntraCodigoSeguranca)GetDelegateFromDLL("RegPDVEntraCodigoSeguranca",typeof(_RegPDVEntraCodigoSeguranca));
                _CallBackPDVEntraCodigoSeguranca cbEntraCodigoSeguranca = new _CallBackPDVEntraCodigoSeguranca(CallBackPDVEntraCodigoSeguranca);
                gcHandleEntraCodigoSeguranca = GCHandle.Alloc( cbEntraCodigoSeguranca );
                dllRegPDVEntraCodigoSeguranca((_CallBackPDVEntraCodigoSeguranca)gcHandleEntraCodigoSeguranca.Target);
                
                
                dllRegPDVSelecionaOpcao = (_RegPDVSelecionaOpcao)GetDelegateFromDLL("RegPDVSelecionaOpcao",typeof(_RegPDVSelecionaOpcao));
                _CallBackPDVSelecionaOpcao callBackPDVSelecionaOpcao = new _CallBackPDVSelecionaOpcao(CallBackPDVSelecionaOpcao);
                gcHandleSelecionaOpcao = GCHandle.Alloc( callBackPDVSelecionaOpcao );
                dllRegPDVSelecionaOpcao((_CallBackPDVSelecionaOpcao)gcHandleSelecionaOpcao.Target);
                
                
                dllRegPDVEntraValor = (_RegPDVEntraValor)GetDelegateFromDLL("RegPDVEntraValor",typeof(_RegPDVEntraValor));
                _CallBackPDVEntraValor CallBackEntraValor = new _CallBackPDVEntraValor(CallBackPDVEntraValor);
                gcHandleEntraValor = GCHandle.Alloc( CallBackEntraValor );
                dllRegPDVEntraValor((_CallBackPDVEntraValor)gcHandleEntraValor.Target);
                
                
                dllRegPDVEntraValorEspecial = (_RegPDVEntraValorEspecial)GetDelegateFromDLL("RegPDVEntraValorEspecial",typeof(_RegPDVEntraValorEspecial));
                _CallBackPDVEntraValorEspecial callBackEntraValorEspecial = new _CallBackPDVEntraValorEspecial(CallBackPDVEntraValorEspecial);
                gcHandleEntraValorEspecial = GCHandle.Alloc( callBackEntraValorEspecial );
                dllRegPDVEntraValorEspecial((_CallBackPDVEntraValorEspecial)gcHandleEntraValorEspecial.Target);
                
                
                dllRegPDVEntraNumero = (_RegPDVEntraNumero)GetDelegateFromDLL("RegPDVEntraNumero",typeof(_RegPDVEntraNumero));
                _CallBackPDVEntraNumero cbEntraNumero = new _CallBackPDVEntraNumero(CallBackPDVEntraNumero);
                gcHandleEntraNumero = GCHandle.Alloc( cbEntraNumero );
                dllRegPDVEntraNumero((_CallBackPDVEntraNumero)gcHandleEntraNumero.Target);
                
                
                // Two separate cancellation registrations are made here: SetaOperacaoCancelada and
                // then OperacaoCancelada, each with its own delegate type and handle.
                dllRegPDVSetaOperacaoCancelada = (_RegPDVSetaOperacaoCancelada)GetDelegateFromDLL("RegPDVSetaOperacaoCancelada",typeof(_RegPDVSetaOperacaoCancelada));
                _CallBackPDVSetaOperacaoCancelada callBackPDVSetaOperacaoCancelada= new _CallBackPDVSetaOperacaoCancelada(CallBackPDVSetaOperacaoCancelada);
                gcHandleSetaOperacaoCancelada = GCHandle.Alloc(callBackPDVSetaOperacaoCancelada);
                dllRegPDVSetaOperacaoCancelada((_CallBackPDVSetaOperacaoCancelada)gcHandleSetaOperacaoCancelada.Target);

                                                                
                dllRegPDVOperacaoCancelada = (_RegPDVOperacaoCancelada)GetDelegateFromDLL("RegPDVOperacaoCancelada",typeof(_RegPDVOperacaoCancelada));
                _CallBackOperacaoCancelada callBackOperacaoCancelada = new _CallBackOperacaoCancelada(CallBackPDVOperacaoCancelada);
                gcHandleOperacaoCancelada = GCHandle.Alloc( callBackOperacaoCancelada );
                dllRegPDVOperacaoCancelada((_CallBackOperacaoCancelada)gcHandleOperacaoCancelada.Target);
                
                
                 // The delegate type here is _CallBackPDVProcessaMensagem (singular) wrapping
                 // CallBackPDVProcessaMensagens, and the handle is stored in
                 // gcHandleProcessaMensagem.
                 dllRegPDVProcessaMensagens =(_RegPDVProcessaMensagens)GetDelegateFromDLL("RegPDVProcessaMensagens",typeof(_RegPDVProcessaMensagens));
                 _CallBackPDVProcessaMensagem callBackPDVProcessaMensagem = new _CallBackPDVProcessaMensagem(CallBackPDVProcessaMensagens);
                 gcHandleProcessaMensagem =GCHandle.Alloc(callBackPDVProcessaMensagem);
                 dllRegPDVProcessaMensagens((_CallBackPDVProcessaMensagem)gcHandleProcessaMensagem.Target);


                 dllRegPDVEntraString= (_RegPDVEntraString)GetDelegateFromDLL("RegPDVEntraString", typeof(_RegPDVEntraString));
                _CallBackPDVEntraString callBackPDVEntraString = new _CallBackPDVEntraString(CallBackPDVEntraString);
                gcHandleEntraString = GCHandle.Alloc(callBackPDVEntraString);
                dllRegPDVEntraString((_CallBackPDVEntraString)gcHandleEntraString.Target);
                
                
                dllRegPDVConsultaAVS=(_RegPDVConsultaAVS)GetDelegateFromDLL("RegPDVConsultaAVS",typeof(_RegPDVConsultaAVS));
                _CallBackPDVConsultaAVS callBackPDVConsultaAVS = new _CallBackPDVConsultaAVS(CallBackPDVConsultaAVS);
                gcHandleConsultaAVS = GCHandle.Alloc( callBackPDVConsultaAVS );
                dllRegPDVConsultaAVS((_CallBackPDVConsultaAVS)gcHandleConsultaAVS.Target);
                
                
                dllRegPDVMensagemAdicional=(_RegPDVMensagemAdicional)GetDelegateFromDLL("RegPDVMensagemAdicional",typeof(_RegPDVMensagemAdicional));
                _CallBackPDVMensagemAdicional callBackMensagemAdicional = new _CallBackPDVMensagemAdicional(CallBackPDVMensagemAdicional);
                gcHandleMensagemAdicional = GCHandle.Alloc(callBackMensagemAdicional);
                dllRegPDVMensagemAdicional((_CallBackPDVMensagemAdicional)gcHandleMensagemAdicional.Target);
                
                
                dllRegPDVImagemAdicional=(_RegPDVImagemAdicional)GetDelegateFromDLL("RegPDVImagemAdicional",typeof(_RegPDVImagemAdicional));
                _CallBackPDVImagemAdicional callBackImagemAdicional = new _CallBackPDVImagemAdicional(CallBackPDVImagemAdicional);
                gcHandleImagemAdicional = GCHandle.Alloc( callBackImagemAdicional );
                dllRegPDVImagemAdicional((_CallBackPDVImagemAdicional)gcHandleImagemAdicional.Target);
                
                
                dllRegPDVEntraCodigoBarras=(_RegPDVEntraCodigoBarras)GetDelegateFromDLL("RegPDVEntraCodigoBarras",typeof(_RegPDVEntraCodigoBarras));
                _CallBackPDVEntraCodigoBarras callBackEntraCodigoBarras = new _CallBackPDVEntraCodigoBarras(CallBackPDVEntraCodigoBarras);
                gcHandleEntraCodigoBarras = GCHandle.Alloc( callBackEntraCodigoBarras );
                dllRegPDVEntraCodigoBarras((_CallBackPDVEntraCodigoBarras)gcHandleEntraCodigoBarras.Target);
                
                
                // The callback delegate type is spelled _CallBackPDVEtraCodigoBarrasLido, and the
                // cast on the registration call must use that same type.
                dllRegPDVEntraCodigoBarrasLido = (_RegPDVEntraCodigoBarrasLido)GetDelegateFromDLL("RegPDVEntraCodigoBarrasLido", typeof(_RegPDVEntraCodigoBarrasLido));
                _CallBackPDVEtraCodigoBarrasLido callBackPDVEntraCodigoBarrasLido = new _CallBackPDVEtraCodigoBarrasLido(CallBackPDVEntraCodigoBarrasLido);
                gcHandleEntraCodigoBarrasLido = GCHandle.Alloc(callBackPDVEntraCodigoBarrasLido);
                dllRegPDVEntraCodigoBarrasLido((_CallBackPDVEtraCodigoBarrasLido)gcHandleEntraCodigoBarrasLido.Target);
                
                
                dllRegPDVMensagemAlerta=(_RegPDVMensagemAlerta)GetDelegateFromDLL("RegPDVMensagemAlerta",typeof(_RegPDVMensagemAlerta));
                _CallBackPDVMensagemAlerta callBackMensagemAlerta = new _CallBackPDVMensagemAlerta(CallBackPDVMensagemAlerta);
                gcHandleMensagemAlerta = GCHandle.Alloc(callBackMensagemAlerta);
                dllRegPDVMensagemAlerta((_CallBackPDVMensagemAlerta)gcHandleMensagemAlerta.Target);

                dllRegPDVPreviewComprovante=(_RegPDVPreviewComprovante)GetDelegateFromDLL("RegPDVPreviewComprovante",typeof(_RegPDVPreviewComprovante));
                _CallBackPDVPreviewComprovante callBackPreviewComprovante = new _CallBackPDVPreviewComprovante(CallBackPDVPreviewComprovante);
                gcHandlePreviewComprovante = GCHandle.Alloc(callBackPreviewComprovante);
                dllRegPDVPreviewComprovante((_CallBackPDVPreviewComprovante)gcHandlePreviewComprovante.Target);


                // Only the Ex variant is registered here. gcHandleSelecionaPlanos is never
                // allocated in this method, so the finalizer's IsAllocated check skips it.
                dllRegPDVSelecionaPlanosEx = (_RegPDVSelecionaPlanosEx)GetDelegateFromDLL("RegPDVSelecionaPlanosEx",typeof(_RegPDVSelecionaPlanosEx));
                _CallBackPDVSelecionaPlanosEx callBackPDVSelecionaPlanosEx = new _CallBackPDVSelecionaPlanosEx(CallBackPDVSelecionaPlanosEx);
                gcHandleSelecionaPlanosEx = GCHandle.Alloc(callBackPDVSelecionaPlanosEx);
                dllRegPDVSelecionaPlanosEx((_CallBackPDVSelecionaPlanosEx)gcHandleSelecionaPlanosEx.Target);


                dllRegPDVDadosHistorico = (_RegPDVDadosHistorico)GetDelegateFromDLL("RegPDVDadosHistorico",typeof(_RegPDVDadosHistorico));
                _CallBackPDVDadosHistorico callBackPDVDadosHistorico = new _CallBackPDVDadosHistorico(CallBackPDVDadosHistorico);
                gcHandleDadosHistorico = GCHandle.Alloc(callBackPDVDadosHistorico);
                dllRegPDVDadosHistorico((_CallBackPDVDadosHistorico)gcHandleDadosHistorico.Target);


            }
            // Returns true after the handle is valid, whether or not callbacks were registered.
            return true;
        }
        /// <summary>
        /// Calls FreeLibrary even when dllHandle is already zero, ignores its result, and always
        /// reports success. Resetting dllHandle makes the next CarregaDLL load the library again,
        /// which in the mode without screens also registers the callbacks again. Delegate fields
        /// resolved before this call point into the unloaded module, which is why every wrapper
        /// resolves its export again after loading.
        /// </summary>
        public Boolean DescarregaDLL()
        {
            FreeLibrary(dllHandle);
            dllHandle = IntPtr.Zero;
            return true;
        }
        /// <summary>
        /// Looks pFunction up in the currently loaded module and builds a delegate of pType over
        /// it. Callers cast the returned Object to pType, so the name and the type must describe
        /// the same native signature.
        /// </summary>
        public Object GetDelegateFromDLL(String pFunction , Type pType)
        {
            IntPtr nIntPtrFuncAddr=GetProcAddress(dllHandle,pFunction);
            return Marshal.GetDelegateForFunctionPointer(nIntPtrFuncAddr,pType);
        }

        /// <summary>
        /// Converts a monetary amount to whole cents padded with zeros to iQuantDigitos. For
        /// example, width 12 and 15.50 give 1550, formatted as "000000001550". The cast truncates
        /// toward zero, so 12.345 becomes 1234. A result beyond the Int32 range makes the cast
        /// throw OverflowException. A negative amount gets a leading minus sign, and a value with
        /// more digits than the width is not cut.
        /// </summary>
        private String FormataValorDPOS(Int32 iQuantDigitos, Decimal dValor)
        {
            String Formatacao;

            // Builds a composite format such as "{0:d12}"; the d specifier pads integers with
            // leading zeros to that many digits.
            Formatacao = "{0:d" + iQuantDigitos.ToString() + "}"; 
            return String.Format(Formatacao,(Int32)(dValor * 100.0M));
        }
        
        /// <summary>
        /// The library receives yes/no flags as the single characters "S" or "N".
        /// </summary>
        private String FormataSimNaoDPOS(Boolean bSim)
        {
            if(bSim) return ("S");
            else return ("N");
        }
        
        /// <summary>
        /// Produces day, month and a two-digit year. In a .NET custom format, "/" is replaced by
        /// the current culture's date separator, so the text depends on the thread culture.
        /// </summary>
        private String FormataDataDPOS(DateTime dtData)
        {
            return( String.Format("{0:dd/MM/yy}",dtData) );            
        }

        /// <summary>
        /// The out parameter is set to zero first so that it is assigned on the early return. It
        /// stays zero on any non-success code.
        /// </summary>
        public Int32 TransacaoCartaoCredito(Decimal dValorTransacao, Int32 iNumeroCupom,out Int32 iNumeroControle)
        {
            iNumeroControle=0;
            if(!CarregaDLL())
            {
                // Load failure is reported through the same integer channel as the library's own
                // return codes, using eErros.ERRO__AO__CARREGAR__A__DLL.
                return( (int)eErros.ERRO__AO__CARREGAR__A__DLL );
            }

            // Resolved after loading on every call because an earlier unload would leave a stored
            // delegate pointing into a freed module.
            dllTransacaoCartaoCredito = (_TransacaoCartaoCredito)GetDelegateFromDLL("TransacaoCartaoCredito",typeof(_TransacaoCartaoCredito));

            // The amount is sent as 12 digits of cents, built by FormataValorDPOS.
            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12,dValorTransacao));
            // The coupon number is padded to six digits: 42 becomes "000042". A longer number
            // keeps all its digits.
            StringBuilder sNumeroCupom = new StringBuilder(String.Format("{0:d6}",iNumeroCupom));
            // Passed as a StringBuilder so the native call can write the control number into it.
            // This wrapper seeds it with six zeros, while the other wrappers seed seven.
            StringBuilder sNumeroControle = new StringBuilder("000000");
            // All three buffers are marshalled as writable text, and the integer result is
            // compared against eErros values.
            Int32 iRetorno = dllTransacaoCartaoCredito(sValorTransacao,sNumeroCupom,sNumeroControle);

            if(iRetorno == (int)eErros.SEM__ERROS)
            {
                // Reads back whatever the native call left in the control buffer and converts it
                // with Conversor.ToIntDef, passing 0 as its second argument.
                iNumeroControle=Conversor.ToIntDef(sNumeroControle.ToString(),0);
            }
            // With bManterDLLCarregada false, the module is freed after every transaction, so the
            // next call pays for a full load (plus callback registration in the mode without
            // screens).
            if(!bManterDLLCarregada)
                DescarregaDLL();
            
            return(iRetorno);
        }

        public Int32 TransacaoCartaoDebito(Decimal dValorTransacao, Int32 iNumeroCupom,out Int32 iNumeroControle)
        {
            iNumeroControle=0;
            if(!CarregaDLL())
            {
                return( (int)eErros.ERRO__AO__CARREGAR__A__DLL );
            }

            // Same sequence as the credit wrapper, with a seven-character control buffer.
            dllTransacaoCartaoDebito = (_TransacaoCartaoDebito)GetDelegateFromDLL("TransacaoCartaoDebito",typeof(_TransacaoCartaoDebito));

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12,dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(String.Format("{0:d6}",iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");
            Int32 iRetorno = dllTransacaoCartaoDebito(sValorTransacao,sNumeroCupom,sNumeroControle);

            if(iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle=Conversor.ToIntDef(sNumeroControle.ToString(),0);
            }
      

            if(!bManterDLLCarregada)
                DescarregaDLL();
            
            return(iRetorno);
        }

        /// <summary>
        /// Sends no amount or coupon. The native call receives only the control buffer and fills
        /// it.
        /// </summary>
        public Int32 TransacaoEstatistica(out Int32 iNumeroControle)
        {
            iNumeroControle=0;
            if(!CarregaDLL())
            {
                return( (int)eErros.ERRO__AO__CARREGAR__A__DLL );
            }

            dllTransacaoEstatistica = (_TransacaoEstatistica)GetDelegateFromDLL("TransacaoEstatistica",typeof(_TransacaoEstatistica));

            StringBuilder sNumeroControle = new StringBuilder("0000000");
            Int32 iRetorno = dllTransacaoEstatistica(sNumeroControle);

            if(iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle=Conversor.ToIntDef(sNumeroControle.ToString(),0);
            }      

            if(!bManterDLLCarregada)
                DescarregaDLL();
            
            return(iRetorno);        
        }

        /// <summary>
        /// Unlike its siblings, this method assigns the out value separately on each path rather
        /// than up front. Every non-success path, including load failure, still leaves it at zero.
        /// </summary>
        public Int32 TransacaoCartaoParceleMais( Decimal dValorTransacao, Int32 iNumeroCupom, out Int32 iNumeroControle, Int32 iCodigoTabela )
        {
            if(!CarregaDLL())
            {
                iNumeroControle=0;
                return( (int)eErros.ERRO__AO__CARREGAR__A__DLL );
            }

            dllTransacaoCartaoParceleMais = (_TransacaoCartaoParceleMais)GetDelegateFromDLL("TransacaoCartaoParceleMais",typeof(_TransacaoCartaoParceleMais));

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12,dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(String.Format("{0:d6}",iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");
            // The table code is padded to two digits: 3 becomes "03".
            StringBuilder sCodigoTabela = new StringBuilder(String.Format("{0:d2}",iCodigoTabela ));

            Int32 iRetorno = dllTransacaoCartaoParceleMais(sValorTransacao,sNumeroCupom,sNumeroControle,sCodigoTabela);

            if(iRetorno==(int)eErros.SEM__ERROS)
            {
                iNumeroControle=Conversor.ToIntDef(sNumeroControle.ToString(),0);
            }
            else
            {
                iNumeroControle=0;
            }

            if(!bManterDLLCarregada)
                DescarregaDLL();
            
            return(iRetorno);
        }


        /// <summary>
        /// All buffers are built before the library is loaded, so a formatting exception, such as
        /// an overflowing amount in FormataValorDPOS, is thrown without loading the DLL.
        /// </summary>
        public Int32 TransacaoCartaoParceleMaisCompleta( Decimal dValorTransacao, Int32 iNumeroCupom, out Int32 iNumeroControle,
                                                        Int32 iCodigoTabela, Int32 iNumeroParcelas, Decimal dValorParcela,
                                                        Int32 iVencimentoPrimeiraParcela, Boolean bPermiteAlteracao)
        {
            iNumeroControle=0;
            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12,dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(String.Format("{0:d6}",iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");
            StringBuilder sCodigoTabela = new StringBuilder(String.Format("{0:d2}",iCodigoTabela ));
            // The installment count and the first-due value are both padded to two digits, for
            // example 6 becomes "06".
            StringBuilder sNumeroParcelas = new StringBuilder(String.Format("{0:d2}",iNumeroParcelas ));
            StringBuilder sValorParcela = new StringBuilder(FormataValorDPOS(12,dValorParcela));
            StringBuilder sVencimentoPrimeiraParcela = new StringBuilder(String.Format("{0:d2}",iVencimentoPrimeiraParcela ));
            // The boolean becomes "S" or "N" through FormataSimNaoDPOS.
            StringBuilder sPermiteAlteracao = new StringBuilder(FormataSimNaoDPOS(bPermiteAlteracao));

            if(!CarregaDLL())
            {
                return( (int)eErros.ERRO__AO__CARREGAR__A__DLL );
            }

            dllTransacaoCartaoParceleMaisCompleta = (_TransacaoCartaoParceleMaisCompleta)GetDelegateFromDLL("TransacaoCartaoParceleMaisCompleta",typeof(_TransacaoCartaoParceleMaisCompleta));
            // Argument order must match the native export's parameter order, since the buffers are
            // passed by position.
            Int32 iRetorno = dllTransacaoCartaoParceleMaisCompleta( sValorTransacao
                                                                ,sNumeroCupom
                                                                ,sNumeroControle
                                                                ,sCodigoTabela
                                                                ,sNumeroParcelas
                                                                ,sValorParcela
                                                                ,sVencimentoPrimeiraParcela
                                                                ,sPermiteAlteracao);

            if(iRetorno==(int)eErros.SEM__ERROS)
            {
                iNumeroControle=Conversor.ToIntDef(sNumeroControle.ToString(),0);
            }

            if(!bManterDLLCarregada)
                DescarregaDLL();


            return(iRetorno);
        }

        /// <summary>
        /// Same sequence as the debit wrapper, using the voucher export.
        /// </summary>
        public Int32 TransacaoCartaoVoucher(Decimal dValorTransacao, Int32 iNumeroCupom,out Int32 iNumeroControle)
        {
            iNumeroControle=0;
            if(!CarregaDLL())
            {
                return( (int)eErros.ERRO__AO__CARREGAR__A__DLL );
            }

            dllTransacaoCartaoVoucher = (_TransacaoCartaoVoucher)GetDelegateFromDLL("TransacaoCartaoVoucher",typeof(_TransacaoCartaoVoucher));

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12,dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(String.Format("{0:d6}",iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");
            
            Int32 iRetorno = dllTransacaoCartaoVoucher(sValorTransacao,sNumeroCupom,sNumeroControle);

            if(iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle=Conversor.ToIntDef(sNumeroControle.ToString(),0);
            }

            if(!bManterDLLCarregada)
                DescarregaDLL();
            
            return(iRetorno);
        }
        

        /// <summary>
        /// Adds cheque-plan fields to the usual amount, coupon and control buffers, each in a fixed
        /// width.
        /// </summary>
        public Int32 TransacaoCheque( Decimal dValorTransacao, Int32 iNumeroCupom, out Int32 iNumeroControle, Int32 iQuantidadeDeCheques, Int32 iPeriodicidadeDeCheques, DateTime dtDataPrimeiroCheque, Int32 iCarenciaPrimeiroCheque)
        {
            iNumeroControle=0;
            if(!CarregaDLL())
            {
                return( (int)eErros.ERRO__AO__CARREGAR__A__DLL );
            }

            dllTransacaoCheque = (_TransacaoCheque)GetDelegateFromDLL("TransacaoCheque",typeof(_TransacaoCheque));

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12,dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(String.Format("{0:d6}",iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");
            // The cheque count uses two digits and the periodicity six, so 30 becomes "000030".
            StringBuilder sQuantidadeCheque = new StringBuilder(String.Format("{0:d2}",iQuantidadeDeCheques));
            StringBuilder sPeriodicidadeCheque = new StringBuilder(String.Format("{0:d6}",iPeriodicidadeDeCheques));
            // The first cheque date is formatted by FormataDataDPOS, so its separator follows the
            // current culture.
            StringBuilder sDtDataPrimeiroCheque = new StringBuilder(FormataDataDPOS(dtDataPrimeiroCheque));
            // The grace period uses three digits: 30 becomes "030".
            StringBuilder sCarenciaPrimeiroCheque = new StringBuilder(String.Format("{0:d3}",iCarenciaPrimeiroCheque));

            Int32 iRetorno = dllTransacaoCheque(sValorTransacao,sNumeroCupom,
                                            sNumeroControle,sQuantidadeCheque,
                                            sPeriodicidadeCheque,sDtDataPrimeiroCheque,
                                            sCarenciaPrimeiroCheque);

            if(iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle=Conversor.ToIntDef(sNumeroControle.ToString(),0);
            }
            if(!bManterDLLCarregada)
                DescarregaDLL();
            
            return(iRetorno);
        }

        /// <summary>
        /// Same three-buffer sequence as the credit and voucher wrappers, using the mobile export.
        /// </summary>
        public Int32 TransacaoCelular(Decimal dValorTransacao, Int32 iNumeroCupom,out Int32 iNumeroControle)
        {
            iNumeroControle=0;
            if(!CarregaDLL())
            {
                return( (int)eErros.ERRO__AO__CARREGAR__A__DLL );
            }

            dllTransacaoCelular = (_TransacaoCelular)GetDelegateFromDLL("TransacaoCelular",typeof(_TransacaoCelular));

            StringBuilder sValorTransacao = new StringBuilder(FormataValorDPOS(12,dValorTransacao));
            StringBuilder sNumeroCupom = new StringBuilder(String.Format("{0:d6}",iNumeroCupom));
            StringBuilder sNumeroControle = new StringBuilder("0000000");
            Int32 iRetorno = dllTransacaoCelular(sValorTransacao,sNumeroCupom,sNumeroControle);

            if(iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle=Conversor.ToIntDef(sNumeroControle.ToString(),0);
            }     

            if(!bManterDLLCarregada)
                DescarregaDLL();
            
            return(iRetorno);
        }

        /// <summary>
        /// Only the control buffer is exchanged, as in TransacaoEstatistica.
        /// </summary>
        public Int32 TransacaoCancelamentoCelular(out Int32 iNumeroControle)
        {
            iNumeroControle=0;
            if(!CarregaDLL())
            {
                return( (int)eErros.ERRO__AO__CARREGAR__A__DLL );
            }

            dllTransacaoCancelamentoCelular = (_TransacaoCancelamentoCelular)GetDelegateFromDLL("TransacaoCancelamentoCelular",typeof(_TransacaoCancelamentoCelular));

            StringBuilder sNumeroControle = new StringBuilder("0000000");
            Int32 iRetorno = dllTransacaoCancelamentoCelular(sNumeroControle);

            if(iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle=Conversor.ToIntDef(sNumeroControle.ToString(),0);
            }

            if(!bManterDLLCarregada)
                DescarregaDLL();
            
            return(iRetorno);
        }

        /// <summary>
        /// Sends the amount and the control buffer but no coupon number. The amount uses the same
        /// 12-digit cents format.
        /// </summary>
        public Int32 TransacaoCancelamentoGarantiaCheque(Decimal dValorTransacao, out Int32 iNumeroControle)
        {
            iNumeroControle=0;
            if(!CarregaDLL())
            {
                return( (int)eErros.ERRO__AO__CARREGAR__A__DLL );
            }

            dllTransacaoCancelamentoGarantiaCheque = (_TransacaoCancelamentoGarantiaCheque)GetDelegateFromDLL("TransacaoCancelamentoGarantiaCheque",typeof(_TransacaoCancelamentoGarantiaCheque));

            StringBuilder sValor = new StringBuilder(FormataValorDPOS(12,dValorTransacao));
            StringBuilder sNumeroControle = new StringBuilder("0000000");

            Int32 iRetorno = dllTransacaoCancelamentoGarantiaCheque( sValor, sNumeroControle );

            if(iRetorno == (int)eErros.SEM__ERROS)
            {
                iNumeroControle=Conversor.ToIntDef(sNumeroControle.ToString(),0);
            }      

            if(!bManterDLLCarregada)
                DescarregaDLL();
            
            return(iRetorno);
        }
    }
}
