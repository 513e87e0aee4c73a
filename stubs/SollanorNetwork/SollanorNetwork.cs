/*
 * Stand-in for the network card component (SollanorNetwork), which this machine lacks: the MAC
 * address of this machine's first network interface that is up and has one.
 */
using System.Net.NetworkInformation;

namespace SollanorNetwork
{
	public class CNetworkCardClass
	{
		public string MacAddress
		{
			get
			{
				foreach (NetworkInterface card in NetworkInterface.GetAllNetworkInterfaces())
				{
					string address = card.GetPhysicalAddress().ToString();
					if (card.NetworkInterfaceType != NetworkInterfaceType.Loopback && address.Length == 12)
						return address.Substring(0, 2) + "-" + address.Substring(2, 2) + "-" + address.Substring(4, 2) + "-" +
							address.Substring(6, 2) + "-" + address.Substring(8, 2) + "-" + address.Substring(10, 2);
				}
				return null;
			}
		}
	}
}
