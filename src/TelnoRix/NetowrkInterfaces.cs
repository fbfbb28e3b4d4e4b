/*
 * Enumerates the machine's network adapters once, when an instance is created, and answers IPv4
 * queries about them. The methods form a chain: names from getNames can be turned into an IPv4
 * interface index by getIndexFromName, and that index is the key for the lookups of DNS servers,
 * gateways, netmasks, MAC, the adapter object and multicast support. Each index lookup walks the
 * same nics snapshot, skips adapters that do not report IPv4 support, and matches on the IPv4
 * interface index. When nothing matches, they return an empty list, an empty string, null or
 * false. getIpFromNameV4 instead matches on the adapter name directly.
 */
using System;

namespace Telnorix
{

    /// <summary>
    /// The nics array is filled once by the field initializer, so adapters added, removed or
    /// re-addressed after construction are not seen until a new instance is made.
    /// </summary>
    class NetworkInterfaces
    {
        // ------------ VARIABLES ----------------
        // stores all the network interfaces that are installed (even disconnected).
        System.Net.NetworkInformation.NetworkInterface[] nics = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
        
        public System.Collections.Generic.List<string> getNames()
        {
            System.Collections.Generic.List<string> nicNames = new System.Collections.Generic.List<string>();
            foreach (System.Net.NetworkInformation.NetworkInterface adapter in nics)
            {
                // The family test below works because AddressFamily.InterNetwork and
                // ProtocolFamily.InterNetwork share the name InterNetwork, so both ToString calls
                // give the same text.
                System.Net.NetworkInformation.UnicastIPAddressInformationCollection addresses = adapter.GetIPProperties().UnicastAddresses;
                foreach (System.Net.NetworkInformation.UnicastIPAddressInformation address in addresses)
                {
                    /*
                   * Checks if the Address Family matches the "internet" and that the current address is also
                   * not the loopback IP.
                   */
                    if (address.Address.AddressFamily.ToString() == System.Net.Sockets.ProtocolFamily.InterNetwork.ToString() && address.Address.ToString() != "127.0.0.1")
                    {
                        // checks if the current NIC is not already in the list, so a NIC with several addresses is only added once.
                        if (!nicNames.Contains(adapter.Name))
                        {
                            nicNames.Add(adapter.Name);
                        }
                    }
                }
            }
            return nicNames;
        }

