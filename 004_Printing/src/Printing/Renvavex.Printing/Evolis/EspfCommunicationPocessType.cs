/*
 * Lists the communication transports, TCP or pipe, with UNKNOWN as value 2.
 */
namespace Evolis
{
	public enum EspfCommunicationPocessType
	{
		TCP = 0,
		PIPE = 1,
		UNKNOWN = 2
	}
}
