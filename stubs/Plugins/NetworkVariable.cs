// Stands in for the host's network variable library (NetworkVariableBufferedSubscriber<T> of
// NationalInstruments.NetworkVariable). The module only keeps subscribers in GCHandles.
namespace NationalInstruments.NetworkVariable
{
    public class NetworkVariableBufferedSubscriber<T>
    {
        public NetworkVariableBufferedSubscriber(string location)
        {
            Location = location;
        }

        /// <summary>The network path of the variable subscribed to.</summary>
        public string Location { get; }
    }
}

// Module1.UIManagerAndBlocks.cs has `using NationalInstruments.Common;`: the namespace is declared here so the
// directive resolves; the module uses nothing from it.
namespace NationalInstruments.Common
{
}