        // Uses the NIC Name to fetch / return the IP.
        public string getIpFromNameV4(string name)
        {
            // Name matching uses string.Equals, so it is exact and case-sensitive.
            foreach (System.Net.NetworkInformation.NetworkInterface adapter in nics)
            {
                if (adapter.Name.Equals(name))
                {
                    System.Net.NetworkInformation.UnicastIPAddressInformationCollection allAddress = adapter.GetIPProperties().UnicastAddresses;
                    foreach (System.Net.NetworkInformation.UnicastIPAddressInformation singleIp in allAddress)
                    {
                        if (singleIp.Address.AddressFamily.ToString() == System.Net.Sockets.ProtocolFamily.InterNetwork.ToString())
                        {
                            // The first IPv4 unicast address of the matching adapter is returned,
                            // with no loopback filter here; the empty string below means no
                            // adapter had that name or it had no IPv4 address.
                            return singleIp.Address.ToString();
                        }
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Maps an adapter name to its IPv4 interface index. An empty name and an unknown name both
        /// give 0, while -1 means the name matched but reading its IPv4 properties threw.
        /// </summary>
        public int getIndexFromName(string name)
        {
            if (name.Length == 0)
            {
                return 0;
            }
            // Only the first adapter with an equal name is considered, because the method returns
            // from inside the loop either way.
            foreach (System.Net.NetworkInformation.NetworkInterface adapter in nics)
            {
                if (adapter.Name.Equals(name))
                {
                    System.Net.NetworkInformation.IPInterfaceProperties properties = adapter.GetIPProperties();
                    try
                    {
                        return properties.GetIPv4Properties().Index;
                    }
                    catch (Exception e)
                    {
                        return -1;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Copies every DNS server address of each adapter whose IPv4 index equals index; no
        /// address-family filter is applied to what DnsAddresses lists.
        /// </summary>
        public System.Collections.Generic.List<System.Net.IPAddress> getDNSServersV4(int index)
        {
            System.Collections.Generic.List<System.Net.IPAddress> servers = new System.Collections.Generic.List<System.Net.IPAddress>();

            foreach (System.Net.NetworkInformation.NetworkInterface adapter in nics)
            {

                // Checking Supports first means GetIPv4Properties is only called on adapters that
                // report IPv4, and the rest are skipped through the null result; the same guard
                // recurs in every index-based lookup below.
                System.Net.NetworkInformation.IPv4InterfaceProperties p = adapter.Supports(System.Net.NetworkInformation.NetworkInterfaceComponent.IPv4) ? adapter.GetIPProperties().GetIPv4Properties() : null;
         
                if (p != null)
                {
                    if (p.Index == index)
                    {
                        System.Net.NetworkInformation.IPAddressCollection dnsServers = adapter.GetIPProperties().DnsAddresses;
                        foreach (System.Net.IPAddress dns in dnsServers)
                        {
                            servers.Add(dns);
                        }
                    }
                }

               
            }
            return servers;
        }

        public System.Collections.Generic.List<System.Net.IPAddress> getGatewaysV4(int index)
        {
            System.Collections.Generic.List<System.Net.IPAddress> gateways = new System.Collections.Generic.List<System.Net.IPAddress>();
            foreach (System.Net.NetworkInformation.NetworkInterface adapter in nics)
            {
                System.Net.NetworkInformation.IPInterfaceProperties properties = adapter.GetIPProperties();
                System.Net.NetworkInformation.IPv4InterfaceProperties p = adapter.Supports(System.Net.NetworkInformation.NetworkInterfaceComponent.IPv4) ? properties.GetIPv4Properties() : null;
                if (p != null)
                {
                    if (p.Index == index)
                    {
                        System.Net.NetworkInformation.GatewayIPAddressInformationCollection addresses = properties.GatewayAddresses;

                        foreach (System.Net.NetworkInformation.GatewayIPAddressInformation address in addresses)
                        {
                            if (address.Address != null && !address.Address.Equals(System.Net.IPAddress.Any))
                            {
                                gateways.Add(address.Address);
                            }
                        }
                    }
                }
                
            }
            return gateways;
        }

        public System.Collections.Generic.List<System.Net.IPAddress> getNetmaskV4(int index)
        {
            System.Collections.Generic.List<System.Net.IPAddress> masks = new System.Collections.Generic.List<System.Net.IPAddress>();
            foreach (System.Net.NetworkInformation.NetworkInterface adapter in nics)
            {
                System.Net.NetworkInformation.IPInterfaceProperties properties = adapter.GetIPProperties();
                System.Net.NetworkInformation.IPv4InterfaceProperties p = adapter.Supports(System.Net.NetworkInformation.NetworkInterfaceComponent.IPv4) ? properties.GetIPv4Properties() : null;
                if (p != null)
                {
                    if (p.Index == index)
                    {
                        System.Net.NetworkInformation.UnicastIPAddressInformationCollection addresses = properties.UnicastAddresses;
                        foreach (System.Net.NetworkInformation.UnicastIPAddressInformation address in addresses)
                        {
                            if (address.IPv4Mask != null && !address.IPv4Mask.Equals(System.Net.IPAddress.Any))
                            {
                                masks.Add(address.IPv4Mask);
                            }
                        }
                    }
                }
                
            }
            return masks;
        }

        /// <summary>
        /// Returns the hardware address of the first IPv4 adapter with the given index as
        /// PhysicalAddress.ToString formats it: hex digits with no separators, such as
        /// 001A2B3C4D5E. It returns an empty string when no adapter matches.
        /// </summary>
        public string getMAC(int index)
        {
            foreach (System.Net.NetworkInformation.NetworkInterface adapter in nics)
            {
                System.Net.NetworkInformation.IPInterfaceProperties properties = adapter.GetIPProperties();
                System.Net.NetworkInformation.IPv4InterfaceProperties p = adapter.Supports(System.Net.NetworkInformation.NetworkInterfaceComponent.IPv4) ? properties.GetIPv4Properties() : null;
        
                if (p != null)
                {
                    if (p.Index == index)
                    {
                        return adapter.GetPhysicalAddress().ToString();
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Returns the matching adapter object itself, or null when no IPv4 adapter has that index,
        /// so callers must check for null before use.
        /// </summary>
        public System.Net.NetworkInformation.NetworkInterface getAdapter(int index)
        {
            foreach (System.Net.NetworkInformation.NetworkInterface adapter in nics)
            {
                System.Net.NetworkInformation.IPInterfaceProperties properties = adapter.GetIPProperties();
                System.Net.NetworkInformation.IPv4InterfaceProperties p = adapter.Supports(System.Net.NetworkInformation.NetworkInterfaceComponent.IPv4) ? properties.GetIPv4Properties() : null;

                if (p != null)
                {
                    if (p.Index == index)
                    {
                        return adapter;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// A false result covers both a matched adapter without multicast support and an index with
        /// no matching adapter, and the two cannot be told apart from this result.
        /// </summary>
        public bool supportsMulticast(int index)
        {
            foreach (System.Net.NetworkInformation.NetworkInterface adapter in nics)
            {
                System.Net.NetworkInformation.IPInterfaceProperties properties = adapter.GetIPProperties();
                System.Net.NetworkInformation.IPv4InterfaceProperties p = adapter.Supports(System.Net.NetworkInformation.NetworkInterfaceComponent.IPv4) ? properties.GetIPv4Properties() : null;

                if (p != null)
                {
                    if (p.Index == index)
                    {
                        return adapter.SupportsMulticast;
                    }
                }
            }
            return false;
        }

    }
}
