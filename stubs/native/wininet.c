/* Stands in for wininet.dll (Windows): InternetGetConnectedState is true while this machine has a network interface up
   other than loopback (then a LAN connection). */
#include <ifaddrs.h>
#include <net/if.h>

int InternetGetConnectedState(unsigned int *flags, unsigned int reserved)
{
	struct ifaddrs *list, *it;
	int connected = 0;
	if (getifaddrs(&list) != 0)
		return 0;
	for (it = list; it; it = it->ifa_next)
		if ((it->ifa_flags & IFF_UP) && (it->ifa_flags & IFF_RUNNING) && !(it->ifa_flags & IFF_LOOPBACK))
			connected = 1;
	freeifaddrs(list);
	if (flags)
		*flags = connected ? 0x02 /* INTERNET_CONNECTION_LAN */ : 0;
	return connected;
}
