/*
 * Tests of Telnorix.NetworkInterfaces against this machine's real interfaces, with a loopback
 * interface named "lo".
 */
using Telnorix;
using Xunit;

namespace LorviLor.Tests
{
    public class NetworkInterfacesTests
    {
        private NetworkInterfaces m_interfaces = new NetworkInterfaces();

        [Fact]
        public void ListsOnlyInterfacesWithANonLoopbackIPv4()
        {
            // Loopback is left out of the names, and every listed name must have a non-loopback
            // IPv4.
            Assert.DoesNotContain("lo", m_interfaces.getNames());
            foreach (string name in m_interfaces.getNames())
            {
                string ip = m_interfaces.getIpFromNameV4(name);
                Assert.True(System.Net.IPAddress.Parse(ip).AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && ip != "127.0.0.1", name + ": " + ip);
            }
        }

        [Fact]
        public void DetailsFollowTheIndexOfTheName()
        {
            // "lo" is not listed, yet its index still resolves, and the index-based getters return
            // the loopback values.
            int index = m_interfaces.getIndexFromName("lo");

            Assert.Contains(System.Net.IPAddress.Parse("255.0.0.0"), m_interfaces.getNetmaskV4(index));
            Assert.Equal("lo", m_interfaces.getAdapter(index).Name);
            Assert.False(m_interfaces.supportsMulticast(index));
        }

        [Fact]
        public void EmptyOrUnknownNamesGiveNothing()
        {
            // An empty name gives index 0, and an unknown name gives an empty address.
            Assert.Equal(0, m_interfaces.getIndexFromName(""));
            Assert.Equal("", m_interfaces.getIpFromNameV4("no-such-interface"));
        }
    }
}
