/*
 * JSON-RPC 2.0 message shapes for the ESPF service. Each request type derives from EspfRequest,
 * which sets jsonrpc to "2.0" and carries method and id. Each also adds a parameters field of its
 * own params type, which EspfClientProcessor renames to "params" in the JSON. EspfResponse is read
 * back from the reply and carries either result or error.
 */
namespace Evolis.EspfRequest
{
    public class EspfCmd : EspfRequest
    {
        /// <summary>
        /// Serialized under the name "parameters" and renamed to "params" before sending.
        /// </summary>
        public EspfParamsCmd parameters = null;
    }
    public class EspfParamsCmd
    {
        public string command;
        public string timeout;
        public string device;
    }

    public class EspfEcho : EspfRequest
    {
        public EspfParamsEcho parameters = null;
    }
    public class EspfParamsEcho
    {
        public string data;
    }

    public class EspfError
    {
        public int code;
        public string message;        
    }

    public class EspfPrint : EspfRequest
    {
        public EspfParamsPrint parameters = null;
    }
    /// <summary>
    /// Shared by all PRINT calls, and each call fills only the fields it needs. For example,
    /// PRINT.Begin sets device, while PRINT.SetBitmap sets session, face, panel and data.
    /// </summary>
    public class EspfParamsPrint
    {
        public string session;
        public string face;
        public string panel;
        public string data;
        public string device;
    }
    public class EspfParamsSetting
    {
        public string session;
        public string format;
        public string data;
        public string device;
    }
    public class EspfSetting : EspfRequest
    {
        public EspfParamsSetting parameters = null;
    }


    /* *** SUPERVISION MODULE    *** */
    public class EspfParamsSupervision
    {
        public string level;
        public string action;
        public string device;
    }
    public class EspfSupervision : EspfRequest
    {
        public EspfParamsSupervision parameters = null;
    }

    /* *** MODELS        *** */
    public class EspfRequest
    {
        public string jsonrpc;
        public string method;
        public string id;
        public EspfRequest()
        {
            jsonrpc = "2.0";
        }
    }
    public class EspfResponse
    {
        public string jsonrpc;
        public string result = null;
        public EspfError error = null;
        public string id;
        public EspfResponse()
        {
            jsonrpc = "2.0";
        }
    }
}
