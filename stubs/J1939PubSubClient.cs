// Stand-in for the j1939PubSubClient library, which is not served: a J1939 client that connects to nothing.
namespace j1939PubSubClient.Common
{
    public interface Ij1939Client
    {
    }

    public class J1939Client : Ij1939Client
    {
    }
}
